using UnityEngine;
using UnityEngine.UI;

public class CurrencyText : MonoBehaviour
{
	public float deltaPerCharacter_self;
	public float deltaPerCharacter_icon1;
	public float deltaPerCharacter_icon10;
	Text text;
	RectTransform currencyIcon;
	Vector2 a;
	Vector2 b;
    	void Start ()
	{
		text = GetComponent<Text>();
		currencyIcon = transform.GetChild(0).GetComponent<RectTransform>();
		a = text.rectTransform.anchoredPosition;
		b = currencyIcon.anchoredPosition;
		Reposition();
	}

	/// <summary>
	/// Runs only from Start, so later text changes do not move the text or the icon.
	/// </summary>
	void Reposition()
	{
		int g = text.text.ToCharArray().Length;
		text.rectTransform.anchoredPosition = new Vector2(a.x - g * deltaPerCharacter_self, a.y);
		currencyIcon.anchoredPosition = new Vector2(b.x + GetRatio(g * 1), b.y);
	}

	float GetRatio(float f)
	{
		// The icon offset is linear in character count, with 1 character giving icon1 and 10
		// giving icon10. For example, icon1 = 10 and icon10 = 40 give c ≈ 6.67 and i ≈ 3.33.
		float c = ((deltaPerCharacter_icon10/10) - (deltaPerCharacter_icon1/1)) / (-9.0f/10) ;
		float i = deltaPerCharacter_icon1 - c;
		float r = (f * i) + c;
		return r;
	}
}
