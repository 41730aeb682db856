// Stand-in for the Spine runtime (Spine.Skeleton, AnimationState, TrackEntry, SkeletonData, Animation): animation names per track and their durations as plain state; nothing plays.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        internal Color color = Color.white;
    }

    public class TrackEntry
    {
        internal readonly string animationName;
        internal readonly bool loop;

        internal TrackEntry(string animationName, bool loop)
        {
            this.animationName = animationName;
            this.loop = loop;
        }
    }

    public class AnimationState
    {
        // Per track: the current entry first, then the queued ones.
        private readonly Dictionary<int, List<TrackEntry>> tracks = new Dictionary<int, List<TrackEntry>>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry(animationName, loop);
            tracks[trackIndex] = new List<TrackEntry> { entry };
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = new TrackEntry(animationName, loop);
            if (!tracks.TryGetValue(trackIndex, out List<TrackEntry> track))
                tracks[trackIndex] = track = new List<TrackEntry>();
            track.Add(entry);
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            tracks.Remove(trackIndex);
        }

        public void ClearTracks()
        {
            tracks.Clear();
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
