/*
 * Animates one confetti piece. Start gives it a random colour, size, layer, spin direction, drift
 * direction and bounce height, and keeps it frozen until Unfreeze fires after a random 0–5 s
 * delay. After that, each frame it hops along |sin| arcs while drifting sideways and spinning at a
 * wobbling rate.
 */
using UnityEngine;

public class SFXConfettiWinScreen : MonoBehaviour
{
	public float minHeight;
	public float maxHeight;
	public float direction;
	public float xSpeed;
	public float ySpeed;
	float timer = 0;
	float randomTrigonometryA;
	float randomTrigonometryB;
	float originalY;
	float originalX;
	float totalHeight;
	float rotationSign;
	float xSign;
	bool freeze = true;

	void Start ()
	{
		randomTrigonometryA = Random.Range(0.0f , 2 * Mathf.PI);
		randomTrigonometryB = Random.Range(0.0f , 2 * Mathf.PI);
		originalY = transform.position.y;
		originalX = transform.position.x;
		totalHeight = Mathf.Abs(Random.Range(minHeight, maxHeight) - originalY);
		// These random speeds overwrite any values set in the inspector.
		ySpeed = Random.Range(1.0f, 1.5f);
		xSpeed = Random.Range(1.0f, 3.0f);
		rotationSign = Random.Range(0, 2) == 0 ? -1 : 1;
		xSign = Random.Range(0, 2) == 0 ? -1 : 1;
		transform.eulerAngles = new Vector3(0.0f, 0.0f, Random.Range(0.0f, 360.0f));
        Invoke("Unfreeze", Random.Range(0.0f, 5.0f));
        // Either blue (pick == 0) or green is 1 - red, and the remaining channel is random.
        int pick = Random.Range(0, 2);
        float red = Random.Range(0.0f, 1.0f);
        float blue = pick == 0 ? 1-red : Random.Range(0.0f, 1.0f);
        float green = pick == 0 ? Random.Range(0.0f, 1.0f) : 1 - red;
        GetComponent<SpriteRenderer>().color = new Color(red, green, blue);
        // About one piece in 15 goes to the foreground layer.
        pick = Random.Range(0, 15);
        GetComponent<SpriteRenderer>().sortingLayerName = pick == 0 ? "foreground" : "background";
        transform.localScale = Vector3.one * Random.Range(0.3f, 0.7f);
	}

	void Unfreeze()
	{
		freeze = false;
	}

	// Update is called once per frame
	void Update ()
	{
		if (freeze)
		{
			return;
		}
		// Restarts each hop after half a sine period, so a ySpeed of 1.25 gives π/1.25 ≈ 2.5 s.
		// The sideways offset restarts too, and the Lerp below eases the piece back instead of
		// snapping it.
		if (timer * ySpeed > Mathf.PI)
		{
			timer = 0;
		}
		timer += Time.deltaTime;
		transform.position = Vector3.Lerp(transform.position, new Vector3(originalX + timer * xSign * xSpeed, originalY + (Mathf.Abs(Mathf.Sin(timer * ySpeed)) * totalHeight), 0), Time.deltaTime * 5); //bounce
		// The base rate of 220–360 degrees per second is multiplied by a factor between 2 and 3,
		// giving roughly 440–1080 degrees per second.
		transform.eulerAngles += new Vector3(0, 0, Time.deltaTime) * (290 + 70*Mathf.Sin(randomTrigonometryA + (timer * 10))) * (((Mathf.Cos(randomTrigonometryB + (timer * 30)) + 1) * 0.5f) + 2) * rotationSign;
	}
}
