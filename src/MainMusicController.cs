/// <summary>
/// Background music. This build has no audio output; the volume is kept.
/// </summary>
public static class MainMusicController
{
    public static float Volume { get; set; }
}
