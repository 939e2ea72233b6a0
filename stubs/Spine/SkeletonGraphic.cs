// Stand-in for Spine's Unity runtime (Spine.Unity.SkeletonGraphic) and the AnimationState it exposes.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public Animation(string name) { Name = name; }
        public string Name { get; }
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public override string ToString() => Animation == null ? "<none>" : Animation.Name;
    }

    /// <summary>Records the animation set on each track; no skeleton data exists to play.</summary>
    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        /// <summary>
        /// Any name is accepted and becomes a new Animation here, unlike Spine, which throws when
        /// the skeleton data has no such animation.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { TrackIndex = trackIndex, Animation = new Animation(animationName), Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out var e) ? e : null;
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        readonly Spine.AnimationState state = new Spine.AnimationState();
        public Spine.AnimationState AnimationState => state;
    }
}
