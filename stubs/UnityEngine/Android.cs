// Stand-in for Unity's Android bridge (AndroidJavaObject/AndroidJavaClass) and the phone side Platform.cs talks to.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public void Call(string methodName, params object[] args) { AndroidPhone.Answer(methodName, args); }

        public T Call<T>(string methodName, params object[] args) { return AndroidPhone.Convert<T>(AndroidPhone.Answer(methodName, args)); }

        /// <summary>
        /// Every static field reads as the default value here; Unity reads the Java static field.
        /// </summary>
        public virtual T GetStatic<T>(string fieldName) { return default(T); }

        /// <summary>
        /// Nothing is released here; Unity's Dispose frees the Java reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        /// <summary>
        /// Only UnityPlayer.currentActivity is answered; every other class and field gives the
        /// default value instead of the Java field Unity reads.
        /// </summary>
        public override T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && AndroidPhone.Activity is T activity)
                return activity;
            return default(T);
        }
    }

    // The phone: records every call and answers like a device with ads always ready and no purchases.
    public static class AndroidPhone
    {
        public static List<string> Calls = new List<string>();
        public static bool AdsFree;
        internal static readonly AndroidJavaObject Activity = new AndroidJavaObject();
        static readonly List<KeyValuePair<float, string>> pending = new List<KeyValuePair<float, string>>();
        static PhoneDriver driver;

        public static void Reset()
        {
            Calls = new List<string>();
            AdsFree = false;
            pending.Clear();
            driver = null;
        }

        internal static object Answer(string method, object[] args)
        {
            Calls.Add(method + "(" + string.Join(", ", (args ?? new object[0]).Select(Format)) + ")");
            switch (method)
            {
                case "internalHasAdsReady":
                case "internalIsVideoAdsReady":
                case "internalIsBannerLoaded":
                case "internalIsUnityBannerLoaded":
                case "CheckNetworkAccess":
                case "isNotificationOn":
                    return true;
                case "internalShowVideoAds": SendNextFrame("VideoAdsClosedCallBack"); return null;
                case "internalShowAdsInterstitial": SendNextFrame("InterstitialAdClosedCallBack"); return null;
                case "setAdsFree":
                    if (args != null && args.Length > 0 && args[0] is bool on && on) AdsFree = true;
                    return null;
                case "internalIsAdsFree": return AdsFree;
                case "internalGetServerTime": return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                case "internalGetTimeLeft": return 0L;
                case "getModel": return "Stand-in phone";
                case "getPhoneMemory": return 2048L;
                case "getAPILevel": return 19;
                default: return null;
            }
        }

        internal static T Convert<T>(object value)
        {
            if (value == null) return default(T);
            if (value is T t) return t;
            try { return (T)System.Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture); }
            catch (Exception) { return default(T); }
        }

        static string Format(object arg)
        {
            if (arg == null) return "null";
            if (arg is bool b) return b ? "true" : "false";
            return System.Convert.ToString(arg, CultureInfo.InvariantCulture);
        }

        // The ad SDK answers on a later frame: the message goes out on the next frame's Update.
        static void SendNextFrame(string message)
        {
            pending.Add(new KeyValuePair<float, string>(Time.unscaledTime, message));
            if (driver == null)
            {
                var go = new GameObject("[Phone]");
                Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<PhoneDriver>();
            }
        }

        internal static void Deliver()
        {
            var due = pending.Where(p => Time.unscaledTime > p.Key).ToList();
            if (due.Count == 0) return;
            pending.RemoveAll(due.Contains);
            foreach (var p in due)
            {
                var platform = GameObject.Find("Platform");
                if (platform != null) platform.SendMessage(p.Value, "", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    internal class PhoneDriver : MonoBehaviour
    {
        void Update() { AndroidPhone.Deliver(); }
    }
}
