/*
 * Scrolls the store page: the content eases toward the slider's position, and the background
 * texture scrolls with it. Awake reloads scene 0 when MasterFlow.instance is missing. The down
 * button shrinks away once the content y plus 150 passes half the content height. The bottom
 * gradient's alpha follows that button's scale, up to 0.9. The top gradient fades in after the
 * content moves more than 20 units.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Store : MonoBehaviour
{
    public RawImage background;
    public RectTransform content;
    public RectTransform slider;
    public Transform downButton;
    public Image bottomGradient;
    public Image topGradient;

    private void Awake()
    {
        if (MasterFlow.instance == null)
        {
            MasterFlow.lastLoadedScene = SceneManager.GetActiveScene().buildIndex;
            SceneManager.LoadScene(0);
            return;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        slider.anchoredPosition = content.anchoredPosition;
    }

    // Update is called once per frame
    void Update()
    {
        float unit = -0.00166f * background.uvRect.width;
        background.uvRect = new Rect(background.uvRect.x, unit * (content.anchoredPosition.y), background.uvRect.width, background.uvRect.height);

        content.anchoredPosition = Vector2.Lerp(content.anchoredPosition, slider.anchoredPosition, Time.deltaTime * 10f);

        downButton.localScale = Vector2.one * Mathf.Lerp(downButton.localScale.x, content.anchoredPosition.y + 150 > content.sizeDelta.y * 0.5f ? 0f : 1f, Time.deltaTime * 8f);

        bottomGradient.color = new Color(1, 1, 1, downButton.localScale.x * 0.9f);

        topGradient.color = new Color(1, 1, 1, Mathf.Lerp(topGradient.color.a, content.anchoredPosition.y > 20 ? 0.9f : 0f, Time.deltaTime * 6f));
    }
    public void ScrollToBottom()
    {
        // Sets the target to the slider's own height, and Update eases the content there.
        slider.anchoredPosition = new Vector2(slider.anchoredPosition.x, slider.sizeDelta.y);
    }
}
