/// <summary>
/// Sound effects. This build has no audio output, so Play2D plays nothing; the volume is kept.
/// </summary>
public static class SoundController
{
    public static float Volume { get; set; }

    public static void Play2D(string soundName)
    {
    }
}
