/*
 * Win screen that places the selected avatar under avatarAnchor in the Won state and animates the
 * backdrop each frame. The banzai group spins and its sprites ease toward banzaiColor, the camera
 * eases toward size 4.5, and the two black sprites fade in, narrow and turn. A new key press or
 * Load goes to the Map menu with a hard cut.
 */
using System.Collections.Generic;
using UnityEngine;

public class SFXWinScreen : MonoBehaviour
{
	GameObject avatarPrefab;
	public Transform avatarAnchor;
	public Transform banzai;
	List<SpriteRenderer> banzaiRenderers;
	public Camera cam;
	public Color banzaiColor;
	public SpriteRenderer blackA;
	public SpriteRenderer blackB;
	public Transform black;
	public Transform confetti;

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
		banzaiRenderers = new List<SpriteRenderer>();
		// The banzai children are collected once here, so children added later are not tinted.
		foreach (Transform child in banzai)
		{
			banzaiRenderers.Add(child.GetComponent<SpriteRenderer>());
		}
        // Both sprites start transparent, at scale 3 and turned -15 degrees, so that Update can
        // ease them in.
        blackA.color = new Color(1, 1, 1, 0);
        blackB.color = new Color(1, 1, 1, 0);
        blackA.transform.localScale = new Vector3(3.0f, 3.0f, 3.0f);
        blackB.transform.localScale = new Vector3(3.0f, 3.0f, 3.0f);
        blackA.transform.rotation = Quaternion.Euler(0, 0, -15);
        blackB.transform.rotation = blackA.transform.rotation;
        AvatarCharacter.SetStateImediately(AvatarCharacter.CharacterState.Won);
    }

	// Update is called once per frame
	void Update ()
	{
		banzai.transform.eulerAngles -= new Vector3(0, 0, Time.deltaTime * 50);
		cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, 4.5f, Time.deltaTime * 0.25f);
		foreach (SpriteRenderer child in banzaiRenderers)
		{
			child.color = Color.Lerp(child.color, banzaiColor, Time.deltaTime * 5);
		}
		// These Lerps scale their factor by deltaTime, so each frame closes a fixed share of the
		// remaining gap, about 2 × 0.016 ≈ 3% at 60 fps, easing out rather than ending at a set
		// time.
		blackA.color = Color.Lerp(blackA.color, Color.white, Time.deltaTime * 2);
		blackB.color = blackA.color;
		blackA.transform.localScale = Vector3.Lerp(blackA.transform.localScale, new Vector3(2.0f, 3.0f, 3.0f), Time.deltaTime * 1.5f);
		// blackB narrows more slowly than blackA but copies its colour and rotation exactly.
		blackB.transform.localScale = Vector3.Lerp(blackB.transform.localScale, new Vector3(2.0f, 3.0f, 3.0f), Time.deltaTime * 1);
		blackA.transform.rotation = Quaternion.Slerp(blackA.transform.rotation, Quaternion.Euler(0, 0, -35), Time.deltaTime * 1.5f);
		blackB.transform.rotation = blackA.transform.rotation;
		// A new key press leaves, so a key still held from the level does not skip the screen.
		if (Input.anyKeyDown)
		{
			MasterFlow.LoadScene(MasterFlow.MenuScene.Map, MasterFlow.SceneTransition.Hardcut);
		}
	}

	public void Load()
	{
		MasterFlow.LoadScene(MasterFlow.MenuScene.Map, MasterFlow.SceneTransition.Hardcut);
	}
}
