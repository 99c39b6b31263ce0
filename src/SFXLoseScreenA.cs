/*
 * One lose-screen variant. It puts a copy of MasterFlow.selectedAvatarCharacter under
 * avatarAnchor, sets a random Dying or Drawning state, and slowly zooms the camera out. It reloads
 * the current level on a new key press (QuickFlash) or through Load (Hardcut).
 */
using UnityEngine;

public class SFXLoseScreenA : MonoBehaviour
{
	GameObject avatarPrefab;
	public Transform avatarAnchor;
	public Camera cam;

	private void Awake()
	{
        avatarPrefab = MasterFlow.selectedAvatarCharacter;
        GameObject avatar = Instantiate(avatarPrefab);
		avatar.transform.parent = avatarAnchor;
		avatar.transform.localScale = Vector3.one;
		avatar.transform.localPosition = Vector3.zero;
	}
	// Use this for initialization
	void Start ()
	{
		AvatarCharacter.CharacterState state = Random.Range(0, 2) == 0 ? AvatarCharacter.CharacterState.Dying : AvatarCharacter.CharacterState.Drawning;
		AvatarCharacter.SetStateImediately(state);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The camera widens by 0.1 units per second.
		cam.orthographicSize += (Time.deltaTime) * 0.1f;
		if (Input.anyKeyDown)
		{
			MasterFlow.LoadLevel(MasterFlow.currentLevel, MasterFlow.SceneTransition.QuickFlash);
		}
	}

	public void Load()
	{
		MasterFlow.LoadLevel (MasterFlow.currentLevel, MasterFlow.SceneTransition.Hardcut);
	}
}
