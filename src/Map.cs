/*
 * Drives the level-select map: placing the flag and player marker, styling level icons, scrolling,
 * the medal panel and level loading. Awake sends play back to scene 0 when MasterFlow.instance is
 * missing. Start lays everything out from PlayerData and MasterFlow's sorted and nested level
 * tables. Update then eases mapContent toward the slider each frame and drives the background,
 * buttons and medal panel from that position. PrepareMap and GenerateMapSprites are one-shot setup
 * steps guarded by their bool flags. PrepareMap fills the three component lists in the same order
 * as levelAnchor.levels, so index i in each list refers to the same level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Map : MonoBehaviour
{
    [System.Serializable]
    public class MapSpriteGroup
    {
        public List<Sprite> sprites;
    }

    [Header("MAP PREPARATION")]
    public bool prepareMap;
    public LevelManifest levelManifest;

    public bool generateMapSprites;
    public Image mapSpriteImageTemplate;
    public RectTransform mapSpritesAnchor;
    public List<MapSpriteGroup> mapSprites;

    [Header("MAP COMPONENT LIST")]
    public List<Image> levelImages;
    public List<Text> levelLabels;
    public List<Button> levelButtons;

    [Header("EDITOR")]
    public RawImage background;
    public RectTransform slider;

    public RectTransform mapContent;
    public LineRendererBezier levelAnchor;

    public Image flag;
    public Image playerPosition;
    public GameObject downButton;
    public Image downButtonSprite;

    /// <summary>
    /// Static, so it keeps its value across scene loads; Awake resets it to false.
    /// </summary>
    public static bool medalPanelEnabled = false;
    public RectTransform medalPanel;
    public RectTransform medalAnchor;
    public RectTransform medalAnchorContentPanel;
    public Text medalText;
    public GameObject medalButton;

    public Sprite lockedBig;
    public Sprite lockedSmall;
    public Sprite playedBig;
    public Sprite playedSmall;

    private void Awake()
    {
        MasterFlow.lastLoadedScene = SceneManager.GetActiveScene().buildIndex;
        medalPanelEnabled = false;
        if (MasterFlow.instance == null)
        {
            SceneManager.LoadScene(0);
            return;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // The slider gets the content's size so that slider heights used as scroll targets match
        // the content's extent.
        slider.sizeDelta = mapContent.sizeDelta;

        int maxLevel = PlayerData.GetMaxLevel();
        
        // levelSortedToNested maps a sorted level index to a pair: Key is the group, Value is the
        // position within that group.
        int maxLevelGroup = MasterFlow.levelSortedToNested[maxLevel].Key;

        // The flag marks the first level of the group after the player's furthest group, or of the
        // last group once that is the furthest. A negative group is treated as group 0.
        int sortedFlagPosition = MasterFlow.levelNestedToSorted[Mathf.Min(Mathf.Max(0, maxLevelGroup) + 1, MasterFlow.levelNestedToSorted.Count - 1)][0];

        // Converts from the level anchor's coordinates into the slider's by adding half the anchor
        // height and subtracting half the slider height. The flag then gets an extra (-20, 40)
        // offset.
        Vector2 pos = levelAnchor.levels[sortedFlagPosition].pointA.anchoredPosition;
        pos.y += levelAnchor.GetComponent<RectTransform>().sizeDelta.y * 0.5f;
        pos.y -= slider.sizeDelta.y * 0.5f;
        flag.rectTransform.anchoredPosition = pos + new Vector2(-20, 40);

        // The player marker sits on the first level of the player's furthest group.
        pos = levelAnchor.levels[MasterFlow.levelNestedToSorted[MasterFlow.levelSortedToNested[maxLevel].Key][0]].pointA.anchoredPosition;
        pos.y += levelAnchor.GetComponent<RectTransform>().sizeDelta.y * 0.5f;
        pos.y -= slider.sizeDelta.y * 0.5f;

        playerPosition.rectTransform.anchoredPosition = pos;

        slider.anchoredPosition = new Vector2(slider.anchoredPosition.x, slider.sizeDelta.y);

        // Icons past the end of the level table get no sprite. In the table, Value 0 marks the
        // first level of a group. Only these keep their button and a label showing the 1-based
        // group number.
        for (int i = 0; i < levelImages.Count; i++)
        {
            levelImages[i].color = Color.white;
            if (i >= MasterFlow.levelSortedToNested.Count) 
            { 
                levelImages[i].sprite = null; continue; 
            }

            bool isBoss = MasterFlow.levelSortedToNested[i].Value == 0;
            if (!isBoss) 
            { 
                levelButtons[i].enabled = false; 
                levelLabels[i].enabled = false; 
            }
            else 
            { 
                levelLabels[i].text = (MasterFlow.levelSortedToNested[Mathf.Min(MasterFlow.levelSortedToNested.Count - 1, i)].Key + 1).ToString();

                levelLabels[i].rectTransform.anchoredPosition = Vector2.zero;
                levelLabels[i].transform.localScale = Vector3.one;
            }
            bool isPlayed = MasterFlow.LevelWasPlayed(i);
            levelImages[i].sprite = isBoss ? (isPlayed ? playedBig : lockedBig) : (isPlayed ? playedSmall : lockedSmall);
            // First-of-group icons are 50×50 and the others are 25×25.
            levelImages[i].rectTransform.sizeDelta = new Vector2(50, 50) * (isBoss ? 1f : 0.5f);
        }

        GoToLocation();

        // Snaps the content to the scroll target so Update's easing does not animate from the
        // editor position on the first frame.
        mapContent.anchoredPosition = slider.anchoredPosition;

        int idx = 0;
        // Each medal is four pieces. For example, 10 groups give ceil(2.5) = 3 medals, and 7
        // pieces collected give floor(1.75) = 1.
        int medalCount = Mathf.CeilToInt(MasterFlow.levelNestedToSorted.Count * 1f / 4f);
        int medalCollected = Mathf.FloorToInt(PlayerData.GetMedalPieces() * 1f / 4f);
        if (medalCollected == 0) medalButton.SetActive(false);else
        {
            foreach (RectTransform r in medalAnchor)
            {
                // Medal slots are stacked 75 units apart from y -50. Only the first medalCollected
                // slots are shown, and their sprites cycle through MasterFlow's medal list.
                r.anchoredPosition = new Vector2(-45, -50 - idx * 75);
                r.gameObject.SetActive(idx < medalCollected);

                if (idx < medalCollected)
                    r.GetComponent<Image>().sprite = MasterFlow.instance.medals[idx % MasterFlow.instance.medals.Count];
                idx++;
            }
            // The panel grows 75 units per medal plus 25: 2 medals give a height of 175.
            medalAnchorContentPanel.sizeDelta = new Vector2(medalAnchorContentPanel.sizeDelta.x, 25 + medalCollected * 75);
            medalText.text = medalCollected + "/" + medalCount;
        }
    }
    private void Update()
    {
        // Eases by deltaTime × 10 per frame, about a sixth of the gap per frame at 60 fps.
        mapContent.anchoredPosition = Vector2.Lerp(mapContent.anchoredPosition, slider.anchoredPosition, Time.deltaTime * 10f);


        mapSpritesAnchor.anchoredPosition = new Vector2(-170, mapContent.anchoredPosition.y - mapContent.sizeDelta.y);

        // The background texture scrolls with the content: with a uvRect width of 1 and content y
        // 600, the uv y is about -0.996.
        float unit = -0.00166f * background.uvRect.width;

        background.uvRect = new Rect(background.uvRect.x, unit * (mapContent.anchoredPosition.y), background.uvRect.width, background.uvRect.height);

        // The location button grows to full size only when the scroll is more than 700 units from
        // GoToLocation's target in either direction. Its sprite is flipped vertically when the
        // scroll is past the target on the positive side.
        downButton.transform.localScale = Vector3.one * Mathf.Lerp(downButton.transform.localScale.x, LocationButtonVisibleUp() || LocationButtonVisibleDown() ? 1 : 0, Time.deltaTime * 10);
        downButtonSprite.transform.localScale = new Vector3(1, LocationButtonVisibleUp() ? -1 : 1, 1);

        // The medal panel slides between x -52 when open and x 60 when closed.
        medalPanel.anchoredPosition = new Vector2(Mathf.Lerp(medalPanel.anchoredPosition.x, medalPanelEnabled ? -52 : 60, Time.deltaTime * 10),medalPanel.anchoredPosition.y);

    }
    public void LevelClick(Transform obj)
    {
        // While the medal panel is open, a click only closes it.
        if (medalPanelEnabled) { medalPanelEnabled = false; return; }

        // Treats the clicked object's sibling index as its sorted level index.
        if (!MasterFlow.LevelWasPlayed(obj.GetSiblingIndex())) return;

        obj.GetComponent<JuicedButton>().OnClick();

        int maxLevel = PlayerData.GetMaxLevel();
        int maxLevelGroup = MasterFlow.levelSortedToNested[maxLevel].Key;

        int sortedPos = obj.GetSiblingIndex();
        int sortedLevelGroup = MasterFlow.levelSortedToNested[sortedPos].Key;


        // Clicking any level in the player's furthest group loads the furthest level itself rather
        // than the clicked one.
        MasterFlow.LoadLevel(maxLevelGroup == sortedLevelGroup ? maxLevel : obj.GetSiblingIndex(), MasterFlow.SceneTransition.Circle);
    }
    public bool LocationButtonVisibleUp()
    {
        // Both visibility checks compare the slider against the same target GoToLocation computes,
        // with 700 units as the threshold.
        return slider.anchoredPosition.y - (slider.sizeDelta.y * 0.5f - playerPosition.rectTransform.anchoredPosition.y - 350) > 700;
    }
    public bool LocationButtonVisibleDown()
    {
        return slider.anchoredPosition.y - (slider.sizeDelta.y * 0.5f - playerPosition.rectTransform.anchoredPosition.y - 350) < -700;
    }
    public void GoToLocation()
    {
        // Target = half the slider height − marker y − 350. For example, a height of 4000 and
        // marker y of 1000 give 650.
        float anchoredNewPosY = slider.sizeDelta.y * 0.5f - playerPosition.rectTransform.anchoredPosition.y - 350;

        slider.anchoredPosition = new Vector2(slider.anchoredPosition.x, anchoredNewPosY);
    }
    public void ToggleMedals()
    {
        medalPanelEnabled = !medalPanelEnabled;
    }
    public void PrepareMap()
    {
        if (prepareMap)
        {
            // Rebuilding the lists from levelAnchor.levels keeps list indexes aligned with level
            // indexes. Each label is the last child of its level's start point. The red colour and
            // placeholder text last until Start restyles the icons.
            levelImages = new List<Image>();
            levelLabels = new List<Text>();
            levelButtons = new List<Button>();

            foreach (LineRendererBezier.LevelButton lvl in levelAnchor.levels)
            {
                Transform rect = lvl.pointA;

                Image img = rect.GetComponent<Image>();
                levelImages.Add(img);
                img.sprite = null;
                img.color = Color.red;

                Button btt = rect.GetComponent<Button>();
                levelButtons.Add(btt);

                Text txt = img.transform.GetChild(img.transform.childCount - 1).GetComponent<Text>();
                txt.rectTransform.anchoredPosition = Vector2.zero;
                txt.transform.localScale = Vector3.one;
                txt.text = "hello world";
                levelLabels.Add(txt);
            }

            Debug.Log("MAP SUCESSFULLY PREPARED");
            prepareMap = false;
        }
    }
    public void GenerateMapSprites()
    {
        if(generateMapSprites)
        {
            int idx = 0;
            int checkpointIndex = 0;

            // Places one sprite per two levels: 25 levels give 12 sprites, 200 units apart from y
            // 50. Within a group's list, sprites are picked by i modulo the list size.
            int count = levelManifest.allLevels.Count;
            count = Mathf.FloorToInt(count * 0.5f);
            for (int i = 0; i < count; i++)
            {
                Image img = Instantiate(mapSpriteImageTemplate).GetComponent<Image>();

                img.sprite = mapSprites[checkpointIndex % mapSprites.Count].sprites[i % mapSprites[checkpointIndex % mapSprites.Count].sprites.Count];
                img.color = Color.white;
                
                img.rectTransform.SetParent(mapSpritesAnchor);
                img.rectTransform.anchoredPosition = new Vector2(0, 50 + i * 200);
                img.rectTransform.localScale = Vector3.one;
                img.gameObject.name = "mapSprite_" + i;
                idx++;

                // idx counts the sprites placed in the current art group. The group moves on when
                // idx / 4 (integer division) reaches the checkpoint size, and both indexes wrap.
                if (idx / 4 >= levelManifest.levelsPerCheckpointPerWorld[checkpointIndex % levelManifest.levelsPerCheckpointPerWorld.Count])
                {
                    checkpointIndex++;
                    idx = 0;
                }
            }

            Debug.Log("MAP SPRITES SUCESSFULLY GENERATED");
            generateMapSprites = false;
        }
    }
}
