using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Water let loose on a caught node. It runs straight to the level's drain, drowning the avatar
/// and filling the floaters it passes.
/// </summary>
public class Ball : MonoBehaviour
{
    public static List<int> occupiedNodes;
    public static List<Ball> allBalls;
    public static bool managed;

    public int nodeIndex;
    public float speed = 4f;
    public float reach = 0.5f;
    bool reachedEnd;

    void Start()
    {
        // MasterFlow.GameReset nulls the lists, so the first ball of a level makes them again.
        if (allBalls == null)
        {
            allBalls = new List<Ball>();
            occupiedNodes = new List<int>();
        }
        allBalls.Add(this);
        occupiedNodes.Add(nodeIndex);

        // The first ball opens the water sound window for the time it takes to reach the drain.
        if (!managed)
        {
            managed = true;
            MasterFlow.SetWaterSFXTimmings(Time.time, Time.time + Vector3.Distance(transform.position, LevelManager.instance.end.position) / speed);
        }
    }

    void Update()
    {
        if (reachedEnd)
        {
            return;
        }

        transform.position = Vector3.MoveTowards(transform.position, LevelManager.instance.end.position, speed * Time.deltaTime);
        reachedEnd = transform.position == LevelManager.instance.end.position;

        if (!AvatarCharacter.instance.IsDead() && Vector2.Distance(transform.position, AvatarCharacter.instance.transform.position) < reach)
        {
            AvatarCharacter.SetState(AvatarCharacter.CharacterState.Drawning);
            MasterFlow.KillSFX();
        }

        foreach (Floater f in LevelManager.instance.floaters)
        {
            if (Vector2.Distance(transform.position, f.transform.position) < reach)
            {
                f.isOkay = true;
            }
        }
    }

    /// <summary>
    /// The share of this level's balls that reached the drain, 0 when there are none.
    /// </summary>
    public static float GetReachedEndRatio()
    {
        if (allBalls == null || allBalls.Count == 0)
        {
            return 0;
        }
        return allBalls.Count(b => b.reachedEnd) * 1f / allBalls.Count;
    }
}
