// Stand-in for the Unity engine (UnityEngine.Texture2D): a blank texture.
namespace UnityEngine
{
    public class Texture2D : Object
    {
        // Only the PNG signature: the texture holds no pixels.
        public byte[] EncodeToPNG() => new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 };
    }
}
