// Stand-in for the Spine runtime (Spine, Spine.Unity): nothing is drawn. A SkeletonAnimation holds the
// animation state the game sets; the state runs on the player loop while the component is enabled, and
// an animation that does not loop completes after a second of game time and leaves its track.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        /// <summary>How long an animation that does not loop lasts; there is no skeleton data to read it from.</summary>
        public const float Duration = 1f;

        public string Animation { get; internal set; }
        public bool Loop { get; internal set; }
        public float TrackTime { get; internal set; }
        public bool IsComplete { get { return !Loop && TrackTime >= Duration; } }
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { Animation = animationName, Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            return tracks.TryGetValue(trackIndex, out entry) ? entry : null;
        }

        internal void Update(float delta)
        {
            foreach (var pair in new List<KeyValuePair<int, TrackEntry>>(tracks))
            {
                pair.Value.TrackTime += delta;
                if (pair.Value.IsComplete) tracks.Remove(pair.Key);
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        [NonSerialized] Spine.AnimationState m_State;

        public Spine.AnimationState state { get { return m_State ?? (m_State = new Spine.AnimationState()); } }

        void Update() { state.Update(UnityEngine.Time.deltaTime); }
    }
}
