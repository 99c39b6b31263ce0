using UnityEngine;
using UnityEngine.UI;

public class CurrencyText : MonoBehaviour
{
	public float deltaPerCharacter_self;
	public float deltaPerCharacter_icon1;
	public float deltaPerCharacter_icon10;
	Text text;
	RectTransform currencyIcon;
	Vector2 textPosition;
	Vector2 iconPosition;
    	void Start ()
	{
		text = GetComponent<Text>();
		currencyIcon = transform.GetChild(0).GetComponent<RectTransform>();
		textPosition = text.rectTransform.anchoredPosition;
		iconPosition = currencyIcon.anchoredPosition;
		Reposition();
	}

	/// <summary>
	/// Runs only from Start, so later text changes do not move the text or the icon.
	/// </summary>
	void Reposition()
	{
		int characterCount = text.text.Length;
		text.rectTransform.anchoredPosition = new Vector2(textPosition.x - characterCount * deltaPerCharacter_self, textPosition.y);
		currencyIcon.anchoredPosition = new Vector2(iconPosition.x + GetIconOffset(characterCount), iconPosition.y);
	}

	float GetIconOffset(float characterCount)
	{
		// The icon offset is linear in character count, with 1 character giving icon1 and 10
		// giving icon10. For example, icon1 = 10 and icon10 = 40 give intercept ≈ 6.67 and
		// slope ≈ 3.33.
		float intercept = ((deltaPerCharacter_icon10/10) - (deltaPerCharacter_icon1/1)) / (-9.0f/10) ;
		float slope = deltaPerCharacter_icon1 - intercept;
		return (characterCount * slope) + intercept;
	}
}
