// Stand-in for the game's Java ad plugin (com.garbenix.utils.AdUtils): ads always load and are watched to the end;
// results go back the way UnitySendMessage delivers them, to GameObjects by name. Ads were not bought away.
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
    public static class AdUtils
    {
        // The objects the Java side sends its answers to.
        public static string SafeRewardReceiver = "SafePopup";
        public static string QuitReceiver = "MainGameController";

        // Every call the game made, e.g. "loadInterstitialAdBetweenScreens(GameController)"; getIsRemoveAd is not kept.
        public static readonly List<string> Calls = new List<string>();

        public static void loadInterstitialAd()
        {
            Record("loadInterstitialAd()");
        }

        public static void loadRewardVideoAd()
        {
            Record("loadRewardVideoAd()");
        }

        public static void loadRewardVideoAdSafe()
        {
            Record("loadRewardVideoAdSafe()");
            SendMessage(SafeRewardReceiver, "RewardSuccessSafe");
        }

        public static void loadRewardVideoAdFinishSession(string gameObject)
        {
            Record("loadRewardVideoAdFinishSession(" + gameObject + ")");
        }

        public static void loadInterstitialAdBetweenScreens(string screenName)
        {
            Record("loadInterstitialAdBetweenScreens(" + screenName + ")");
        }

        public static void startSession()
        {
            Record("startSession()");
        }

        public static void finishSession()
        {
            Record("finishSession()");
        }

        public static void pauseGame()
        {
            Record("pauseGame()");
        }

        // The Java side asks "quit?" and the player agrees.
        public static void quitGame()
        {
            Record("quitGame()");
            SendMessage(QuitReceiver, "quitgamesuccess");
        }

        public static bool getIsRemoveAd() => false;

        private static void Record(string call)
        {
            Calls.Add(call);
            Debug.Log("AdUtils (Java): " + call);
        }

        private static void SendMessage(string receiver, string method)
        {
            GameObject target = GameObject.Find(receiver);
            if (target == null)
                Debug.Log("UnitySendMessage: object " + receiver + " not found for " + method);
            else
                target.SendMessage(method, "success");
        }
    }
}
