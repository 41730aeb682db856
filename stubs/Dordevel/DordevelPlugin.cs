// Stand-in for the maker's services plugin (ads and analytics): a rewarded video is always loaded and is watched
// to the end; events and calls are logged and kept in Calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dordevel
{
    public class DordevelPlugin
    {
        // e.g. "SendEvent(inapp_purchased, <receipt>)", "DisableAds()", "ShowRewardedVideo()".
        public static readonly List<string> Calls = new List<string>();

        public bool IsRewardedVideoLoaded => true;

        public void SendEvent(string name, string value)
        {
            Record("SendEvent(" + name + ", " + value + ")");
        }

        public void DisableAds()
        {
            Record("DisableAds()");
        }

        public void ShowRewardedVideo(Action onWatched, Action onClose)
        {
            Record("ShowRewardedVideo()");
            onWatched();
            onClose();
        }

        private static void Record(string call)
        {
            Calls.Add(call);
            Debug.Log("Dordevel plugin: " + call);
        }
    }
}
