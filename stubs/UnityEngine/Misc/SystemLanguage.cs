// Stand-in for the Unity engine (UnityEngine.SystemLanguage).
namespace UnityEngine
{
    public enum SystemLanguage
    {
        Unknown = 42
    }
}
