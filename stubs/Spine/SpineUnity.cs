// Stand-in for spine-unity (Spine.Unity.SkeletonRenderer, SkeletonAnimation, SkeletonGraphic, SkeletonDataAsset): components holding a skeleton and its animation state; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        private readonly SkeletonData skeletonData = new SkeletonData();

        public SkeletonData GetSkeletonData(bool quiet)
        {
            return skeletonData;
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        /// <summary>
        /// This skeleton exists from construction, while spine-unity creates it in Initialize, so
        /// it can be null there before that.
        /// </summary>
        public Skeleton skeleton { get; } = new Skeleton();

        public Skeleton Skeleton => skeleton;
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public float timeScale = 1f;

        public AnimationState state { get; } = new AnimationState();

        public AnimationState AnimationState => state;
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public AnimationState AnimationState { get; } = new AnimationState();
    }
}
