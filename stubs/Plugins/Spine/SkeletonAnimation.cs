// Stand-in of the Spine runtime: no skeleton is drawn; the animation state remembers what plays on each track.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string Name;
    }

    public class TrackEntry
    {
        public Animation Animation = new Animation();
        public bool Loop;
        public float Delay;
    }

    public class Skeleton
    {
        public void SetToSetupPose()
        {
        }
    }

    public class AnimationState
    {
        private Dictionary<int, TrackEntry> m_current = new Dictionary<int, TrackEntry>();
        private Dictionary<int, TrackEntry> m_queued = new Dictionary<int, TrackEntry>();

        /// <summary>
        /// Any name is accepted here, while the Spine runtime throws for an animation the skeleton
        /// data lacks.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            m_queued.Remove(trackIndex);
            m_current[trackIndex] = NewEntry(animationName, loop, 0f);
            return m_current[trackIndex];
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            // Keeps one queued entry per track, so a second call replaces the first, where Spine
            // appends to a queue.
            m_queued[trackIndex] = NewEntry(animationName, loop, delay);
            return m_queued[trackIndex];
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            m_current.TryGetValue(trackIndex, out entry);
            return entry;
        }

        public void Update(float delta)
        {
            foreach (int track in new List<int>(m_queued.Keys))
            {
                TrackEntry entry = m_queued[track];
                entry.Delay -= delta;
                if (entry.Delay <= 0f)
                {
                    m_queued.Remove(track);
                    m_current[track] = entry;
                }
            }
        }

        private static TrackEntry NewEntry(string animationName, bool loop, float delay)
        {
            TrackEntry entry = new TrackEntry();
            entry.Animation.Name = animationName;
            entry.Loop = loop;
            entry.Delay = delay;
            return entry;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        private Skeleton m_skeleton;
        private AnimationState m_state;

        public Skeleton skeleton
        {
            get { return m_skeleton ?? (m_skeleton = new Skeleton()); }
        }

        public AnimationState state
        {
            get { return m_state ?? (m_state = new AnimationState()); }
        }

        private void Update()
        {
            state.Update(Time.deltaTime);
        }
    }
}
