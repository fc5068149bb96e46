/*
 * Wraps calls into a Java ADManager singleton on Android, reached through
 * UnityPlayer.currentActivity. getInstance lazily creates one persistent SuperSDK object. Each
 * public method then fetches the current activity and the Java manager, calls the matching Java
 * method with the activity and, where given, a callback object name, and releases both Java
 * references through using blocks. On any other platform every method does nothing. instl and
 * video first check AdManager.displayStatus and return early for the values that disable them.
 */
using UnityEngine;

namespace com.brirevio.ad
{
    public class SuperSDK : MonoBehaviour
    {

        public const string version = "1.3";

        /**
         * singleton 
         */
        private static SuperSDK instance;
        /// <summary>
        /// Unity's overloaded bool test treats a destroyed instance like null, so a lost instance
        /// is recreated. DontDestroyOnLoad keeps the container alive across the mainmenu and
        /// gameplay scene loads, so both scenes share one instance.
        /// </summary>
        public static SuperSDK getInstance()
        {

            if (!instance)
            {
                GameObject container = new GameObject("SuperSDK");
                DontDestroyOnLoad(container);
                instance = container.AddComponent<SuperSDK>();
            }

            return instance;
        }

        public void initAd(string callbackObjectName)
        {

            if (Application.platform == RuntimePlatform.Android)
            {
                // Java references are fetched fresh on each call and released when the using
                // blocks end, so no Java handle is kept between calls.
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (AndroidJavaClass jc_sdk = new AndroidJavaClass("com.brirevio.ad.ADManager"))
                    using (AndroidJavaObject jo_sdk = jc_sdk.CallStatic<AndroidJavaObject>("getInstance"))
                    {
                        // callbackObjectName is passed through unchanged to the Java init.
                        jo_sdk.Call("init", jo, callbackObjectName);
                        Debug.Log("init  start");
                    }
                }
            }
        }

        /// <summary>
        /// No displayStatus gate: on Android, exit always reaches the Java onExit, passing only the
        /// activity.
        /// </summary>
        public void exit()
        {

            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (AndroidJavaClass jc_sdk = new AndroidJavaClass("com.brirevio.ad.ADManager"))
                    using (AndroidJavaObject jo_sdk = jc_sdk.CallStatic<AndroidJavaObject>("getInstance"))
                    {
                        jo_sdk.Call("onExit", jo);
                        Debug.Log("onExit start");
                    }
                }
            }
        }

        /// <summary>
        /// Skipped entirely when displayStatus is 0. Callers pass either the literal string "null"
        /// or their own transform's name; both reach the Java instl unchanged.
        /// </summary>
        public void instl(string callbackObjectName)
        {
            if (AdManager.displayStatus == 0)
                return;

            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (AndroidJavaClass jc_sdk = new AndroidJavaClass("com.brirevio.ad.ADManager"))
                    using (AndroidJavaObject jo_sdk = jc_sdk.CallStatic<AndroidJavaObject>("getInstance"))
                    {
                        jo_sdk.Call("instl", jo, callbackObjectName);
                        Debug.Log("instl start");
                    }
                }
            }
        }

        /// <summary>
        /// Returns before any Java call when displayStatus is 0 or 1.
        /// </summary>
        public void video(string callbackObjectName)
        {
            if (AdManager.displayStatus == 0 || AdManager.displayStatus == 1)
                return;

            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (AndroidJavaClass jc_sdk = new AndroidJavaClass("com.brirevio.ad.ADManager"))
                    using (AndroidJavaObject jo_sdk = jc_sdk.CallStatic<AndroidJavaObject>("getInstance"))
                    {
                        jo_sdk.Call("video", jo, callbackObjectName);
                        Debug.Log("video  start");
                    }
                }
            }
        }

        /// <summary>
        /// No displayStatus gate, unlike instl and video.
        /// </summary>
        public void banner(string callbackObjectName)
        {

            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (AndroidJavaClass jc_sdk = new AndroidJavaClass("com.brirevio.ad.ADManager"))
                    using (AndroidJavaObject jo_sdk = jc_sdk.CallStatic<AndroidJavaObject>("getInstance"))
                    {
                        jo_sdk.Call("banner", jo, callbackObjectName);
                        Debug.Log("banner  start");
                    }
                }
            }
        }
    }
}
