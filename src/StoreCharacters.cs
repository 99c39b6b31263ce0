/*
 * Builds and runs the character carousel. Start clears the children, places one anchor per
 * manifest prefab 80 units apart from x 80, and appends four placeholder anchors. Update scales
 * each anchor by its on-screen distance from the horizontal centre. Any character anchor above
 * scale 0.8 becomes the focused character and drives the price and name texts. Later anchors in
 * the list win when several qualify. SelectCharacter then buys or selects the focused character.
 * The two static indexes keep their values across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreCharacters : MonoBehaviour
{
    public static int selectedCharacterIndex = 0;
    public static int inFocusCharacterIndex = 0;

    public GameObject incognitoPrefab;
    public List<Transform> characterAnchors;
    public List<Transform> incognitoAnchors;
    public PrefabManifest characterManifest;
    public RectTransform slider;
    public RectTransform contentRectTransform;

    public Image arrowLeft;
    public Image arrowRight;
    public Text priceText;
    public Text nameText;
    public Image currencyImage;

    public float offset;

    private float distantceBetweenChar = 80;
    private float charScale = 130;
    // Start is called before the first frame update
    void Start()
    {
        characterAnchors = new List<Transform>();
        incognitoAnchors = new List<Transform>();
        selectedCharacterIndex = MasterFlow.selectedAvatarCharacterIndex;

        int idx = 1;

        foreach (Transform anchorChildBefore in transform) Destroy(anchorChildBefore.gameObject);

        foreach (NamedPrefab inst in characterManifest.prefabs)
        {
            GameObject anchor = new GameObject();
            anchor.transform.parent = transform;
            anchor.transform.localPosition = new Vector3(idx * distantceBetweenChar, 0, 0);
            anchor.transform.localScale = Vector3.one;

            GameObject character = Instantiate(inst.gameObject);
            character.transform.parent = anchor.transform;
            character.transform.localPosition = Vector3.zero;
            character.transform.localScale = Vector3.one * charScale;
            // Characters start at scale zero, and Update grows them in.
            character.transform.parent.localScale = Vector3.zero;

            characterAnchors.Add(anchor.transform);

            idx++;
        }
        // The content is two spacings wider than the last used slot: 10 characters leave idx at
        // 11, so the width is 80 × 13 = 1040.
        contentRectTransform.sizeDelta = new Vector2(distantceBetweenChar * (idx + 2), contentRectTransform.sizeDelta.y);
        slider.sizeDelta = contentRectTransform.sizeDelta;
        contentRectTransform.anchoredPosition = Vector3.zero;
        slider.anchoredPosition = contentRectTransform.anchoredPosition;

        // The four placeholders continue the same spacing after the last character but start at
        // full scale.
        for (int i = 0; i < 4; i++)
        {
            GameObject anchor = new GameObject();
            anchor.transform.parent = transform;
            anchor.transform.localPosition = new Vector3(idx * distantceBetweenChar, 0, 0);
            anchor.transform.localScale = Vector3.one;

            GameObject character = Instantiate(incognitoPrefab.gameObject);
            character.transform.parent = anchor.transform;
            character.transform.localPosition = Vector3.zero;
            character.transform.localScale = Vector3.one * charScale;

            incognitoAnchors.Add(anchor.transform);
            idx++;
        }


    }
    public void SelectCharacter()
    {
        // Returns only for a character that is not owned and costs more than the player's coins.
        if (!PlayerData.AllCharactersContainsName(characterManifest.prefabs[inFocusCharacterIndex].gameObject.name) && PlayerData.GetPlayerCoins() - characterManifest.prefabs[inFocusCharacterIndex].price.value < 0) return;

        selectedCharacterIndex = inFocusCharacterIndex;
        MasterFlow.PlayAudioClip(MasterFlow.instance.selectC);

        // An owned character is selected through MasterFlow. An unowned one is only paid for and
        // added to the owned names. selectedCharacterIndex was just set to the focused index, so
        // the focused character's price is charged.
        if (PlayerData.AllCharactersContainsName(characterManifest.prefabs[inFocusCharacterIndex].gameObject.name)) MasterFlow.SelectCharacter(characterManifest.prefabs[inFocusCharacterIndex].gameObject.name);else
        {
            PlayerData.SetPlayerCoins(PlayerData.GetPlayerCoins() - characterManifest.prefabs[selectedCharacterIndex].price.value);
            PlayerData.AllCharactersAddName(characterManifest.prefabs[inFocusCharacterIndex].gameObject.name);
        }
    }
    public void ClickLeft()
    {
        // Moves the target one slot; Update snaps the content to the slot grid.
        slider.anchoredPosition += new Vector2(distantceBetweenChar, 0);
    }
    public void ClickRight()
    {
        slider.anchoredPosition -= new Vector2(distantceBetweenChar, 0);
    }

    // Update is called once per frame
    void Update()
    {
        foreach (Transform anchor in characterAnchors)
        {
            anchor.localScale = Vector3.Lerp(anchor.localScale, Vector3.one * CharacterScaleRatio(Camera.main.WorldToScreenPoint(anchor.position).x), Time.deltaTime * 15);

            if (anchor.localScale.x > 0.8f)
            {
                // Uses the anchor's sibling index as the manifest index.
                inFocusCharacterIndex = anchor.GetSiblingIndex();
                int charPrice = characterManifest.prefabs[inFocusCharacterIndex].price.value;

                if (!PlayerData.AllCharactersContainsName(characterManifest.prefabs[inFocusCharacterIndex].gameObject.name))
                {
                    // An unowned character shows "LOCKED" when coins fall short, otherwise its
                    // price.
                    priceText.text = PlayerData.GetPlayerCoins() - charPrice < 0 ? "LOCKED" : charPrice.ToString();
                    currencyImage.enabled = true;
                }
                else
                {
                    priceText.text =  characterManifest.prefabs[inFocusCharacterIndex].gameObject.name == PlayerData.GetSelectedCharacter() ?  "SELECTED" : "SELECT";
                    currencyImage.enabled = false;
                }

                nameText.text =  characterManifest.prefabs[inFocusCharacterIndex].title;
            }
        }
        foreach (Transform anchor in incognitoAnchors)
        {
            anchor.localScale = Vector3.Lerp(anchor.localScale, Vector3.one * CharacterScaleRatio(Camera.main.WorldToScreenPoint(anchor.position).x), Time.deltaTime * 10);
        }

        // Snaps to slots: a slider x of -170 gives ceil(-2.125) = -2, so the target is (-2 + 1.1)
        // × 80 = -72.
        contentRectTransform.anchoredPosition = Vector3.Lerp(contentRectTransform.anchoredPosition, new Vector2((Mathf.CeilToInt(slider.anchoredPosition.x / distantceBetweenChar)+ 1.1f) * distantceBetweenChar, slider.anchoredPosition.y),Time.deltaTime * 4);

        // The left arrow hides past x 10, and the right arrow hides once scrolled within six slots
        // of the content's width.
        arrowLeft.transform.localScale = Vector3.one * Mathf.Lerp(arrowLeft.transform.localScale.x, contentRectTransform.anchoredPosition.x > 10 ? 0 : 1, Time.deltaTime * 10);
        arrowRight.transform.localScale = Vector3.one * Mathf.Lerp(arrowRight.transform.localScale.x,- contentRectTransform.anchoredPosition.x > contentRectTransform.sizeDelta.x - distantceBetweenChar * 6 ? 0 : 1, Time.deltaTime * 10);
    }


    /// <summary>
    /// Maps the centre distance piecewise: closeness below 0.45 rises to scale 0.4, and higher
    /// closeness rises to 1. Results above 0.85 snap to 1 and results below 0.1 drop to 0. For
    /// example, at a quarter of the way from centre to edge the closeness is 0.75, giving 0.4 + 0.6
    /// × 0.545 ≈ 0.73.
    /// </summary>
    float CharacterScaleRatio(float pixelPos)
    {
        float END = 0.45f;
        float END_SCALE = 0.4f;
        float val = 1 - DistanceToXCenter(pixelPos);
        if (val < END) val = Mathf.Lerp(0, END_SCALE, val / END); else val = Mathf.Lerp(END_SCALE, 1, (val - END) / (1 - END));

        val = val > 0.85f ? 1 : val;

        if (val < 0.1) return 0;

        return val;
    }
    /// <summary>
    /// Returns 0 at the screen's horizontal centre and 1 at either edge. The position is clamped,
    /// so off-screen points count as edges.
    /// </summary>
    float DistanceToXCenter(float pixels)
    {
        pixels /= Screen.width;
        pixels = Mathf.Clamp(pixels, 0, 1);

        return Mathf.Abs(pixels - 0.5f) * 2;
    }
}
