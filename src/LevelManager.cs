using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-level scene singleton: the geometry, the floaters, the drain the balls run to, and the
/// selected character placed at the avatar anchor.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;
    public static LevelGeometry activeGeometry;
    public static LevelGeometry previousGeometry;
    public static int activeCombinationIndex = -1;
    public static int previousCombinationIndex = -1;

    public LevelGeometry geometry;
    public List<Floater> floaters;
    public Transform end;
    public Transform avatarAnchor;

    void Awake()
    {
        // Without MasterFlow, InputManager sends the game through scene 0 first.
        if (MasterFlow.instance == null)
        {
            return;
        }

        instance = this;
        activeGeometry = geometry;

        GameObject avatar = Instantiate(MasterFlow.selectedAvatarCharacter);
        avatar.transform.parent = avatarAnchor;
        avatar.transform.localScale = Vector3.one;
        avatar.transform.localPosition = Vector3.zero;
    }
}
