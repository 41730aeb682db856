// Stand-in for the Unity engine (UnityEngine.Texture, Texture2D): blank textures.
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        // Only the PNG signature: the texture holds no pixels.
        public byte[] EncodeToPNG() => new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 };
    }
}
