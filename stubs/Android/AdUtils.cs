// Stand-in for the game's Java ad plugin (com.garbenix.utils.AdUtils): ads always load and are watched to the end;
// results go back the way UnitySendMessage delivers them, to GameObjects by name. Ads were not bought away.
using UnityEngine;

namespace Android
{
    public static class AdUtils
    {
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
            SendMessage("SafePopup", "RewardSuccessSafe");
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

        // The Java side asks "quit?", which takes the focus from the game, and the player agrees.
        public static void quitGame()
        {
            Record("quitGame()");
            Engine.SetFocus(false);
            SendMessage("MainGameController", "quitgamesuccess");
        }

        public static bool getIsRemoveAd() => false;

        private static void Record(string call)
        {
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
