// Stand-in for the maker's iCloud prefs plugin (Dordevel.PlayerPrefsICloud): the cloud is disabled.
namespace Dordevel
{
    public static class PlayerPrefsICloud
    {
        public static bool IsCloudEnabled() => false;

        public static void ReadFromCloud()
        {
        }

        public static void SaveToCloud()
        {
        }
    }
}
