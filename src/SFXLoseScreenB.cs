/*
 * Another lose-screen variant. It places the selected avatar under avatarAnchor in the Dead state
 * and tilts and lowers the anchor at random. The anchor then sinks and turns until a key press or
 * Load reloads the current level.
 */
using UnityEngine;

public class SFXLoseScreenB : MonoBehaviour
{
	GameObject avatarPrefab;
	public Transform avatarAnchor;
	public float rotationSign;

	private void Awake()
	{
        avatarPrefab = MasterFlow.selectedAvatarCharacter;
        GameObject avatar = Instantiate(avatarPrefab);
		avatar.transform.parent = avatarAnchor;
		avatar.transform.localScale = Vector3.one;
		avatar.transform.localPosition = Vector3.zero;
		avatar.transform.localEulerAngles = Vector3.zero;
		rotationSign = Random.Range(0, 2) == 0 ? -1 : 1;
		// The tilt falls between -25 and -10 degrees and the height between -2 and 0.
		avatarAnchor.eulerAngles = new Vector3(0.0f, 0.0f, Random.Range(-10.0f, -25.0f));
		avatarAnchor.position = new Vector3(avatarAnchor.position.x, Random.Range(0.0f, -2.0f), avatarAnchor.position.z);
	}
	// Use this for initialization
	void Start ()
	{
		AvatarCharacter.SetStateImediately(AvatarCharacter.CharacterState.Dead);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The anchor sinks 0.5 units and turns 5 degrees per second in the randomly chosen
		// direction.
		avatarAnchor.position -= new Vector3(0, Time.deltaTime * 0.5f, 0);
		avatarAnchor.eulerAngles += new Vector3(0.0f, 0.0f, Time.deltaTime * 5.0f) * rotationSign;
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
