// Stand-in for Unity's Animator, AudioSource and AudioClip (and the LineRenderer and AudioMixer
// types the scripts name). Nothing is drawn or heard: an Animator keeps its named bools, state and
// IK look-at values and calls OnAnimatorIK each frame; an AudioSource prints a line naming each
// clip it plays, the stand-in for a speaker.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string state = "";
        public Vector3 lookAtPosition;
        public float lookAtWeight, bodyWeight, headWeight, eyesWeight;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void CrossFade(string stateName, float normalizedTransitionDuration) => state = stateName;
        public void SetLookAtPosition(Vector3 position) => lookAtPosition = position;
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight)
        {
            lookAtWeight = weight; this.bodyWeight = bodyWeight; this.headWeight = headWeight; this.eyesWeight = eyesWeight;
        }
        internal override void EngineFrame(float dt)
        {
            if (enabled) Engine.Send(gameObject, "OnAnimatorIK", 0);
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        [NonSerialized] bool playing, paused;
        [NonSerialized] float played;

        /// <summary>Setting another clip stops the one playing.</summary>
        public AudioClip clip
        {
            get => m_Clip;
            set { if (value != m_Clip) { m_Clip = value; playing = false; paused = false; } }
        }
        public bool isPlaying => playing && !paused;
        public void Play()
        {
            playing = true; paused = false; played = 0;
            Debug.Log($"[sound] {m_Clip?.name} ({gameObject.name})");
        }
        public void PlayOneShot(AudioClip oneShot) => Debug.Log($"[sound] {oneShot?.name} ({gameObject.name})");
        public void Pause() { if (playing) paused = true; }
        public void UnPause() => paused = false;
        internal override void EngineFrame(float dt)
        {
            if (isPlaying && (m_Clip == null || (played += Time.unscaledDeltaTime) >= m_Clip.length)) playing = false;
        }
    }

    public class LineRenderer : Component { }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
