// Stand-in for UnityEngine's animation, renderers, particles and audio: Animator plays the clips
// the scene gives it and sends their events; nothing is drawn and no sound is played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length = 1;
        public bool loop;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    /// <summary>Plays the current clip (the first by default) and sends each event it passes.</summary>
    public class Animator : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        public float speed = 1;
        AnimationClip current;
        float time;
        int plays;
        List<string> trueBools = new List<string>();

        /// <summary>
        /// Bools are only stored and nothing reads them, so setting one never changes the clip,
        /// unlike Unity, where controller transitions can read parameters.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            trueBools.Remove(name);
            if (value) trueBools.Add(name);
        }

        /// <summary>Without a time, a state that is already playing goes on from where it is.</summary>
        public void Play(string stateName)
        {
            if (Current?.name != stateName) Play(stateName, 0, 0);
        }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            var clip = clips.FirstOrDefault(c => c.name == stateName);
            // An unknown state name is ignored silently here, while Unity logs that the state
            // could not be found.
            if (clip == null) return;
            current = clip;
            time = normalizedTime * clip.length;
            plays++;
        }

        public void Update(float deltaTime) => Advance(deltaTime * speed);

        AnimationClip Current => current ?? clips.FirstOrDefault();

        void Advance(float delta)
        {
            var clip = Current;
            if (clip == null || delta <= 0) return;
            current = clip;
            int play = plays;
            const float eps = 1e-4f;
            float from = time, to = time + delta;
            if (Math.Abs(to - clip.length) < eps) to = clip.length;
            bool wrapped = false;
            while (true)
            {
                float end = Math.Min(to, clip.length);
                time = end;
                foreach (var e in clip.events.OrderBy(e => e.time).ToArray())
                {
                    if ((wrapped ? e.time >= 0 : e.time > from + eps) && e.time <= end + eps)
                    {
                        gameObject.SendMessage(e.functionName);
                        if (plays != play || destroyed || !gameObject.activeInHierarchy) return;
                    }
                }
                if (!clip.loop || to <= clip.length || clip.length <= 0) return;
                to -= clip.length;
                from = 0;
                wrapped = true;
                time = 0;
            }
        }

        /// <summary>Once a frame: every enabled Animator on an active object advances by dt × speed.</summary>
        internal static void StepAll(float dt)
        {
            foreach (var go in Engine.objects.ToArray())
            {
                if (!Engine.Live(go)) continue;
                foreach (var c in go.components.ToArray())
                    if (c is Animator a && a.enabled && !a.destroyed && !a.markedForDestroy) a.Advance(dt * a.speed);
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public int positionCount;
        Vector3[] positions = new Vector3[0];
        public void SetPositions(Vector3[] positions) => this.positions = (Vector3[])positions.Clone();
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    /// <summary>isPlaying from Play until Pause; no sound is played.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float time;
        bool playing;
        /// <summary>
        /// Stays true until Pause, even with no clip or past a non-looping clip's end, unlike
        /// Unity, where isPlaying turns false when playback stops.
        /// </summary>
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Pause() => playing = false;
    }
}
