// Stand-in for the Spine runtime (Spine.Skeleton, AnimationState, TrackEntry, SkeletonData, Animation): only the animations' durations; nothing plays.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
    }

    public class TrackEntry
    {
    }

    /// <summary>Nothing plays, so the animations asked for are not kept.</summary>
    public class AnimationState
    {
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => new TrackEntry();

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) => new TrackEntry();

        public void ClearTrack(int trackIndex)
        {
        }

        public void ClearTracks()
        {
        }
    }

    public class Animation
    {
        internal readonly string name;
        public float duration;

        internal Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }
    }

    public class SkeletonData
    {
        // Filled by start/ with the animations the scene's skeletons have.
        internal readonly List<Animation> animations = new List<Animation>();

        public Animation FindAnimation(string animationName)
        {
            return animations.Find(a => a.name == animationName);
        }
    }
}
