/*
 * Central MonoBehaviour that holds inspector settings and drives AdMob banners and interstitials,
 * Google Play Games sign-in and reporting, store and web links, per-platform custom variables, and
 * screenshot sharing through Android Java calls. Awake names the object, publishes it through the
 * static inst field and caches the runtime platform. When InitOnAwake is set, Awake also starts ad
 * and game-service setup. Ads flow from CreateAdMobBanner into a one-time CreateAdMob, after which
 * plugin events show the banner on load and re-request interstitials. Delayed work runs through
 * the TimedMethod coroutines, so StopAllCoroutines or disabling the object cancels it.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class PolyPlatform : MonoBehaviour
{
    public string AppVersion = "1.0";
    // Common Info
    [Header("App Name")]
    public string AppName_IOS;
    public string AppName_ANDROID;
    // ADMOB
    public bool Enable_AdMob_Banner_iOS;
    public bool Enable_AdMob_Banner_Android;
    public bool Enable_AdMob_Inters_iOS;
    public bool Enable_AdMob_Inters_Android;
    public string ADMOB_IOS_ID;
    public string ADMOB_ANDROID_ID;
    public string ADMOB_IOS_INTER_ID;
    public string ADMOB_Android_INTER_ID;
    public List<string> AndroidTestDeviceIDsforAdMob = new List<string>();

    // ITUNES GAME CENTER
    [Header("GAME SERVICES SETTINGS")]
    public string IOS_LEADERBOARD_1_ID;
    public string IOS_LEADERBOARD_2_ID;

    // GOOGLE PLAY GAME SERVICES
    public string ANDROID_LEADERBOARD_1_ID;
    public string ANDROID_LEADERBOARD_2_ID;
    public string ANDROID_GAMESERVICES_APPID;

    // Share URLs
    [Header("Share URLs")]
    public string IOS_Share_URL;
    public string ANDROID_Share_URL;

    // RATING URLs
    [Header("RATING URLs")]
    public string IOS_APPSTORE_URL = "https://itunes.apple.com/app/id";
    public string ANDROID_STORE_URL = "market://details?id=";

    // PROMOTE APP URLs
    [Header("PROMOTE APP URLs")]
    public string IOS_PROMOTE_URL;
    public string ANDROID_PROMOTE_URL;

    // BELNOTOR DEV APPS
    [Header("BELNOTOR APPs URLs")]
    public string IOS_DEVPAGE_URL = "https://apps.belnotor.example/ios";
    public string ANDROID_DEVPAGE_URL = "https://apps.belnotor.example/android";

    // BELNOTOR COMPANY & SOCIAL
    [Header("BELNOTOR Social URLs")]
    public string BelnotorWeb = "http://www.belnotor.example";
    public string BelnotorFacebook = "https://facebook.belnotor.example";
    public string BelnotorTwitter = "https://twitter.belnotor.example";

    [Header("Facebook Share")]
    public string FBShare_SmartURL;
    public string FBShare_LinkName;
    public string FBShare_LinkCaption = "GET IT FREE NOW";
    public string FBShare_LinkDescription;
    public string FBShare_LinkImageURL;

    [Header("SETTINGS")]
    public bool InitOnAwake = true;

    [Header("Android Only")]
    public bool DoubleTapEscapeToQuit = true;

    /// <summary>
    /// Set by CreateAdMob and not cleared in this class, so the banner is created once per instance
    /// and later topSide arguments have no effect.
    /// </summary>
    bool isAdMobCreated;
    /// <summary>
    /// Escape presses counted by Update; a timer puts it back to 0 0.8 s after a first press.
    /// </summary>
    int cnt;
    RuntimePlatform currentPlatform;

    public List<PGVariableItem> CustomVars = new List<PGVariableItem>();

    public long Score;

    /// <summary>
    /// Start position into V4VC_Networks for isV4VCAvailable, taken modulo the list count.
    /// </summary>
    int V4VC_ADRotation;
    List<PGAdNetworks> V4VC_Networks = new List<PGAdNetworks>();

    public event Action<bool, int> OnV4VC_Completed;
    /// <summary>
    /// Constant true, so the Report methods never skip a call because of sign-in state.
    /// </summary>
    public bool isConnectedToGameServices
    {
        get { return true; }
    }

    void Update()
    {
        // Two Escape presses within 0.8 s quit: the first sets cnt to 1 and schedules the reset,
        // and a second before the reset makes cnt 2. A press after the reset starts again at 1.
        if (DoubleTapEscapeToQuit && Input.GetKeyDown(KeyCode.Escape))
        {
            cnt++;
            if (cnt >= 2)
            {
                // Pending timers are stopped before PlayerPrefs is written and the app quits.
                StopAllCoroutines();
                PlayerPrefs.Save();
                Application.Quit();
            }
            else
            {
                TimedMethod(0.8f, () => { cnt = 0; });
            }
        }
    }

    void Awake()
    {
        // After Awake the GameObject is always named PolyPlatform, whatever its scene name was.
        if (!name.Equals("PolyPlatform"))
        {
            name = "PolyPlatform";
        }

        // Each Awake overwrites inst, so with several instances other scripts reach the last one
        // to wake.
        inst = this;

        currentPlatform = Application.platform;
        // The three IDs are appended after any entries set in the inspector.
        AndroidTestDeviceIDsforAdMob.Add("TEST_DEVICE_ID_1");
        AndroidTestDeviceIDsforAdMob.Add("TEST_DEVICE_ID_2");
        AndroidTestDeviceIDsforAdMob.Add("TEST_DEVICE_ID_3");

        if (InitOnAwake)
        {
            InitAdNetworks();
            InitGameServices();
        }
    }

    #region META_MONETIZATION
    public void InitAdNetworks()
    {
    }
    #endregion

    #region ADS

    /// <summary>
    /// Only Enable_AdMob_Banner_Android is checked, on every platform. The method adds the plugin
    /// component when no instance exists, creates the banner once, wires the events, then requests
    /// a banner ad and an interstitial.
    /// </summary>
    public void CreateAdMobBanner(bool topSide = true)
    {
        if (Enable_AdMob_Banner_Android)
        {
            Debug.Log("AdMob Banner create");
            if (AdMobPlugin.inst == null)
            {
                this.gameObject.AddComponent<AdMobPlugin>();
            }

            CreateAdMob(topSide);

            // Each handler is removed before it is added, so a second call does not make an
            // event fire its handler twice.
            AdMobPlugin.AdLoaded -= AdMobPlugin_AdLoaded;
            AdMobPlugin.InterstitialLoaded -= AndroidAdMobPlugin_InterstitialLoaded;
            AdMobPlugin.InterstitialClosed -= AdMobPlugin_InterstitialClosed;
            AdMobPlugin.InterstitialFailedToLoad -= AdMobPlugin_InterstitialFailedToLoad;
            AdMobPlugin.AdLoaded += AdMobPlugin_AdLoaded;
            AdMobPlugin.InterstitialLoaded += AndroidAdMobPlugin_InterstitialLoaded;
            AdMobPlugin.InterstitialClosed += AdMobPlugin_InterstitialClosed;
            AdMobPlugin.InterstitialFailedToLoad += AdMobPlugin_InterstitialFailedToLoad;
            AdMobPlugin.inst.RequestAd();
            AdMobPlugin.inst.RequestInterstitial();
        }

    }
    void AdMobPlugin_AdLoaded()
    {
        AdMobPlugin.inst.ShowBanner();

    }
    public void RemoveAdMobBanner()
    {
        // Hides without resetting isAdMobCreated, so a later CreateAdMobBanner reuses the banner
        // and only requests a new ad.
        if (Enable_AdMob_Banner_Android)
        {
            AdMobPlugin.inst.HideBanner();
        }
    }

    /// <summary>
    /// All three reward handlers report a fixed amount of 3; AdColony's own amount argument is not
    /// passed on.
    /// </summary>
    void UnityAds_OnV4VC_EndedEvent()
    {
        FireV4VC_Completed(true, 3);
    }

    void Vungle_OnV4VC_EndedEvent()
    {
        FireV4VC_Completed(true, 3);
    }

    void AdColony_V4VC_Completed(bool success, string name, int amount)
    {
        FireV4VC_Completed(success, 3);
    }

    public void FireV4VC_Completed(bool success, int amount)
    {
        if (OnV4VC_Completed != null)
        {
            OnV4VC_Completed(success, amount);
        }
    }

    /// <summary>
    /// Checks up to three networks starting at V4VC_ADRotation. An unavailable one advances the
    /// rotation, while an available one leaves it in place. With two networks and rotation 5: index
    /// 1 fails, rotation 6 gives index 0, rotation 7 gives index 1 again, then false.
    /// </summary>
    public bool isV4VCAvailable()
    {
        int index = 0;
        // This local cnt hides the field, so the Escape counter is untouched.
        int cnt = 0;

        // Returning here also keeps the modulo below from dividing by zero.
        if (V4VC_Networks.Count == 0)
        {
            return false;
        }

        while (true)
        {
            cnt++;
            if (cnt > 3)
            {
                return false;
            }
            index = V4VC_ADRotation % V4VC_Networks.Count;
            if (V4VC_Networks[index].isAvailable())
            {
                return true;
            }
            V4VC_ADRotation++;
        }
    }
    #endregion


    #region Android Methods

    /// <summary>
    /// Test device IDs reach the plugin as one string from PGUtils.ToCommaString, and
    /// ADMOB_Android_INTER_ID is passed as the interstitial unit.
    /// </summary>
    public void CreateAdMob(bool isTopBanner)
    {
        if (!isAdMobCreated)
        {
            isAdMobCreated = true;
            var deviceIds = PGUtils.ToCommaString(AndroidTestDeviceIDsforAdMob);
            AdMobPlugin.inst.CreateBanner(string.Empty, AdMobPlugin.AdSize.SMART_BANNER, isTopBanner, ADMOB_Android_INTER_ID, false, deviceIds);
        }
    }

    public void RequestAdmobFullScreenAd()
    {
        AdMobPlugin.inst.RequestInterstitial();
    }

    public void ShowAdmobFullScreenIfReady()
    {
        AdMobPlugin.inst.ShowInterstitial();
    }

    void AdMobPlugin_InterstitialFailedToLoad()
    {
        // Retries after 15 s; the retry is lost if coroutines stop first.
        TimedMethod(15f, () => { AdMobPlugin.inst.RequestInterstitial(); });
    }

    void AdMobPlugin_InterstitialClosed()
    {
        // Requests the next interstitial as soon as one closes.
        AdMobPlugin.inst.RequestInterstitial();
    }

    void AndroidAdMobPlugin_InterstitialLoaded()
    {
    }

    /// <summary>
    /// AdLoaded is not removed here, so it stays subscribed while the object is disabled;
    /// OnDestroy removes it.
    /// </summary>
    void OnDisable()
    {
        AdMobPlugin.InterstitialLoaded -= AndroidAdMobPlugin_InterstitialLoaded;
        AdMobPlugin.InterstitialClosed -= AdMobPlugin_InterstitialClosed;
        AdMobPlugin.InterstitialFailedToLoad -= AdMobPlugin_InterstitialFailedToLoad;
    }

    void OnDestroy()
    {
        // Unity calls OnDisable before OnDestroy, so the interstitial handlers are already gone
        // here.
        AdMobPlugin.AdLoaded -= AdMobPlugin_AdLoaded;
    }

    void OnAdAvailabilityChange(bool available, string zone_id)
    {
    }

    #endregion

    #region GAME_SERVICES

    public void InitGameServices()
    {
        // Activate makes Google Play Games the active Social platform, so the Social calls below
        // go to it.
        GooglePlayGames.PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) =>
        {
            // The sign-in result is only logged and is not stored.
            Debug.Log("PolyPlatform: Game Service " + (success ? "success" : "failed"));
        });
    }

    public void ReportScoreWithID(string LeaderBoardID, long score)
    {
        if (isConnectedToGameServices)
        {
            Social.ReportScore(score, LeaderBoardID, (bool success) => { });
        }
    }

    public void ReportProgress(string AchivementID, double progress)
    {
        if (isConnectedToGameServices)
        {
            Social.ReportProgress(AchivementID, progress, (bool success) => { });
        }
    }

    public void ReportProgressInc(string AchivementID, double Inc)
    {
        if (isConnectedToGameServices)
        {
            // The cast drops fractions: 2.7 becomes 2 steps and 0.5 becomes 0.
            GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(AchivementID, (int)Inc, (bool success) => { });
        }
    }

    public void ShowLeaderboardWithID(string ID)
    {
        GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(ID);
    }

    public void ShowLeaderboard()
    {
        GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(ANDROID_LEADERBOARD_1_ID);
    }

    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }

    #endregion

    #region COMMONS
    public void OpenStoreForRating()
    {
        // The field is opened exactly as stored, so it must hold the full store address.
        Application.OpenURL(ANDROID_STORE_URL);
    }

    public void OpenPromoteAppPage()
    {
        Application.OpenURL(ANDROID_PROMOTE_URL);
    }

    public void OpenBelnotorDevPage()
    {
        Application.OpenURL(ANDROID_DEVPAGE_URL);
    }

    public void OpenBelnotorWebSite()
    {
        Application.OpenURL(BelnotorWeb);
    }

    public void OpenBelnotorFacebook()
    {
        Application.OpenURL(BelnotorFacebook);
    }

    public void OpenBelnotorTwitter()
    {
        Application.OpenURL(BelnotorTwitter);
    }
    /// <summary>
    /// Get the value of a Custom Variable for the current platform
    /// </summary>
    public string GetCustomVar(string Key)
    {
        // Names are matched with case-sensitive Equals. If the first variable with the name lacks
        // an entry for currentPlatform, later variables with that name are still searched, and the
        // first platform match wins.
        foreach (var v in CustomVars)
        {
            if (v.VariableName.Equals(Key))
            {
                foreach (var item in v.VarItems)
                {
                    if (item.Platform == currentPlatform)
                    {
                        return item.Value;
                    }
                }
            }
        }
        Debug.Log("PolyPlatform: CustomVar key or currentplatform value not found!!! Key is:" + Key + " currentPlatform: " + currentPlatform);
        // An empty string means either an unknown key or no value for this platform.
        return string.Empty;
    }

    #endregion

    #region APP CHECK
    /// <summary>
    /// Check an app can be opened for intent action
    /// </summary>
    public bool CheckAppInstalled(string iOS_URLScheme = "", string AndroidBundleID = "")
    {
        bool result = false;
        // Calls the Java method PGAppInstalled on the current Unity activity with AndroidBundleID;
        // the using blocks release both Java references.
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            result = currentActivity.Call<bool>("PGAppInstalled", AndroidBundleID);
        }
        return result;
    }

    #endregion

    #region Share
    /// <summary>
    /// Share Image Path for Android
    /// </summary>
    public void SocialScoreShare(string Text, string imagePath)
    {
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            // The Java side receives a title of AppName_ANDROID plus " High Score", then the text,
            // the image path and "Share".
            currentActivity.Call("SocialShare", AppName_ANDROID + " High Score", Text, imagePath, "Share");
        }
    }

    public void TakeScreenShotAndShare()
    {
        string AppName = AppName_ANDROID;

        // Names look like AppName-HS-yyyy_MM_dd_HH_mm.png, so two captures in the same minute
        // write the same file.
        string fname = String.Format("{1}-HS-{0}.png", DateTime.Now.ToString("yyyy_MM_dd_HH_mm"), AppName);
        Application.CaptureScreenshot(fname);
        // On mobile CaptureScreenshot puts a relative name under persistentDataPath, so the full
        // path is rebuilt for sharing.
        fname = String.Format("{0}{1}{2}", Application.persistentDataPath, Path.DirectorySeparatorChar, fname);

        // The screenshot is written after the frame ends, so sharing waits 1 s; Score is read when
        // the delay ends.
        TimedMethod(1f, () => { SocialScoreShare("I just scored " + Score + " points in " + AppName + "! " + ANDROID_Share_URL, fname); });
    }

    #endregion

    #region Utils
    /// <summary>
    /// Null until an instance runs Awake.
    /// </summary>
    public static PolyPlatform inst = null;


    /// <summary>
    /// Runs the action once after sec seconds of scaled time, so it never fires while
    /// Time.timeScale is 0. It is dropped if the object is disabled or StopAllCoroutines runs
    /// first.
    /// </summary>
    public void TimedMethod(float sec, Action action)
    {
        StartCoroutine(_timedMethod(sec, action));
    }

    IEnumerator _timedMethod(float sec, Action action)
    {
        yield return new WaitForSeconds(sec);
        action();
    }

    public void TimedMethod(float sec, Func<bool> predicate, Action action)
    {
        StartCoroutine(_timedMethod(sec, predicate, action));
    }

    IEnumerator _timedMethod(float sec, Func<bool> predicate, Action action)
    {
        yield return new WaitForSeconds(sec);
        // The predicate is evaluated only after the delay, reflecting state at that moment.
        if (predicate())
        {
            action();
        }
    }

    #endregion
}

/// <summary>
/// One named custom variable whose per-platform values GetCustomVar searches.
/// </summary>
[Serializable]
public class PGVariableItem
{
    public string VariableName;
    [HideInInspector]
    public bool Expanded = true;
    public List<PGVariableBase> VarItems = new List<PGVariableBase>();
}

[Serializable]
public class PGVariableBase
{
    public RuntimePlatform Platform;
    public string Value;
}


/// <summary>
/// isV4VCAvailable invokes isAvailable, so every entry in V4VC_Networks needs it set.
/// </summary>
public class PGAdNetworks
{
    public string Name;
    public Func<bool> isAvailable;
    public Action ShowAd;
}
