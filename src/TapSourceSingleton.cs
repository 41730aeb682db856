/// <summary>
/// The button tap sound. This build has no audio output, so it plays nothing.
/// </summary>
public static class TapSourceSingleton
{
    public static void PlayTap()
    {
    }
}
