/*
 * Hint sprite that fades out while any key is held and for 5 s after release, then fades back in,
 * while the object rocks between -10 and -30 degrees.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialGimmick : MonoBehaviour
{
	SpriteRenderer sp;
	/// <summary>
	/// The timer starts past 5 s so that the hint shows at once.
	/// </summary>
	float timer = 10;

	// Use this for initialization
	void Start ()
	{
		sp = transform.GetChild(0).GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.anyKey)
		{
			timer = 0;
		}
		timer += Time.deltaTime;
		sp.color = new Color(1, 1, 1, Mathf.Lerp(sp.color.a, timer < 5 ? 0 : 1, Time.deltaTime * 10));
		transform.localEulerAngles = new Vector3(0, 0, Mathf.Lerp(-10, -30, (0.5f * Mathf.Cos(Time.time * 3)) + 0.5f));
	}
}
