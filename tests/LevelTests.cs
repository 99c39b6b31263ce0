/*
 * Plays the level scenes and checks the results on scene objects, game statics and saved progress.
 * AtLevel seeds the furthest level and enters a level from the map. Strokes go in point by point
 * through Stroke, or as draw commands, where Play.Left and Play.Right loop the areas left and
 * right of centre. The waits set how far each animation has run, so the asserted thresholds depend
 * on them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The level scenes: drawing, catching, winning, losing, the pop-ups and progress.</summary>
public class LevelTests
{
	/// <summary>
	/// The first Launch makes a new save and SetMaxLevel writes into it; the second Launch then
	/// boots on that same file, so the map is built from the seeded progress. The 1.2 s wait lets
	/// the tapped level load, and each test asserts the scene it lands in.
	/// </summary>
	static void AtLevel(int furthest, string tap)
	{
		Play.Launch();
		PlayerData.SetMaxLevel(furthest);
		Play.Launch(newSave: false);
		Play.Do("click " + tap, "wait 1.2");
	}

	/// <summary>
	/// Play.Find gives null when no line is left, so reading this then throws; where a stroke may
	/// be discarded, tests check Find itself.
	/// </summary>
	static LineRenderer Line { get { return Play.Find("line").GetComponent<LineRenderer>(); } }

	/// <summary>
	/// Each world point goes to the screen through the main camera and is held down for one frame.
	/// The button stays down afterwards, so later calls extend the same stroke until SetMouse is
	/// called with false.
	/// </summary>
	static void Stroke(params Vector2[] points)
	{
		foreach (Vector2 p in points)
		{
			Input.SetMouse(Camera.main.WorldToScreenPoint(p), true);
			Host.Frames(1);
		}
	}

	[Fact]
	public void NestedListGroupsLevelsUnderTheirCheckpoints()
	{
		// The null entry, the empty-named level and early, which comes before any checkpoint, are
		// left out, so C1 holds build indexes 3 and 5 and the trailing C2 holds none.
		LevelManifest manifest = ScriptableObject.CreateInstance<LevelManifest>();
		manifest.allLevels = new List<Level>
		{
			new Level { sceneName = "early", buildIndex = 1 }, null,
			new Level { sceneName = "C1", isCheckpoint = true, buildIndex = 2 }, new Level { sceneName = "a", buildIndex = 3 },
			new Level { sceneName = "", buildIndex = 4 }, new Level { sceneName = "b", buildIndex = 5 },
			new Level { sceneName = "C2", isCheckpoint = true, buildIndex = 6 }
		};
		List<CheckpointLevel> nested = manifest.GetNestedList();
		Assert.Equal(new[] { "C1", "C2" }, nested.Select(c => c.sceneName));
		Assert.Equal(new[] { 3, 5 }, nested[0].midLevels.Select(l => l.buildIndex));
		Assert.Empty(nested[1].midLevels);
	}

	[Fact]
	public void ZonesAreABoxOrAPolygon()
	{
		AtLevel(2, "Lvl3");
		Assert.Equal("Level3", Play.Scene);
		InputZone polygon = InputManager.instance.zone;
		Assert.True(polygon.Contains(new Vector2(0, 4.2f)));
		Assert.False(polygon.Contains(new Vector2(2.4f, 3.5f)));
		Assert.False(polygon.Contains(new Vector2(0, -1.5f)));
		Play.Do("scene Level1");
		InputZone box = InputManager.instance.zone;
		// The box spans x from -2.5 to 2.5 and y from -1 to 4, so (2.6, 0) lies just right of it
		// and (0, 4.2) just above it, a point the Level3 polygon does hold.
		Assert.Equal(new Rect(-2.5f, -1, 5, 5), box.vertices3);
		Assert.True(box.Contains(new Vector2(2.4f, 3.9f)));
		Assert.False(box.Contains(new Vector2(0, 4.2f)));
		Assert.False(box.Contains(new Vector2(2.6f, 0)));
	}

	[Fact]
	public void StrokesAreColouredSoundedClosedAndPulledIntoTheBox()
	{
		AtLevel(0, "Lvl1");
		Stroke(new Vector2(-2.4f, 1.5f), new Vector2(-1, 1.5f));
		Assert.Equal(InputManager.instance.drawLineColor, Line.material.color);
		Assert.True(MasterFlow.drawingSFX.volume > 0.5f);
		// The point at y 4.6 is outside the box, so the line switches to the zone's lineColor.
		Stroke(new Vector2(-1, 4.6f));
		Assert.Equal(InputManager.instance.zone.lineColor, Line.material.color);
		Stroke(new Vector2(-2.4f, 3.5f));
		// On release the four points plus a copy of the first make five positions, and the third,
		// drawn at (-1, 4.6), lies on the box top at (-1, 4).
		Input.SetMouse(Input.mousePosition, false);
		Host.Frames(1);
		Assert.Equal(5, Line.positionCount);
		Assert.Equal(new Vector3(-1, 4, 0), Line.GetPosition(2));
		Assert.Equal(Line.GetPosition(0), Line.GetPosition(4));
		Assert.Equal(InputManager.instance.drawLineColor, Line.material.color);
		Play.Do("wait 0.5");
		Assert.True(MasterFlow.drawingSFX.volume < 0.01f);
	}

	[Fact]
	public void PolygonStrokesSnapToTheNearestCorner()
	{
		AtLevel(2, "Lvl3");
		Play.Do("draw -2.4,1.5 -1,1.5 0.3,4.9 -2.4,3.5");
		Assert.Equal(new Vector3(0, 4.5f, 0), Line.GetPosition(2));
		Assert.Equal(new Vector3(-1, 1.5f, 0), Line.GetPosition(1));
	}

	[Fact]
	public void AnEmptyLoopIsDiscardedAndACatchFreezesTheLevel()
	{
		AtLevel(0, "Lvl1");
		// A loop of ±0.5 about the origin leaves no line and no freeze. The Left catch then
		// freezes the level, and the Right stroke drawn while frozen still leaves two balls.
		Play.Do("draw -0.5,-0.5 0.5,-0.5 0.5,0.5 -0.5,0.5");
		Assert.Null(Play.Find("line"));
		Assert.False(InputManager.instance.freeze);
		Play.Do(Play.Left);
		Assert.Equal(new[] { "ball0", "ball1" }, Host.Active().Where(g => g.GetComponent<Ball>() != null).Select(g => g.name));
		Assert.True(InputManager.instance.freeze);
		Assert.Equal(AvatarCharacter.CharacterState.Afraid, Play.Avatar);
		Play.Do("wait 0.5");
		Assert.True(Line.material.color.a < 0.6f);
		Play.Do(Play.Right);
		Assert.Equal(2, Ball.allBalls.Count);
	}

	[Fact]
	public void TheDrainFillsUpBallByBall()
	{
		AtLevel(0, "Lvl1");
		Assert.Equal(0, Ball.GetReachedEndRatio());
		// The ratio is 0.5 at 1.65 s, with drain nodes 0 and 1 taken, and reaches 1 just 0.2 s
		// later.
		Play.Do(Play.Left, "wait 1.65");
		Assert.Equal(0.5f, Ball.GetReachedEndRatio());
		Assert.Equal(new[] { 0, 1 }, Ball.occupiedNodes);
		Assert.True(MasterFlow.waterLoopSFX.volume > 0.1f);
		Play.Do("wait 0.2");
		Assert.Equal(1, Ball.GetReachedEndRatio());
	}

	[Fact]
	public void AWinBurstsTheBoxesAndLoadsTheNextLevel()
	{
		AtLevel(1, "Lvl1");
		Assert.Equal("Level2", Play.Scene);
		Play.Do(Play.Right, "wait 1.5");
		Assert.True(Play.Find("Box1").GetComponent<Floater>().isOkay);
		Play.Do("wait 0.4");
		Assert.Null(Play.Find("Box1"));
		Assert.Equal(AvatarCharacter.CharacterState.Won, Play.Avatar);
		Assert.Contains("checkpoint2", Host.Describe(Play.Find("MasterFlow")));
		AtLevel(0, "Lvl1");
		Play.Do(Play.Left, "wait 4");
		Assert.Equal("Level2", Play.Scene);
	}

	[Fact]
	public void ADryBoxIsNoWin()
	{
		AtLevel(2, "Lvl3");
		Play.Do("draw -2.4,1.5 -1.7,1.5 -1.7,2.5 -2.4,2.5", "wait 2");
		Assert.True(Play.Find("Box1").GetComponent<Floater>().isOkay);
		Assert.False(Play.Find("Box2").GetComponent<Floater>().isOkay);
		Assert.NotEqual(AvatarCharacter.CharacterState.Won, Play.Avatar);
		Play.Do("wait 2");
		Assert.Equal("Level3", Play.Scene);
	}

	[Fact]
	public void TheEndOfAGroupPaysAtTheCheckpoint()
	{
		AtLevel(1, "Lvl1");
		Play.Do(Play.Right, "wait 4");
		// The new save's 100 coins plus the 25 shown make 125 once Next is tapped.
		Assert.Equal("+25", Play.Text("GainedAmount"));
		Play.Do("click Next", "wait 1");
		Assert.Equal(125, PlayerData.GetPlayerCoins());
		Assert.Equal("Level3", Play.Scene);
	}

	[Fact]
	public void TheFirstFinishBeforeAnEvenGroupEarnsAMedalPiece()
	{
		AtLevel(3, "Lvl3");
		Assert.Equal("Level4", Play.Scene);
		Play.Do(Play.Right, "wait 4");
		Assert.Equal(1, PlayerData.GetMedalPieces());
		Assert.NotNull(Play.Find("MedalPanel"));
		Assert.Null(Play.Find("CheckpointPopUp"));
		Play.Do("click CloseMedal", "wait 0.1");
		Assert.Null(Play.Find("MedalPanel"));
		Assert.NotNull(Play.Find("CheckpointPopUp"));
		// Replaying Level3 and Level4 shows the checkpoint pop-up at once and earns no second
		// piece.
		Play.Do("click Next", "wait 1", "click MapButton", "wait 1.2", "click Lvl3", "wait 1.2", Play.Left, "wait 4", Play.Right, "wait 4");
		Assert.Equal("Level4", Play.Scene);
		Assert.Equal(1, PlayerData.GetMedalPieces());
		Assert.NotNull(Play.Find("CheckpointPopUp"));
	}

	[Fact]
	public void NothingLoadsAfterTheLastLevel()
	{
		AtLevel(17, "Lvl17");
		Assert.Equal("Level18", Play.Scene);
		// A win on the last level changes no scene and opens no PopUps; the map then puts the flag
		// 20 left of and 40 above Lvl17.
		Play.Do(Play.Right, "wait 5");
		Assert.Equal("Level18", Play.Scene);
		Assert.Null(Play.Find("PopUps"));
		Play.Do("click MapButton", "wait 1.2");
		Assert.Equal("playedBig", Play.Sprite("Lvl17"));
		Assert.Equal(((RectTransform)Play.Find("Lvl17").transform).anchoredPosition + new Vector2(-20, 40), ((RectTransform)Play.Find("Flag").transform).anchoredPosition);
	}

	[Fact]
	public void DrowningOnAGroupsFirstLevelRetriesIt()
	{
		AtLevel(0, "Lvl1");
		Play.Do(Play.Right, "wait 1");
		Assert.Equal(AvatarCharacter.CharacterState.Drawning, Play.Avatar);
		Assert.Contains("success3", Host.Describe(Play.Find("MasterFlow")));
		Play.Do("wait 2.5");
		Assert.Equal("Level1", Play.Scene);
		Assert.Equal(AvatarCharacter.CharacterState.Idle, Play.Avatar);
	}

	[Fact]
	public void DrowningLaterOffersARevive()
	{
		AtLevel(1, "Lvl1");
		Play.Do(Play.Left, "wait 3");
		Assert.NotNull(Play.Find("LosePopUp"));
		Assert.Equal("-50", PopUpManager.instance.payAmountText.text);
		Assert.Null(Play.Find("PayCoins"));
		Play.Do("click PayRevive", "wait 1");
		Assert.Equal(2, PlayerData.GetPlayerRevives());
		Assert.Equal("Level2", Play.Scene);
		Assert.Null(Play.Find("LosePopUp"));
	}

	[Fact]
	public void WithoutRevivesCoinsPayAndShortOnesAreRefused()
	{
		AtLevel(1, "Lvl1");
		PlayerData.SetPlayerRevives(0);
		// Without revives the fee comes off the 100 coins, leaving 50. At 10 coins the button and
		// text take the wrong colours, and a click neither charges nor closes the pop-up.
		Play.Do(Play.Left, "wait 3", "click PayCoins", "wait 1");
		Assert.Equal(50, PlayerData.GetPlayerCoins());
		Assert.Equal("Level2", Play.Scene);
		PlayerData.SetPlayerCoins(10);
		Play.Do(Play.Left, "wait 3");
		PopUpManager pop = PopUpManager.instance;
		Assert.Equal(pop.wrongButtonColor, pop.payCoins.color);
		Assert.Equal(pop.wrongTextColor, pop.payAmountText.color);
		Play.Do("click PayCoins", "wait 1");
		Assert.Equal(10, PlayerData.GetPlayerCoins());
		Assert.NotNull(Play.Find("LosePopUp"));
		Play.Do("click QuitLose", "wait 1");
		Assert.Equal("Level1", Play.Scene);
	}

	[Fact]
	public void ProgressIsSavedAndShown()
	{
		AtLevel(0, "Lvl1");
		Assert.Equal("TIP:\nDraw a loop around the water on the side away from you.", Play.Text("Tip"));
		Assert.NotNull(Play.Find("HintHand"));
		Assert.Equal("1-1", Play.Text("ProgressText"));
		Assert.Equal(new[] { "dotCompleted", "dotUncompleted" }, new[] { Play.Sprite("Dot1"), Play.Sprite("Dot2") });
		Play.Do(Play.Left, "wait 4");
		// The win advances the progress to 1-2 and removes the tip, and the relaunch reads max
		// level 1 back from the save.
		Assert.Equal("1-2", Play.Text("ProgressText"));
		Assert.Equal("dotCompleted", Play.Sprite("Dot2"));
		Assert.Null(Play.Find("Tip"));
		Play.Launch(newSave: false);
		Assert.Equal(1, PlayerData.GetMaxLevel());
		Assert.Equal("playedSmall", Play.Sprite("Lvl2"));
	}
}
