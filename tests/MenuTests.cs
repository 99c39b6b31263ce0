/*
 * Boots the game at various scenes and drives the map, store, HUD buttons, audio modes, scene
 * transitions and the win and lose screens through taps, keys and waits. The tests assert on
 * sprites, texts, scales and saved player data. Several seed progress by launching, writing
 * PlayerData and relaunching on the same save. The waits let each animation reach the state being
 * checked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Boot, the map, the store, the HUD's menus, audio, transitions and the post-level screens.</summary>
public class MenuTests
{
	[Theory]
	[InlineData("Boot", "Map")]
	[InlineData("Map", "Map")]
	[InlineData("Store", "Store")]
	[InlineData("Level3", "Level3")]
	public void StartingAtAnySceneBootsThroughSceneZero(string first, string shown)
	{
		// Booting at Boot ends on the map, and any other scene comes up as itself; in every case
		// exactly one MasterFlow exists.
		Play.Launch(first);
		Assert.Equal(shown, Play.Scene);
		Assert.NotNull(MasterFlow.instance);
		Assert.Single(Host.Active(), g => g.name == "MasterFlow");
		// Opening scene 0 again leaves the first MasterFlow and its sounds as they were.
		Play.Do("scene Boot", "wait 0.5");
		Assert.Single(Host.Active(), g => g.name == "MasterFlow");
		Assert.Equal(15, MasterFlow.audioSources.Count);
	}

	[Fact]
	public void MapShowsProgressMedalsAndMarkers()
	{
		Play.Launch();
		// With furthest level 5, Lvl1 and Lvl6 show played sprites and Lvl7 and Lvl8 locked ones,
		// and Lvl8's button is disabled. The flag sits 20 left of and 40 above Lvl7, and the
		// player marker sits on Lvl5. Four medal pieces show one bronze medal as 1/3.
		PlayerData.SetMaxLevel(5);
		PlayerData.SetMedalPieces(4);
		Play.Launch(newSave: false);
		Assert.Equal("playedBig", Play.Sprite("Lvl1"));
		Assert.Equal("playedSmall", Play.Sprite("Lvl6"));
		Assert.Equal("lockedBig", Play.Sprite("Lvl7"));
		Assert.Equal("lockedSmall", Play.Sprite("Lvl8"));
		Assert.Equal("4", Play.Find("Lvl7").transform.GetChild(0).GetComponent<Text>().text);
		Assert.False(Play.Find("Lvl8").GetComponent<Button>().enabled);
		Vector2 flag = ((RectTransform)Play.Find("Flag").transform).anchoredPosition;
		Assert.Equal(((RectTransform)Play.Find("Lvl7").transform).anchoredPosition + new Vector2(-20, 40), flag);
		Assert.Equal(((RectTransform)Play.Find("Lvl5").transform).anchoredPosition, ((RectTransform)Play.Find("Player").transform).anchoredPosition);
		Assert.Equal("1/3", Play.Text("MedalText"));
		Assert.Equal("medalBronze", Play.Sprite("Medal1"));
		Assert.Null(Play.Find("Medal2"));
	}

	[Fact]
	public void RecentreButtonAppearsFarFromThePlayerAndBringsTheMapBack()
	{
		Play.Launch();
		Map map = Play.Find("Map").GetComponent<Map>();
		// Moving the slider 1000 up puts the view far from the player, which grows Recentre within
		// 1 s; tapping Recentre shrinks the button again.
		map.slider.anchoredPosition += new Vector2(0, 1000);
		Play.Do("wait 1");
		Assert.True(Play.Find("Recentre").transform.localScale.x > 0.9f);
		Play.Do("click Recentre", "wait 1");
		Assert.True(Play.Find("Recentre").transform.localScale.x < 0.1f);
	}

	[Fact]
	public void MapTapsLoadPlayedLevelsOnly()
	{
		Play.Launch();
		PlayerData.SetMaxLevel(5);
		PlayerData.SetMedalPieces(4);
		Play.Launch(newSave: false);
		// Locked Lvl7, and any level tapped while the medal panel is open, load nothing, and the
		// panel ends closed; Lvl5 then loads Level6, and Lvl1 loads Level1.
		Play.Do("click Lvl7", "wait 1.2");
		Assert.Equal("Map", Play.Scene);
		Play.Do("click MedalButton", "click Lvl1", "wait 1.2");
		Assert.Equal("Map", Play.Scene);
		Assert.False(Map.medalPanelEnabled);
		Play.Do("click Lvl5", "wait 1.2");
		Assert.Equal("Level6", Play.Scene);
		Play.Do("click MapButton", "wait 1.2", "click Lvl1", "wait 1.2");
		Assert.Equal("Level1", Play.Scene);
	}

	[Fact]
	public void StoreShowsSelectsAndSellsCharacters()
	{
		Play.Launch();
		// Amazon is selected and the left arrow is hidden on the first card. Viking is owned, so
		// Select picks it at once, while Ninja stays locked until the coins cover its price of
		// 150.
		Play.Do("click ToStoreButton", "wait 1.5");
		Assert.Equal("Store", Play.Scene);
		Assert.Equal("Amazon", Play.Text("Name"));
		Assert.Equal("SELECTED", Play.Text("Price"));
		Assert.True(Play.Find("ArrowLeft").transform.localScale.x < 0.1f);
		Play.Do("click ArrowRight", "wait 1");
		Assert.Equal("Viking", Play.Text("Name"));
		Assert.Equal("SELECT", Play.Text("Price"));
		Play.Do("click Select");
		Assert.Equal("viking", PlayerData.GetSelectedCharacter());
		Assert.Equal("SELECTED", Play.Text("Price"));
		Play.Do("click ArrowRight", "wait 1");
		Assert.Equal("Ninja", Play.Text("Name"));
		Assert.Equal("LOCKED", Play.Text("Price"));
		Play.Do("click Select");
		Assert.False(PlayerData.AllCharactersContainsName("ninja"));
		PlayerData.SetPlayerCoins(200);
		Play.Do("wait 0.1");
		Assert.Equal("150", Play.Text("Price"));
		Assert.True(Play.Find("CurrencyIcon").GetComponent<Image>().enabled);
		// Buying takes 150 of the 200 coins but keeps Viking selected; only the second tap selects
		// Ninja and sets MasterFlow's avatar.
		Play.Do("click Select");
		Assert.Equal(50, PlayerData.GetPlayerCoins());
		Assert.True(PlayerData.AllCharactersContainsName("ninja"));
		Assert.Equal("viking", PlayerData.GetSelectedCharacter());
		Play.Do("click Select");
		Assert.Equal("ninja", PlayerData.GetSelectedCharacter());
		Assert.Equal("ninja", MasterFlow.selectedAvatarCharacter.name);
	}

	[Fact]
	public void StoreScrollsDown()
	{
		Play.Launch();
		// After scrolling to the bottom, ScrollDown is hidden, the top gradient is shown and the
		// bottom one is faded.
		Play.Do("click ToStoreButton", "wait 1.5", "click ScrollDown", "wait 2");
		Assert.True(Play.Find("ScrollDown").transform.localScale.x < 0.1f);
		Assert.True(Play.Find("TopGradient").GetComponent<Image>().color.a > 0.8f);
		Assert.True(Play.Find("BottomGradient").GetComponent<Image>().color.a < 0.1f);
	}

	[Fact]
	public void MenuButtonsShowOnTheirScenesAndLeadBack()
	{
		// The map shows the audio button but no map button, and a level shows the reverse. In the
		// store, FromStoreButton, like BackToLevel, returns to the scene the store was opened
		// from.
		Play.Launch();
		Assert.Null(Play.Find("MapButton"));
		Assert.NotNull(Play.Find("AudioModeButton"));
		Play.Do("click Lvl1", "wait 1.2");
		Assert.NotNull(Play.Find("MapButton"));
		Assert.Null(Play.Find("AudioModeButton"));
		Play.Do("click ToStoreButton", "wait 1");
		Assert.Equal("Store", Play.Scene);
		Assert.Null(Play.Find("ToStoreButton"));
		Assert.NotNull(Play.Find("FromStoreButton"));
		Play.Do("click FromStoreButton", "wait 1");
		Assert.Equal("Level1", Play.Scene);
		Play.Do("click ToStoreButton", "wait 1", "click BackToLevel", "wait 1.2");
		Assert.Equal("Level1", Play.Scene);
		Play.Do("click MapButton", "wait 1.2", "click ToStoreButton", "wait 1", "click FromStoreButton", "wait 1");
		Assert.Equal("Map", Play.Scene);
	}

	[Fact]
	public void CharacterSelectorPicksItsCharacter()
	{
		Play.Launch();
		MasterFlow.SelectCharacter("viking");
		Play.Do("click ToStoreButton", "wait 1", "click StarterCharacter");
		Assert.Equal("amazon", PlayerData.GetSelectedCharacter());
	}

	[Fact]
	public void JuicedButtonsClickAndShrink()
	{
		Play.Launch();
		// The tapped button is below 0.95 scale at 0.1 s, leaves selectB in MasterFlow's
		// description, and is back to full size by 0.4 s.
		Play.Do("click ToStoreButton");
		Transform button = Play.Find("ToStoreButton").transform;
		Play.Do("wait 0.1");
		Assert.True(button.localScale.x < 0.95f);
		Assert.Contains("selectB", Host.Describe(Play.Find("MasterFlow")));
		Play.Do("wait 0.3");
		Assert.Equal(1, button.localScale.x);
	}

	[Fact]
	public void AudioModeCyclesMutesAndIsSaved()
	{
		Play.Launch();
		// Index i holds what mode i shows: the one visible icon, whether the music is muted and
		// whether the drawing sound is. After four taps the cycle is back at mode 0, so two more
		// taps leave mode 2 to be saved.
		string[] icons = { "AudioMode1", "AudioMode3", "AudioMode2", "AudioMode4" };
		bool[] music = { false, true, false, true }, effects = { false, false, true, true };
		for (int mode = 0; mode < 4; mode++)
		{
			Assert.Equal(new[] { icons[mode] }, icons.Where(i => Play.Find(i) != null));
			Assert.Equal(music[mode], MasterFlow.themeMusic.mute);
			Assert.Equal(effects[mode], MasterFlow.drawingSFX.mute);
			Play.Do("click AudioModeButton");
		}
		Play.Do("click AudioModeButton", "click AudioModeButton");
		Play.Launch(newSave: false);
		Assert.Equal(2, PlayerData.GetAudioMode());
		Assert.True(MasterFlow.audioSources[0].mute);
	}

	[Theory]
	[InlineData(MasterFlow.SceneTransition.Hardcut, false)]
	[InlineData(MasterFlow.SceneTransition.QuickCircle, true)]
	[InlineData(MasterFlow.SceneTransition.QuickFlash, true)]
	[InlineData(MasterFlow.SceneTransition.Circle, true)]
	[InlineData(MasterFlow.SceneTransition.Flash, true)]
	[InlineData(MasterFlow.SceneTransition.Black, true)]
	public void EachTransitionLoadsTheSceneAndRaisesTheHudWhileItPlays(MasterFlow.SceneTransition transition, bool animated)
	{
		Play.Launch();
		Transform hud = Play.Find("HUD").transform;
		// Within 90 frames, an animated transition must at some frame lift the canvas to sorting
		// order 1001, with the HUD second from last among its siblings. Hardcut never does this,
		// and every transition ends on Store at order 999 with the HUD last.
		MasterFlow.LoadScene(MasterFlow.MenuScene.Store, transition);
		bool raised = false;
		for (int i = 0; i < 90; i++)
		{
			Host.Frames(1);
			raised |= MasterFlow.instance.canvas.sortingOrder == 1001 && hud.GetSiblingIndex() == hud.parent.childCount - 2;
		}
		Assert.Equal("Store", Play.Scene);
		Assert.Equal(animated, raised);
		Assert.Equal(999, MasterFlow.instance.canvas.sortingOrder);
		Assert.Equal(hud.parent.childCount - 1, hud.GetSiblingIndex());
	}

	[Fact]
	public void WinScreenCheersAndAKeyGoesToTheMap()
	{
		Play.Launch();
		// A key still held from the level does not skip the screen.
		Input.SetKey(true);
		Play.Do("wait 0.1", "scene Win", "wait 0.5");
		Input.SetKey(false);
		Assert.Equal("Win", Play.Scene);
		Assert.Equal(AvatarCharacter.CharacterState.Won, Play.Avatar);
		// The confetti piece must have moved after 6 s; a fresh key press then leaves for the map
		// at once.
		Vector3 piece = Play.Find("Confetti1").transform.position;
		Play.Do("wait 6");
		Assert.NotEqual(piece, Play.Find("Confetti1").transform.position);
		Play.Do("key");
		Assert.Equal("Map", Play.Scene);
	}

	[Theory]
	[InlineData("LoseA")]
	[InlineData("LoseB")]
	public void LoseScreensShowTheDeadAvatarAndAKeyRetries(string screen)
	{
		Play.Launch();
		// Both lose screens show the selected avatar dead, and a key reloads Level1, the level
		// just left.
		Play.Do("click Lvl1", "wait 1.2", "scene " + screen);
		Assert.True(AvatarCharacter.instance.IsDead());
		Assert.Equal(MasterFlow.selectedAvatarCharacter.name, AvatarCharacter.instance.name);
		Play.Do("key", "wait 0.5");
		Assert.Equal("Level1", Play.Scene);
	}

	[Fact]
	public void EditorStepsLayTheMapOut()
	{
		Play.Launch();
		Map map = Play.Find("Map").GetComponent<Map>();
		// The 18 level points are laid 100 apart from y -250, so the last is at 1450, and each
		// lies within 70 of the centre line; the nine map sprites end with desertA.
		Assert.Equal(18, map.levelImages.Count);
		Assert.Equal(map.levelAnchor.levels.Select(l => l.pointA.GetComponent<Image>()), map.levelImages);
		for (int i = 0; i < 18; i++)
		{
			Vector2 p = map.levelAnchor.levels[i].pointA.anchoredPosition;
			Assert.Equal(-250 + i * 100, p.y);
			Assert.InRange(p.x, -70, 70);
		}
		Assert.Equal(9, Play.Find("MapSprites").transform.childCount);
		Assert.Equal("desertA", Play.Sprite("mapSprite_8"));
		// From a zero offset, GetPoints gives 21 points running from pointA to pointB, both
		// shifted by (168.67, -336.75); PrepareMap then labels the first level 1.
		var points = map.levelAnchor.levels[0].GetPoints(Vector2.zero);
		Assert.Equal(21, points.Count);
		Assert.Equal((Vector3)(map.levelAnchor.levels[0].pointA.anchoredPosition + new Vector2(168.67f, -336.75f)), points[0]);
		Assert.Equal((Vector3)(map.levelAnchor.levels[0].pointB.anchoredPosition + new Vector2(168.67f, -336.75f)), points[20]);
		map.PrepareMap();
		Assert.Equal("1", map.levelLabels[0].text);
	}
}
