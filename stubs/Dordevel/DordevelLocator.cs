// Stand-in for the maker's services plugin (Dordevel.DordevelLocator): hands out the one ads/analytics plugin.
namespace Dordevel
{
    public static class DordevelLocator
    {
        private static readonly DordevelPlugin plugin = new DordevelPlugin();

        public static DordevelPlugin getPlugin() => plugin;
    }
}
