/*
 * Drives the overlay pop-ups shown between levels: the medal panel, the checkpoint reward and the
 * lose screen, all under one anchor that DeactivateAll hides. Static Activate methods reach the
 * scene's first instance. Button handlers on the component update coins or revives in PlayerData
 * and reload a level through MasterFlow. Closing the medal panel leads into the checkpoint pop-up,
 * whose NextLevel adds GainCoins for the current level and moves on by one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopUpManager : MonoBehaviour
{
    public static PopUpManager instance;
    public GameObject popUpAnchor;
    public Color wrongButtonColor;
    public Color wrongTextColor;
    public Animator medalPanel;
    public List<Image> medalImages;
    public GameObject popUpCheckpoint;
    public Text gainedAmountText;
    public GameObject popUpLose;
    public Image payRevive;
    public Text payReviveText;
    public Image payCoins;
    public Text payAmountText;

    void Awake()
	{
		// Only the first instance is kept; later ones stay in the scene but cannot be reached
		// through instance.
		if (instance == null)
		{
            instance = this;
		}
	}

	public static void DeactivateAll()
	{
		if (instance != null)
		{
			instance.popUpAnchor.SetActive(false);
		}
	}

    public static void ActivateMedalPanel()
    {
        // Pieces fill in groups of four: 5 pieces give 1 and the trigger "1_4", while 4 or 8 give
        // 4 ("4_4") rather than 0.
        int medals = PlayerData.GetMedalPieces() % 4;
        if (medals == 0)
        {
            medals = 4;
        }
        Debug.Log(PlayerData.GetMedalPieces());
        foreach (Image im in instance.medalImages)
        {
            // Every image gets the same sprite, chosen per group of four: 1–4 pieces pick
            // medals[0] and 5–8 pick medals[1], wrapping around the list.
            im.sprite = MasterFlow.instance.medals[Mathf.FloorToInt((Mathf.Max(0, PlayerData.GetMedalPieces()-1) * 0.25f)) % MasterFlow.instance.medals.Count];
        }
        instance.popUpAnchor.SetActive(true);
        instance.medalPanel.gameObject.SetActive(true);
        MasterFlow.PlayAudioClip(MasterFlow.instance.selectC);
        instance.medalPanel.SetTrigger(medals + "_4");
    }

    public void CloseMedalPanel()
    {
        instance.medalPanel.gameObject.SetActive(false);
        MasterFlow.PlayAudioClip(MasterFlow.instance.selectB);
        DeactivateAll();
        // The checkpoint pop-up is opened through Invoke after about one frame's duration instead
        // of directly, so it reappears after the anchor hidden above.
        Invoke("CloseMedalPanelNextFrame", Time.deltaTime);
    }

    void CloseMedalPanelNextFrame()
    {
        ActivatePopUpCheckpoint();
    }

    public static void ActivatePopUpCheckpoint()
	{
        instance.gainedAmountText.text = "+" + PlayerData.GainCoins(MasterFlow.currentLevel);
        instance.popUpAnchor.SetActive(true);
        instance.popUpCheckpoint.SetActive(true);
	}

    public void NextLevel()
    {
        PlayerData.SetPlayerCoins(PlayerData.GetPlayerCoins() + PlayerData.GainCoins(MasterFlow.currentLevel));
        popUpCheckpoint.SetActive(false);
        MasterFlow.LoadLevel(MasterFlow.currentLevel + 1, MasterFlow.SceneTransition.Flash);
    }

    public void WatchVideoCheckpoint()
    {
    }

	public static void ActivatePopUpLose()
	{
        // The cost is based on the highest level reached, not the current one, and the PayCoins
        // handler uses the same figure.
        instance.payAmountText.text = "-" + PlayerData.PayCoins(PlayerData.GetMaxLevel());
        instance.popUpAnchor.SetActive(true);
        instance.popUpLose.SetActive(true);
        // Only one payment button shows: the revive button while revives remain, otherwise the
        // coin button.
        instance.payRevive.gameObject.SetActive(PlayerData.GetPlayerRevives() > 0);
        instance.payCoins.gameObject.SetActive(!instance.payRevive.gameObject.activeSelf);
        // An unaffordable price is only tinted here; the PayCoins handler makes the same check and
        // returns without paying.
        if (PlayerData.GetPlayerCoins() - PlayerData.PayCoins(PlayerData.GetMaxLevel()) < 0)
        {
            instance.payCoins.color = instance.wrongButtonColor;
            instance.payAmountText.color = instance.wrongTextColor;
        }
    }

    public void PayRevive()
    {
        // With no revives left the button does nothing.
        if (PlayerData.GetPlayerRevives() <= 0)
        {
            return;
        }
        PlayerData.SetPlayerRevives(Mathf.Max(0, PlayerData.GetPlayerRevives() - 1));
        popUpLose.SetActive(false);
        MasterFlow.LoadLevel(MasterFlow.currentLevel, MasterFlow.SceneTransition.Flash);
    }

    public void PayCoins()
    {
        if (PlayerData.GetPlayerCoins() - PlayerData.PayCoins(PlayerData.GetMaxLevel()) < 0)
        {
            return;
        }
        PlayerData.SetPlayerCoins(Mathf.Max(0, PlayerData.GetPlayerCoins() - PlayerData.PayCoins(PlayerData.GetMaxLevel())));
        popUpLose.SetActive(false);
        MasterFlow.LoadLevel(MasterFlow.currentLevel, MasterFlow.SceneTransition.Flash);
    }

    public void WatchVideoLose()
    {
    }

    public void QuitLose()
    {
        popUpLose.SetActive(false);
        // Sends the player back to the start of the current group: the sorted-to-nested entry
        // gives the group key, and element 0 of that key's list becomes the new currentLevel.
        MasterFlow.currentLevel = MasterFlow.levelNestedToSorted[MasterFlow.levelSortedToNested[MasterFlow.currentLevel].Key][0];
        MasterFlow.LoadLevel(MasterFlow.currentLevel, MasterFlow.SceneTransition.Flash);
    }
}
