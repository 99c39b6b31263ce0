/*
 * Sends app events and progress milestones to Facebook, AppsFlyer and Firebase together. Start
 * keeps the first instance as the static singleton and initialises Facebook and AppsFlyer. It then
 * schedules LateStart, which logs the launch events, checks the app-open milestone, the first-ever
 * play and the update flag, and starts a loop that adds play time every 30 seconds. Every named
 * event method goes through LogEvent, which adds the same device fields for each SDK and drops
 * calls made before the singleton exists. The open, level and minute checks share one pattern: a
 * threshold saved in PlayerData is compared with a running total, and each check logs at most one
 * event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;

public class AnalyticsManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance's Start; every static event method depends on it being
    /// non-null.
    /// </summary>
    public static AnalyticsManager instance;

    void Initialize_FireBase()
    {

    }

    void Initialize_AppsFlyer()
    {
        string AF_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";
        string APPS_FLYER_STORE_KEY = "YOUR_APP_ID";
        string CURRENCY_CODE = string.Empty;

        Debug.Log("APPSFLYER: Initializing App ID: " + APPS_FLYER_STORE_KEY);

        // These two lines are required for tracking in-app purchase events and for Uninstall tRacking
        AppsFlyer.setAppsFlyerKey(AF_DEV_KEY);
        AppsFlyer.setAppID(APPS_FLYER_STORE_KEY);
        AppsFlyer.init(AF_DEV_KEY, "AppsFlyerTrackerCallbacks");
    }

    void Initialize_Facebook()
    {
        // FB.Init is called only while the SDK is not initialised; otherwise only the activation
        // event is sent, the same one InitCallback sends after a successful init.
        if (!Facebook.Unity.FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            Facebook.Unity.FB.Init(InitCallback, OnHideUnity, null);
            Debug.Log("FACEBOOK: Initializing App ID: " + Facebook.Unity.FB.AppId);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            Facebook.Unity.FB.ActivateApp();
        }
    }

    /// <summary>
    /// Passed to FB.Init as its completion callback, so activation is logged only if init
    /// succeeded.
    /// </summary>
    private void InitCallback()
    {
        if (Facebook.Unity.FB.IsInitialized)
        {
            // Signal an app activation App Event
            Facebook.Unity.FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Passed to FB.Init as the hide-Unity callback. A timeScale of 0 also stalls WaitForSeconds,
    /// so the CheckCicles play-time loop stops counting while the game is hidden.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    private void Start()
    {
        // A second AnalyticsManager returns here without initialising any SDK, so only the first
        // one's LateStart and timer loop run.
        if (instance != null)
            return;
        instance = this;

        Initialize_Facebook();
        Initialize_AppsFlyer();
        // LateStart runs after ten times this frame's deltaTime, not in the same frame as the SDK
        // init calls; Invoke finds it by name, so renaming the method silently stops it.
        Invoke("LateStart", Time.deltaTime * 10);
    }

    private void LateStart()
    {
        Facebook.Unity.FB.LogAppEvent(Facebook.Unity.AppEventName.ActivatedApp);
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAppOpen);
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
        AppsFlyer.trackAppLaunch();
        AppsFlyer.trackRichEvent("fb_mobile_activate_app", new Dictionary<string, string>());

        CheckAppOpens();

        // The flag is saved before the event, so 'installs' is logged only on the first launch
        // that reaches this point.
        if (!PlayerData.GetHasPlayedEver())
        {
            PlayerData.SetHasPlayedEver(true);
            HasPlayed_Ever();
        }

        // The flag is cleared before logging, so 'game_update' is sent once each time the flag is
        // raised.
        if(PlayerData.appWasUpdated)
        {
            PlayerData.appWasUpdated = false;
            VersionUpdate_New();
        }

        // The coroutine never exits on its own; it ends only when this GameObject is deactivated
        // or destroyed.
        StartCoroutine(CheckCicles());
    }

    /// <summary>
    /// val is used only in the debug line. Each SDK gets the event name plus the same five fields:
    /// app version, device name, device type, unique device id and OS. They are built as an object
    /// dictionary for Facebook, a string dictionary for AppsFlyer and a Parameter list for
    /// Firebase.
    /// </summary>
    private static void LogEvent(string appEvent, float val)
    {
        if (instance == null)
            return;

        Debug.Log("event logged: " + appEvent + ": " + val);

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        Dictionary<string, string> afParameters = new Dictionary<string, string>();
        List<Parameter> param = new List<Parameter>();

        parameters.Add("appVersion", Application.version);
        afParameters.Add("appVersion", Application.version);
        param.Add(new Parameter("appVersion", Application.version));

        parameters.Add("deviceName", SystemInfo.deviceName);
        afParameters.Add("deviceName", SystemInfo.deviceName);
        param.Add(new Parameter("deviceName", SystemInfo.deviceName));

        parameters.Add("deviceType", SystemInfo.deviceType.ToString());
        afParameters.Add("deviceType", SystemInfo.deviceType.ToString());
        param.Add(new Parameter("deviceType", SystemInfo.deviceType.ToString()));

        parameters.Add("deviceID", SystemInfo.deviceUniqueIdentifier);
        afParameters.Add("deviceID", SystemInfo.deviceUniqueIdentifier);
        param.Add(new Parameter("deviceID", SystemInfo.deviceUniqueIdentifier));

        parameters.Add("OS", SystemInfo.operatingSystem);
        afParameters.Add("OS", SystemInfo.operatingSystem);
        param.Add(new Parameter("OS", SystemInfo.operatingSystem));

        //FB
        Facebook.Unity.FB.LogAppEvent(appEvent, null, parameters);
        //AF
        AppsFlyer.trackRichEvent(appEvent, afParameters);
        //FB Analytics
        FirebaseAnalytics.LogEvent(appEvent, param.ToArray());
    }

    /// <summary>
    /// When the open count reaches the saved milestone, the loop finds the range from previous+1 up
    /// to next+1 that holds it. HasOpenedApp_Sum then gets previous+1, and the next milestone is
    /// saved. Example: with 10 saved and 11 opens, the range 11..15 matches, 'back_10' is logged
    /// and 15 is saved, so 'back_15' needs at least 16 opens. On the first open the sum is 1, which
    /// matches no range, so nothing is logged and 1 stays saved.
    /// </summary>
    void CheckAppOpens()
    {
        List<int> mileStones = new List<int>();
        mileStones.Add(1);
        mileStones.Add(2);
        mileStones.Add(3);
        mileStones.Add(4);
        mileStones.Add(5);
        mileStones.Add(6);
        mileStones.Add(7);
        mileStones.Add(8);
        mileStones.Add(9);
        mileStones.Add(10);
        mileStones.Add(15);
        mileStones.Add(20);
        mileStones.Add(25);
        mileStones.Add(30);
        mileStones.Add(40);
        mileStones.Add(50);
        mileStones.Add(60);
        mileStones.Add(70);
        mileStones.Add(80);
        mileStones.Add(90);
        mileStones.Add(100);

        int mileStone;
        if (PlayerData.HasKey("appOpenedSumMileStone"))
            mileStone = PlayerData.GetInt("appOpenedSumMileStone");
        else
            mileStone = mileStones[0];

        int appOpenSum = PlayerData.GetOpenedAppSum();
        if (appOpenSum >= mileStone)
        {
            for (int i = 1; i < mileStones.Count; i++)
            {
                if (appOpenSum >= mileStones[i - 1] + 1 && appOpenSum < mileStones[i] + 1)
                {
                    appOpenSum = mileStones[i - 1] + 1;
                    HasOpenedApp_Sum(appOpenSum);
                    mileStone = mileStones[i];
                    break;
                }
            }
        }

        PlayerData.SetInt("appOpenedSumMileStone", mileStone);
    }

    /// <summary>
    /// Milestones are every level up to 100, then steps of 5 up to 200, steps of 10 up to 400 and
    /// steps of 100 up to 1000. It is static, so it works only once the singleton exists, because
    /// LogEvent drops events otherwise.
    /// </summary>
    public static void CheckLevels()
    {
        Debug.Log(Time.time + ": AnalyticsManager.cs maxLevel checked");

        List<int> mileStones = new List<int>();
        for (int i = 1; i < 101; i++)
        {
            mileStones.Add(i);
        }
        for (int i = 1; i < 21; i++)
        {
            mileStones.Add(100 + i * 5);
        }
        for (int i = 1; i < 21; i++)
        {
            mileStones.Add(200 + i * 10);
        }
        for (int i = 1; i < 7; i++)
        {
            mileStones.Add(400 + i * 100);
        }

        int mileStone;
        if (PlayerData.HasKey("maxLevelMileStone"))
            mileStone = PlayerData.GetInt("maxLevelMileStone");
        else
            mileStone = mileStones[0];

        int maxLevel = PlayerData.GetMaxLevel();
        // Onboarding counts as done once the max level reaches 6; the saved flag keeps the event
        // to a single send.
        if (maxLevel >= 6 && !PlayerData.GetCompletedOnBoardingEver())
        {
            PlayerData.SetCompletedOnBoardingEver(true);
            CompletedOnBoarding_Ever();
        }
        Debug.Log("maxLevel: " + maxLevel + ", milestone:" + mileStone);

        // Finds the range that holds maxLevel, from the previous milestone up to (not including)
        // the next. It logs the previous milestone and saves the next. Example: with 105 saved and
        // maxLevel 107, 'level_completed_105' is logged and 110 is saved. A maxLevel of 0 against
        // the default of 1 logs nothing.
        if (maxLevel >= mileStone)
        {
            for (int i = 1; i < mileStones.Count; i++)
            {
                if (maxLevel >= mileStones[i - 1] && maxLevel < mileStones[i])
                {
                    maxLevel = mileStones[i - 1];
                    HasCompletedLevel_Ever(maxLevel);
                    mileStone = mileStones[i];
                    break;
                }
            }
        }

        PlayerData.SetInt("maxLevelMileStone", mileStone);
    }

    /// <summary>
    /// Each pass adds a flat 30 seconds to the saved total rather than measured time, then checks
    /// the minute milestones.
    /// </summary>
    IEnumerator CheckCicles()
    {
        float deltaSeconds = 30;
        while (true)
        {
            yield return new WaitForSeconds(deltaSeconds);
            Debug.Log(Time.time + ": new AnalyticsManager.cs timer cycle");
            PlayerData.SetTotalSecondsPlayed(PlayerData.GetTotalSecondsPlayed() + deltaSeconds);
            CheckTimers();
        }
    }

    void CheckTimers()
    {
        List<int> mileStones = new List<int>();
        mileStones.Add(2);
        mileStones.Add(5);
        mileStones.Add(10);
        mileStones.Add(15);
        mileStones.Add(20);
        mileStones.Add(25);
        mileStones.Add(30);
        mileStones.Add(40);
        mileStones.Add(50);
        mileStones.Add(60);
        mileStones.Add(70);
        mileStones.Add(100);
        mileStones.Add(150);
        mileStones.Add(200);
        mileStones.Add(300);
        mileStones.Add(400);
        mileStones.Add(500);
        mileStones.Add(1000);
        mileStones.Add(2000);
        mileStones.Add(5000);

        int mileStone;
        if (PlayerData.HasKey("timePlayedMileStone"))
            mileStone = PlayerData.GetInt("timePlayedMileStone");
        else
            mileStone = mileStones[0];

        float totalSeconds = PlayerData.GetTotalSecondsPlayed();
        // Whole minutes, rounded down. Example: 150 seconds gives 2, which meets the default
        // milestone of 2, so 'spent_minutes_2' is logged and 5 is saved; the next event then needs
        // 300 seconds.
        int totalMinutes = Mathf.FloorToInt(totalSeconds / 60);
        Debug.Log("total time: " + totalMinutes + ", milestone:" + mileStone);

        if (totalMinutes >= mileStone)
        {
            for (int i = 1; i < mileStones.Count; i++)
            {
                if (totalMinutes >= mileStones[i - 1] && totalMinutes < mileStones[i])
                {
                    totalMinutes = mileStones[i - 1];
                    mileStone = mileStones[i];
                    HasPlayedMoreThanXMinutes_New(totalMinutes);
                    break;
                }
            }
        }

        PlayerData.SetInt("timePlayedMileStone", mileStone);
    }

    /// <summary>
    /// Level milestones are checked again on quit, so progress made since the last check still gets
    /// its event.
    /// </summary>
    private void OnApplicationQuit()
    {
        CheckLevels();
    }

    public static void VersionUpdate_New()
    {
        string appEvent = "game_update";
        AnalyticsManager.LogEvent(appEvent, 0);
    }

    public static void HasPlayedMoreThanXMinutes_New(int minutes)
    {
        string appEvent = "spent_minutes_" + minutes;
        AnalyticsManager.LogEvent(appEvent, minutes);
    }

    public static void CompletedOnBoarding_Ever()
    {
        string appEvent = "onboarding_completed";
        AnalyticsManager.LogEvent(appEvent, 0);
    }

    public static void HasPlayed_Ever()
    {
        string appEvent = "installs";
        AnalyticsManager.LogEvent(appEvent, 0);
    }

    /// <summary>
    /// Besides the custom event, the level goes to Facebook's AchievedLevel event as its value.
    /// Firebase's level-end event also gets it, under a parameter named like the event.
    /// </summary>
    public static void HasCompletedLevel_Ever(int level)
    {
        string appEvent = "level_completed_" + level;
        AnalyticsManager.LogEvent(appEvent, level);

        //FB
        Facebook.Unity.FB.LogAppEvent(Facebook.Unity.AppEventName.AchievedLevel, level);
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelEnd, FirebaseAnalytics.EventLevelEnd, level);
    }

    public static void HasWatchedRewardedAds_Ever()
    {
        string appEvent = "rewardedads_view";
        AnalyticsManager.LogEvent(appEvent, 0);
    }

    public static void HasPurchased_Ever()
    {
        string appEvent = "inapp_orders";
        AnalyticsManager.LogEvent(appEvent, 0);
    }

    public static void HasWatchedCrossPromotion_Ever()
    {
        string appEvent = "crosspromotion_view";
        AnalyticsManager.LogEvent(appEvent, 0);
    }

    public static void HasClickedCrossPromotion_Ever()
    {
        string appEvent = "crosspromotion_click";
        AnalyticsManager.LogEvent(appEvent, 0);
    }

    public static void HasSharedSocialMedia_Ever()
    {
        string appEvent = "share_socialnetwork";
        AnalyticsManager.LogEvent(appEvent, 0);
    }

    public static void HasWatchedRewardedAds_Sum(int sum)
    {
        string appEvent = "view_rewarded_" + sum;
        AnalyticsManager.LogEvent(appEvent, sum);
    }

    public static void HasWatchedInterstitial_Sum(int sum)
    {
        string appEvent = "view_interstetial_" + sum;
        AnalyticsManager.LogEvent(appEvent, sum);
    }

    public static void HasClickedInterstitial_Sum(int sum)
    {
        string appEvent = "clicked_interstetial_" + sum;
        AnalyticsManager.LogEvent(appEvent, sum);
    }

    /// <summary>
    /// The count is lowered by one before logging, so CheckAppOpens' value of previous milestone +
    /// 1 produces 'back_' plus the milestone itself. A count of 1 or less logs nothing.
    /// </summary>
    public static void HasOpenedApp_Sum(int sum)
    {
        sum--;
        if (sum <= 0)
            return;

        string appEvent = "back_" + sum;
        AnalyticsManager.LogEvent(appEvent, sum);
    }

    public static void HasSpentMoney_Sum(int sum)
    {
        string appEvent = "spent_" + sum;
        AnalyticsManager.LogEvent(appEvent, sum);
    }
}
