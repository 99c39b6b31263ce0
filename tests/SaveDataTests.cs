/*
 * Checks what first and later launches leave in PlayerData and in the console log. Each
 * Play.Launch points Console output at a new StringWriter, so Play.Log holds only the latest
 * launch's lines. That is why a DoesNotContain after a relaunch shows an event was not logged
 * again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>PlayerData.LoadData across launches, and the analytics events that rest on it.</summary>
public class SaveDataTests
{
	[Fact]
	public void FirstLaunchWritesTheDefaults()
	{
		Play.Launch();
		Assert.Equal(100, PlayerData.GetPlayerCoins());
		Assert.Equal(3, PlayerData.GetPlayerRevives());
		Assert.Equal(new[] { "amazon", "viking" }, PlayerData.GetAllCharacters());
		Assert.Equal("amazon", PlayerData.GetSelectedCharacter());
		Assert.Equal(1, PlayerData.GetOpenedAppSum());
		Assert.Equal("100", Play.Text("Coins"));
		Assert.Equal("3", Play.Text("Revives"));
	}

	[Fact]
	public void LaterLaunchesCountAndKeepProgressButInstallOnlyOnce()
	{
		Play.Launch();
		Assert.Contains("event logged: installs", Play.Log.ToString());
		PlayerData.SetPlayerCoins(500);
		PlayerData.AllCharactersAddName("ninja");
		// The relaunch keeps the coins and characters and counts a second opening; installs is
		// logged only on the first launch, and back_1 on the return.
		Play.Launch(newSave: false);
		Assert.Equal(2, PlayerData.GetOpenedAppSum());
		Assert.Equal(500, PlayerData.GetPlayerCoins());
		Assert.Contains("ninja", PlayerData.GetAllCharacters());
		Assert.DoesNotContain("installs", Play.Log.ToString());
		Assert.Contains("event logged: back_1", Play.Log.ToString());
	}

	[Fact]
	public void AMissingSaveVersionKeyWipesTheSave()
	{
		Play.Launch();
		PlayerData.SetPlayerCoins(500);
		// Dropping the alpha_v4.0c key makes the next launch start from defaults, with coins back
		// at 100 and openings counted from 1.
		PlayerData.Clear("alpha_v4.0c");
		Play.Launch(newSave: false);
		Assert.Equal(100, PlayerData.GetPlayerCoins());
		Assert.Equal(1, PlayerData.GetOpenedAppSum());
	}

	[Fact]
	public void ANewVersionIsReportedOnce()
	{
		Play.Launch(version: "1.0");
		// The changed version is logged as game_update and stored; launching again on 1.1 logs no
		// update.
		Play.Launch(version: "1.1", newSave: false);
		Assert.Contains("event logged: game_update", Play.Log.ToString());
		Assert.Equal("1.1", PlayerPrefs.GetString("appVersion"));
		Play.Launch(version: "1.1", newSave: false);
		Assert.DoesNotContain("game_update", Play.Log.ToString());
	}

	[Fact]
	public void LaunchEventsGoThroughTheThreeSdks()
	{
		Play.Launch();
		string log = Play.Log.ToString();
		Assert.Contains("Facebook: fb_mobile_activate_app", log);
		Assert.Contains("Firebase: app_open", log);
		Assert.Contains("Firebase: login", log);
		Assert.Contains("AppsFlyer: app launch", log);
		Assert.Contains("Facebook: installs {appVersion=1.0", log);
		Assert.True(Facebook.Unity.FB.IsInitialized);
	}

	[Fact]
	public void PlayTimeIsCountedEveryThirtySeconds()
	{
		Play.Launch();
		// Play time is added in 30 s steps, so 121 s counts as 120, four steps, and the
		// spent_minutes_2 event is logged.
		Play.Do("wait 121");
		Assert.Equal(120, PlayerData.GetTotalSecondsPlayed());
		Assert.Contains("event logged: spent_minutes_2", Play.Log.ToString());
	}

	[Fact]
	public void ReachingLevelSixCompletesOnboardingAndLevelsAreCheckedAtQuit()
	{
		Play.Launch();
		PlayerData.SetMaxLevel(5);
		Play.Launch(newSave: false);
		Play.Do("click Lvl5", "wait 1.2");
		Assert.Equal("Level6", Play.Scene);
		Play.Do(Play.Right, "wait 4", "click Next", "wait 1");
		Assert.Equal("Level7", Play.Scene);
		string log = Play.Log.ToString();
		Assert.Contains("event logged: onboarding_completed", log);
		Assert.Contains("event logged: level_completed_6", log);
		// Counting the check lines before quitting shows that quitting adds exactly one.
		int checks = log.Split('\n').Count(l => l.Contains("maxLevel checked"));
		Play.Do("quit");
		Assert.Equal(checks + 1, Play.Log.ToString().Split('\n').Count(l => l.Contains("maxLevel checked")));
	}
}
