// Stand-in for Unity Standard Assets (UnityStandardAssets.ImageEffects.BlurOptimized): blur settings only; nothing is rendered.
namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : UnityEngine.MonoBehaviour
    {
        public int downsample = 1;
        public float blurSize = 3f;
    }
}
