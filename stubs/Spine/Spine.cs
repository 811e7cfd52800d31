// Stand-in for Spine (spine-csharp and spine-unity): one animation track timed from placeholder data
// in Resources/Spine/animations.json ({"<animation>": {"length": s, "events": {"Hit": s}}}; others 0.5 s, no events).
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Spine
{
    public class SlotData { }

    public class EventData
    {
        public string Name { get; internal set; }
    }

    public class Event
    {
        public EventData Data { get; internal set; }
        internal float time;
    }

    public class Animation
    {
        const float DefaultLength = 0.5f;
        static Dictionary<string, Animation> all;
        public string name;
        internal float duration = DefaultLength;
        internal readonly List<Event> events = new List<Event>();

        class Data
        {
            public float length = DefaultLength;
            public Dictionary<string, float> events = new Dictionary<string, float>();
        }

        internal static Animation Find(string name)
        {
            if (all == null)
            {
                all = new Dictionary<string, Animation>();
                var file = Resources.Load<TextAsset>("Spine/animations");
                if (file != null)
                    foreach (var pair in JsonConvert.DeserializeObject<Dictionary<string, Data>>(file.text))
                    {
                        var a = all[pair.Key] = new Animation { name = pair.Key, duration = pair.Value.length };
                        foreach (var e in pair.Value.events) a.events.Add(new Event { Data = new EventData { Name = e.Key }, time = e.Value });
                    }
            }
            if (!all.TryGetValue(name, out var found)) all[name] = found = new Animation { name = name };
            return found;
        }
    }

    public class AnimationStateData
    {
        public struct AnimationPair
        {
            public Animation a1, a2;
        }
    }

    public class TrackEntry
    {
        public Animation animation;
        internal bool loop;
        internal float time;
    }

    public delegate void TrackEntryDelegate(TrackEntry trackEntry);
    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    public class AnimationState
    {
        public event TrackEntryDelegate Start, Complete;
        public event TrackEntryEventDelegate Event;
        internal TrackEntry current;

        /// <summary>One track: the new entry replaces the current one and Start is raised at once.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // trackIndex is ignored and an unknown name yields a fresh animation, whereas
            // spine-csharp keeps a separate entry per track and throws ArgumentException for an
            // animation the skeleton data lacks.
            current = new TrackEntry { animation = Animation.Find(animationName), loop = loop };
            Start?.Invoke(current);
            return current;
        }

        /// <summary>Raises the events and Complete (each loop) passed in this step; stops if a handler changes animation.</summary>
        internal void Update(float delta)
        {
            var entry = current;
            if (entry == null) return;
            float last = entry.time, now = entry.time += delta, length = entry.animation.duration;
            int first = entry.loop ? (int)(last / length) : 0, end = entry.loop ? (int)(now / length) : 0;
            for (int k = first; k <= end; k++)
            {
                foreach (var e in entry.animation.events)
                {
                    float t = k * length + e.time;
                    if (last > t || t >= now) continue;
                    Event?.Invoke(entry, e);
                    if (current != entry) return;
                }
                float c = (k + 1) * length;
                if (last >= c || c > now) continue;
                Complete?.Invoke(entry);
                if (current != entry) return;
            }
        }
    }

    public class Skeleton
    {
        /// <summary>Stand-in member: the skin last set (skins are only remembered).</summary>
        public string SkinName { get; private set; }
        public void SetSkin(string skinName) => SkinName = skinName;
        /// <summary>
        /// Empty here, whereas spine-csharp resets every slot to its setup pose.
        /// </summary>
        public void SetSlotsToSetupPose() { }
    }
}

namespace Spine.Unity
{
    public class SkeletonRendererInstruction { }

    public class SkeletonAnimation : MonoBehaviour
    {
        public Skeleton skeleton { get; } = new Skeleton();
        public AnimationState state { get; } = new AnimationState();
        public string AnimationName => state.current?.animation.name;

        void Update() => state.Update(Time.deltaTime);
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        public Skeleton Skeleton { get; } = new Skeleton();
        public AnimationState AnimationState { get; } = new AnimationState();

        void Update() => AnimationState.Update(Time.deltaTime);
    }
}
