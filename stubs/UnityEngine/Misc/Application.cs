// Stand-in for the Unity engine (UnityEngine.Application): an Android player; opened URLs and a quit request are recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        public static readonly List<string> OpenedUrls = new List<string>();

        public static bool QuitRequested;

        public static string identifier => "com.example.catmerge";

        public static bool isEditor => false;

        public static string persistentDataPath => Engine.DataPath;

        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            QuitRequested = true;
        }
    }
}
