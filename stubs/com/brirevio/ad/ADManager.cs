// Stand-in for the native ad service behind SuperSDK. It shows no ads: it says which ad was asked
// for, and answers an interstitial as an ad that was shown and closed without a click.
using System;
using com.unity3d.player;
using UnityEngine;

namespace com.brirevio.ad
{
    public class ADManager
    {
        /// <summary>The state an interstitial answers with. Nobody clicks an ad here: only tests set "click".</summary>
        public static string state = "close";

        static readonly ADManager instance = new ADManager();

        public static ADManager getInstance() => instance;

        public void init(object activity, string callbackObjectName) => Console.WriteLine("[ad service] init for " + callbackObjectName);

        /// <summary>The SDK's exit dialog, confirmed: the game ends.</summary>
        public void onExit(object activity)
        {
            Console.WriteLine("[ad service] exit");
            Application.Quit();
        }

        public void instl(object activity, string callbackObjectName)
        {
            Console.WriteLine("[ad service] interstitial for " + callbackObjectName);
            UnityPlayer.UnitySendMessage(callbackObjectName, "FzInertADResult", "{\"result\":true,\"state\":\"" + state + "\"}");
        }

        public void video(object activity, string callbackObjectName) => Console.WriteLine("[ad service] video for " + callbackObjectName);

        public void banner(object activity, string callbackObjectName) => Console.WriteLine("[ad service] banner for " + callbackObjectName);
    }
}
