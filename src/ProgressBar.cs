/*
 * Lays out one progress icon per level in the current level group, centred on x 0 and 22 units
 * apart. Each icon shows the completed or uncompleted sprite according to
 * MasterFlow.LevelWasPlayed. Icons beyond the group's size are hidden. For example, a group of 5
 * spans x -44 to 44.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    public Sprite completed;
    public Sprite uncompleted;

    public List<Image> levelsImgs;
    public void Enable(bool val)
    {
        // Enable(true) recomputes the layout, and Enable(false) hides every icon.
        if (val) ResetPositions();else
            foreach (Image i in levelsImgs)
                i.enabled = val;
    }
    private void ResetPositions()
    {
        // A negative current group reads group 0's size. This value is the last index, not the
        // count.
        int totalPagesInLevel = MasterFlow.levelNestedToSorted[Mathf.Max(0, MasterFlow.currentLevelGroup)].Count - 1;

        float levelOffset = 22;
        float totalLength = levelOffset * totalPagesInLevel;

        for (int i = 0; i < levelsImgs.Count; i++)
        {
            if (i > totalPagesInLevel) { levelsImgs[i].enabled = false; continue; } else levelsImgs[i].enabled = true;

            levelsImgs[i].rectTransform.anchoredPosition = new Vector2(-totalLength * 0.5f + levelOffset * i, levelsImgs[i].rectTransform.anchoredPosition.y);
            levelsImgs[i].sprite = MasterFlow.LevelWasPlayed(MasterFlow.currentLevelGroup, i) ? completed : uncompleted;
        }
    }
}
