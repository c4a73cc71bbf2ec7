// Stand-in for Unity's legacy Animation, AnimationClip, AnimationCurve and Keyframe: curves set a component's member each frame (headless engine stand-in).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>
    /// Hermite interpolation between keys with flat tangents, as Unity's for keys of time and value; constant before the first and after the last key.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe k0 = keys[i - 1], k1 = keys[i];
                if (time > k1.time) continue;
                float s = (time - k0.time) / (k1.time - k0.time), s2 = s * s, s3 = s2 * s;
                return (2 * s3 - 3 * s2 + 1) * k0.value + (-2 * s3 + 3 * s2) * k1.value;
            }
            return keys[keys.Length - 1].value;
        }
    }

    public sealed class AnimationClip : Object
    {
        sealed class Binding
        {
            public Type type;
            public string member;
            public AnimationCurve curve;
            public FieldInfo field;
            public PropertyInfo property;
        }

        readonly List<Binding> bindings = new List<Binding>();

        public bool legacy;

        /// <summary>
        /// The time of the last key of all curves.
        /// </summary>
        public float length
        {
            get
            {
                float end = 0f;
                foreach (Binding b in bindings)
                    if (b.curve.keys.Length > 0) end = Math.Max(end, b.curve.keys[b.curve.keys.Length - 1].time);
                return end;
            }
        }

        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            bindings.RemoveAll(b => b.type == type && b.member == propertyName);
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            if (curve != null)
                bindings.Add(new Binding { type = type, member = propertyName, curve = curve, field = type.GetField(propertyName, flags), property = type.GetProperty(propertyName, flags) });
        }

        /// <summary>
        /// Sets each curve's field or property on the component of its type on root (every path is the animated object's own).
        /// </summary>
        internal void Sample(Transform root, float time)
        {
            foreach (Binding b in bindings)
            {
                Component c = root.GetComponent(b.type);
                if (c == null) continue;
                float value = b.curve.Evaluate(time);
                if (b.field != null) b.field.SetValue(c, Convert.ChangeType(value, b.field.FieldType));
                else b.property?.SetValue(c, Convert.ChangeType(value, b.property.PropertyType));
            }
        }
    }

    /// <summary>
    /// Plays one clip at a time; it is sampled each frame after Update, the last time at its end.
    /// </summary>
    public sealed class Animation : Behaviour
    {
        public bool playAutomatically = true;
        Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        [NonSerialized] AnimationClip playing;
        [NonSerialized] double startTime;

        public bool isPlaying { get { return playing != null; } }

        public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }

        public bool Play(string animation)
        {
            AnimationClip clip;
            if (!clips.TryGetValue(animation, out clip) || clip == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            playing = clip;
            startTime = Time.timeD;
            clip.Sample(transform, 0f);
            return true;
        }

        void LateUpdate()
        {
            if (playing == null) return;
            float time = (float)(Time.timeD - startTime), length = playing.length;
            AnimationClip clip = playing;
            if (time >= length) playing = null;
            clip.Sample(transform, Math.Min(time, length));
        }
    }
}
