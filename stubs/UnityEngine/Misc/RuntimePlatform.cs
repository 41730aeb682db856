// Stand-in for the Unity engine (UnityEngine.RuntimePlatform).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }
}
