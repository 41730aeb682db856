// Stand-in for the Unity engine (UnityEngine.Application): an Android player; opened URLs are logged, and a quit writes the PlayerPrefs and is recorded.
namespace UnityEngine
{
    public static class Application
    {
        public static bool QuitRequested;

        public static string identifier => "com.example.catmerge";

        public static bool isEditor => false;

        public static string persistentDataPath => Engine.DataPath;

        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        // Unity writes the PlayerPrefs when the application quits.
        public static void Quit()
        {
            PlayerPrefs.Save();
            QuitRequested = true;
        }
    }
}
