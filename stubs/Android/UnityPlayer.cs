// Stand-in for Unity's Android activity (com.unity3d.player.UnityPlayer.currentActivity): started intents are recorded.
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
    public class UnityPlayer
    {
        public static readonly Activity currentActivity = new Activity();
    }

    public class Activity
    {
        // Every intent started, i.e. every share the game made.
        public static readonly List<Intent> Started = new List<Intent>();

        public void startActivity(Intent intent)
        {
            Started.Add(intent);
            Debug.Log("startActivity: " + intent.Action + " " + intent.Type);
        }
    }
}
