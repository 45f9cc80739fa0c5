/*
 * Bridges a Unity game to its hosting Android activity through the Java native interface: in-app
 * purchases, banner, interstitial and video ads, analytics events, toasts, sharing, notifications,
 * device queries, a screenshot coroutine and a daily bonus counter. Platform is a persistent
 * singleton; Awake or the Instance getter runs Init, which fetches the activity once into a static
 * field. Almost every static method forwards to a named Java method only when that activity is
 * non-null, and otherwise returns a fixed fallback. In debug builds the activity stays null, so
 * every call takes that fallback path. Notification alarms are set when the app loses focus or
 * quits and cancelled on start or when focus returns.
 */
using System;
using System.Collections;

using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;






public class Platform : MonoBehaviour

{

    /// <summary>
    /// Day length in the units of GetServerTime; the bonus methods divide by it, so this holds only
    /// if those times are in seconds.
    /// </summary>
    private const long XDAY = 24 * 3600;

    /// <summary>
    /// Multicast delegate of purchase listeners, invoked with the purchased SKU before any ads-free
    /// handling.
    /// </summary>
    private OnPurcasePackageSuccess onPurcasePackageSuccess;

    /// <summary>
    /// Set by Awake or the Instance getter and cleared in OnApplicationQuit, after which the next
    /// Instance access creates a fresh object.
    /// </summary>
    static private Platform _instance;

    static public AndroidJavaClass jc;

    /// <summary>
    /// Null until Init runs outside a debug build; every bridge method checks it before calling
    /// into Java.
    /// </summary>
    static public AndroidJavaObject currentActivity;

    /// <summary>
    /// These three actions are run through Tools.ExecuteAction by the matching CallBack methods
    /// below.
    /// </summary>
    static public Action videoClosed;

    static public Action videoSkipped;

	static public Action interstitialClosed;



    // 内购商品SKU

    public static string[] coinSkus =

    {

        "coin_199","coin_499","coin_999","coin_1999","coin_4999","coin_9999",

        "gold_199", "gold_499", "gold_999", "gold_1999", "gold_4999", "gold_9999",

    };

    /// <summary>
    /// Matched to coinSkus by index, so both arrays must keep the same order and length.
    /// </summary>
    public static int[] coinCount =

    {

        5000, 13000, 30000, 65000, 170000, 350000, 5000, 13000, 30000, 65000, 170000, 350000

    };

    /// <summary>
    /// Also indexed alongside coinSkus; the first SKU of each group of six is the only one that
    /// does not turn ads off.
    /// </summary>
    public static bool[] adsFree =

    {
        false,true,true,true,true,true,
        false,true,true,true,true,true,
    };

    /// <summary>
    /// Adding the same listener twice makes it fire twice per purchase.
    /// </summary>
    public void RegisterOnPurchaseListener(OnPurcasePackageSuccess listener)

    {

        onPurcasePackageSuccess += listener;

    }

    public void UnRegisterOnPurchaseListener(OnPurcasePackageSuccess listener)

    {

        onPurcasePackageSuccess -= listener;

    }



    /// <summary>
    /// Unknown SKUs still reach listeners but match no index, so nothing is made ads-free. Example:
    /// "gold_499" matches index 7, adsFree[7] is true, and SetAdsFree runs. A null SKU is ignored
    /// entirely.
    /// </summary>
    public void OnPurchaseSuccess(string skuId)

    {

        if (skuId == null)

        {

            return;

        }



        if (onPurcasePackageSuccess != null)

        {

            onPurcasePackageSuccess(skuId);

        }



        for (int i = 0; i < coinSkus.Length; i++)

        {

            if (skuId.Equals(coinSkus[i]))

            {

                if (adsFree[i])

                {

                    SetAdsFree();

                }

                break;

            }

        }

    }



    /// <summary>
    /// Lazily finds a scene instance or creates one; AddComponent runs Awake at once, so Init has
    /// run before the getter returns.
    /// </summary>
    static public Platform Instance

    {

        get

        {

            if (_instance == null)

            {

                _instance = FindObjectOfType(typeof(Platform)) as Platform;



                if (_instance == null)

                {

                    var go = new GameObject("Platform");

                    _instance = go.AddComponent<Platform>();

                    DontDestroyOnLoad(_instance.gameObject);

                }

            }

            return _instance;

        }

    }



    /// <summary>
    /// A duplicate destroys itself and returns before Init, so only the kept instance initializes
    /// the bridge.
    /// </summary>
    void Awake()

    {

        if (_instance == null)

        {

            _instance = this;

            DontDestroyOnLoad(gameObject);

        }

        else if (_instance != this)

        {

            Debug.LogWarning("There is already an instance created (" + _instance.name + "). Destroying new one.");

            Destroy(gameObject);

            return;

        }



        Init();

    }



    public void Test()

    {

    }



    /// <summary>
    /// Shown flags stop repeated show or hide calls from reaching the native side.
    /// </summary>
    private static bool _isBannerShowed = false;

    private static bool _isUnityBannerShowed = false;
    /// <summary>
    /// Reset to -1 whenever a video ad closes.
    /// </summary>
    public static int VideoAdsType = -1;



    /// <summary>
    /// Debug builds return early with a null activity. Otherwise the activity is fetched only once,
    /// since the static field survives later calls.
    /// </summary>
    void Init()

    {
        if (Debug.isDebugBuild) {
            currentActivity = null;
            return;
        }

        if (currentActivity == null)

        {

            jc = new
                AndroidJavaClass("com.unity3d.player.UnityPlayer");

            currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

        }

    }



    // 初始化内购功能，必须在游戏开始时调用

    public void CreateBilling()

    {

        if (currentActivity != null)

        {

            // SKUs are sent as one string joined by '#', e.g. "coin_199#coin_499#...".
            currentActivity.Call("internalCreateBilling", String.Join("#", coinSkus));

        }

    }



    // 进行应用内购

    static public void Billing(String skuid)

    {

        if (currentActivity != null)

        {

            currentActivity.Call("internalBilling", skuid);

        }

    }



    // 展示横幅广告

    static public void ShowAdsBanner()

    {

        // Short-circuit order means the native loaded check runs only while no banner is marked
        // shown; the flag is set before the show call.
        if (currentActivity != null && !_isBannerShowed && currentActivity.Call<bool>("internalIsBannerLoaded"))

        {

            _isBannerShowed = true;

            currentActivity.Call("internalShowAdsBanner");

        }

    }



    static public void HideAdsBanner()

    {

        // Hides only a banner this class marked shown, then clears the flag.
        if (currentActivity != null && _isBannerShowed)

        {

            currentActivity.Call("internalHideAdsBanner");

            _isBannerShowed = false;

        }

    }



    // 展示横幅广告

    static public void ShowUnityBanner()

    {

        // Same guarded pattern as ShowAdsBanner, with its own flag and native methods.
        if (currentActivity != null && !_isUnityBannerShowed && currentActivity.Call<bool>("internalIsUnityBannerLoaded"))

        {

            _isUnityBannerShowed = true;

            currentActivity.Call("internalShowUnityAdsBanner");

        }

    }



    static public void HideUnityBanner()

    {

        if (currentActivity != null && _isUnityBannerShowed)

        {

            currentActivity.Call("internalHideUnityAdsBanner");

            _isUnityBannerShowed = false;

        }

    }



    static public void ShowAdsInterstitial()

    {

        if (currentActivity != null)

        {

            currentActivity.Call("internalShowAdsInterstitial");

        }

    }



    static public Boolean HasAdsReady()

    {

        if (currentActivity != null)

        {

            return currentActivity.Call<Boolean>("internalHasAdsReady");

        }

        else

        {

            return false;

        }

    }



    static public void ShowVideoAds()

    {

        if (currentActivity != null)

        {

            currentActivity.Call("internalShowVideoAds");

        }

    }



    static public Boolean IsVideoAdsReady()

    {

        if (currentActivity != null)

        {

            return currentActivity.Call<Boolean>("internalIsVideoAdsReady");

        }

        else

        {

            return false;

        }

    }



    public void VideoAdsReadyCallBack(string adsType)

    {

    }



    /// <summary>
    /// Resets VideoAdsType before running the closed action.
    /// </summary>
    public void VideoAdsClosedCallBack(string adsType)
    {
        VideoAdsType = -1;

        Tools.ExecuteAction(videoClosed);
    }



    public void VideoAdsSkippedCallBack(string adsType)

    {

        Tools.ExecuteAction(videoSkipped);

    }



	public void InterstitialAdClosedCallBack(string s)
	{
		Tools.ExecuteAction (interstitialClosed);
	}

		

    static public Boolean IsAdsFree()

    {

        if (currentActivity != null)

        {

            Boolean isAdsFree = currentActivity.Call<Boolean>("internalIsAdsFree");

            return isAdsFree;

        }

        else

        {

            return false;

        }

    }



    static public void SetAdsFree()

    {

        if (currentActivity != null)

        {

            // Always passes true; nothing here clears the ads-free state.
            currentActivity.Call("setAdsFree", true);

        }

    }



    static public long GetTimeLeft()

    {

        if (currentActivity != null)

        {

            long time = currentActivity.Call<long>("internalGetTimeLeft");

            return time;

        }

        else

        {

            // -1 stands for no value when the activity is unavailable.
            return -1;

        }

    }



    static public void HideFakeLoading()

    {

        if (currentActivity != null)

        {

            currentActivity.Call("internalHideFakeLoading");

        }

    }



    static public long GetServerTime()

    {

        if (currentActivity != null)

        {

            return currentActivity.Call<long>("internalGetServerTime");

        }

        else

        {

            // Callers treat zero or negative as no server time.
            return -1;

        }

    }



    static public void Rating()

    {

        // Makes sure Init has run so the activity can be non-null before the check.
        MakeSureInstance();



        if (currentActivity != null)

        {

            currentActivity.Call("internalRating");

        }

    }



    static private void MakeSureInstance()

    {

        if (_instance != null)

        {

            return;

        }

        // Reading Instance creates the singleton if needed; Test is an empty call that only forces
        // that read.
        Instance.Test();

    }



    static public Boolean CheckNetworkAccess()

    {

        if (currentActivity != null)

        {

            return currentActivity.Call<Boolean>("CheckNetworkAccess");

        }

        // Without the activity, network access is reported as available.
        return true;

    }



    static public void FlurryLogEvent(String eventName)

    {

        if (currentActivity != null)

        {

            currentActivity.Call("flurryLogEvent", eventName);

        }

    }



    static public void FlurryLogEventMap(String title,String name, String value)

    {

        if (currentActivity != null)

        {

            currentActivity.Call("flurryLogEventMap", title, name, value);

        }

    }



    /// <summary>
    /// -1, the PlayerPrefs default, marks a bonus never claimed; bonusTime holds the last claim's
    /// server time as text.
    /// </summary>
    static int bonusCount = 0;

    static string bonusTime = "0";

    static private void InitDailyBonus()

    {

        bonusCount = PlayerPrefs.GetInt("BonusCount",-1);

        bonusTime = PlayerPrefs.GetString("BonusTime", "0");

    }



    static public int GetBonusAlreadyGot()

    {

        return bonusCount;

    }



    /// <summary>
    /// Returns -1 when there is no server time or a claim was already made today, 0 for a first
    /// claim, else bonusCount + 1. Days are whole multiples of XDAY, not 24 hours after the claim.
    /// Example: count 2, last 172800 (day 2), now 260000 (day 3), interval 1, returns 3. Unparsable
    /// bonusTime is treated as now, giving interval 0.
    /// </summary>
    static public int GetBonusCount()

    {

        long CurrentTime = GetServerTime();

        if (CurrentTime <= 0)

        {

            return -1;

        }



        long lastBonusTime = 0;

        if (!Int64.TryParse(bonusTime, out lastBonusTime))

        {

            lastBonusTime = CurrentTime;

        }



        long interval = CurrentTime / XDAY - lastBonusTime / XDAY;

        if (bonusCount == -1)

        {

            return 0;

        }

        else if (interval<1)

        {

            return -1;

        }

        else

        {

            return bonusCount + 1;

        }

    }



    /// <summary>
    /// Matches GetBonusCount: a first claim stores 0, later claims increment only when the day
    /// index has advanced, so a second call the same day saves nothing. The count rises by one
    /// however many days have passed.
    /// </summary>
    static public void SetBonusCount()

    {

        long CurrentTime = GetServerTime();

        if (CurrentTime <= 0)

        {

            return;

        }



        long lastBonusTime = 0;

        if (!Int64.TryParse(bonusTime, out lastBonusTime))

        {

            lastBonusTime = CurrentTime;

        }



        long interval = CurrentTime/XDAY - lastBonusTime/XDAY;

        if (bonusCount == -1)

        {

            bonusCount = 0;

            bonusTime = CurrentTime.ToString();

            PlayerPrefs.SetInt("BonusCount", bonusCount);

            PlayerPrefs.SetString("BonusTime", bonusTime);

        }

        else if(interval>0)

        {

            bonusCount++;

            bonusTime = CurrentTime.ToString();

            PlayerPrefs.SetInt("BonusCount", bonusCount);

            PlayerPrefs.SetString("BonusTime", bonusTime);

        }

    }



    static public String GetPhoneModel()

    {

        if (currentActivity != null)

        {

            return currentActivity.Call<String>("getModel");

        }

        else

        {

            return String.Empty;

        }

    }



    static public void ShareImage(String imagePath,String text,int extraData)

    {

        if (currentActivity != null)

        {

            currentActivity.Call("shareImage", imagePath, text, extraData);

        }

    }



    static public void ToastLong(String toastString)

    {

        if(currentActivity!=null)

        {

            currentActivity.Call("showToastLong", toastString);

        }

    }



    static public void ToastShort(String toastString)

    {

        if (currentActivity != null)

        {

            currentActivity.Call("showToastShort", toastString);

        }

    }



    /// <summary>
    /// Must be started as a coroutine; onStart runs before the first yield, so it takes effect
    /// before the capture.
    /// </summary>
    public IEnumerator TakeScreenshot(Action onStart, Action<string> onFinish)

    {

        if (onStart != null)

        {

            onStart();

        }



        // We should only read the screen buffer after rendering is complete

        yield return new WaitForEndOfFrame();



        ToastLong("Wait a moment, we are taking a photo..");

        // Create a texture the size of the screen, RGB24 format

        int width = Screen.width;

        int height = Screen.height;

        // RGB24 without mipmaps; Apply uploads the pixels read from the finished frame.
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        // Read screen contents into the texture

        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);

        tex.Apply();



        // Encode texture into PNG

        byte[] screenshot = tex.EncodeToPNG();
        // The texture is destroyed once encoded, since only the PNG bytes are needed.
        Destroy(tex);

        string directory = Application.persistentDataPath;

        // ToFileTime gives a 100-nanosecond tick count, so file names differ between calls unless
        // they share a tick.
        string imagePath = directory + "/" + DateTime.Now.ToFileTime().ToString() + ".png";

        System.IO.File.WriteAllBytes(imagePath, screenshot);



        if (onFinish != null)

        {

            // Receives the full written path; an exception from the file write would stop the
            // coroutine before this.
            onFinish(imagePath);

        }

    }



    static public long GetPhoneMemory()

    {

        if (currentActivity != null)

        {

            return currentActivity.Call<long>("getPhoneMemory");

        }

        else

        {

            return 400;

        }

    }



    static public int GetAPILevel()

    {

        if (currentActivity != null)

        {

            return currentActivity.Call<int>("getAPILevel");

        }

        else

        {

            return 20;

        }

    }



    static public void SetNotificationStatus(Boolean isNotificationOn)

    {

        if (currentActivity != null)

        {

            currentActivity.Call("setNotificationStatus", isNotificationOn);

        }

    }



    static public Boolean IsNotificationOn()

    {

        if (currentActivity != null)

        {

            return currentActivity.Call<Boolean>("isNotificationOn");

        }

        else

        {

            return true;

        }

    }



    static public void SetNotificationAlarm()

    {

        if (currentActivity != null)

        {

            currentActivity.Call("setNotificationAlarm");

        }

    }



    static public void CancelNotification()

    {

        if (currentActivity != null)

        {

            currentActivity.Call("cancelNotification");

        }

    }



    //游戏退出的时候进来这个函数

    public void OnApplicationQuit()

    {

        //游戏退出时设置提醒闹钟

        SetNotificationAlarm();



        // Clearing _instance lets a later Instance access build a new object.
        Destroy(this.gameObject);

        _instance = null;

    }



    static public void Vibrate()

    {

        // The vibrate setting is read only when the activity exists, because of short-circuit
        // evaluation.
        if (currentActivity != null && SceneSingleton<PrefsManager>.Instance.vibrate)

        {

            currentActivity.Call("vibrate");

        }

    }



    void Start()

    {

        //取消通知

        CancelNotification();

    }



    /// <summary>
    /// Losing focus schedules the alarm; regaining focus cancels it, pairing with Start and
    /// OnApplicationQuit.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)

    {

        if (hasFocus)

        {

            //取消闹钟

            CancelNotification();

        }

        else

        {

            //游戏切入后台之前，设置闹钟

            SetNotificationAlarm();

        }

    }

}
