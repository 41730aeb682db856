// Stand-in for spine-unity (Spine.Unity.SkeletonRenderer, SkeletonAnimation, SkeletonGraphic, SkeletonDataAsset): components holding a skeleton and its animation state; nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        [NonSerialized] private readonly SkeletonData skeletonData = new SkeletonData();

        public SkeletonData GetSkeletonData(bool quiet)
        {
            return skeletonData;
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        [NonSerialized] private Skeleton skeletonInstance;

        public Skeleton skeleton => skeletonInstance ?? (skeletonInstance = new Skeleton());

        public Skeleton Skeleton => skeleton;
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public float timeScale = 1f;

        [NonSerialized] private AnimationState animationState;

        public AnimationState state => animationState ?? (animationState = new AnimationState());

        public AnimationState AnimationState => state;
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        [NonSerialized] private AnimationState animationState;

        public AnimationState AnimationState => animationState ?? (animationState = new AnimationState());
    }
}
