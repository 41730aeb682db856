// The host's part: scene 0, the loading scene, holding the game's own loader.
internal static class LoadingSceneBuilder
{
    public static void Build()
    {
        var root = Kit.Obj("Loading", (UnityEngine.Transform)null);
        root.SetActive(false);
        Kit.Obj("Camera", root.transform, typeof(UnityEngine.Camera));
        Kit.Obj("Loader", root.transform, typeof(LoadingController));
        root.SetActive(true);
    }
}
