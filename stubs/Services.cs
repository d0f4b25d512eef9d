// Stand-in for Unity Ads (UnityEngine.Advertisements), Cinemachine's impulse source and DOTween's
// Image.DOColor: ads finish at once, impulses shake nothing, tweens run in the frame loop.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public interface IUnityAdsListener
    {
        void OnUnityAdsReady(string placementId);
        void OnUnityAdsDidError(string message);
        void OnUnityAdsDidStart(string placementId);
        void OnUnityAdsDidFinish(string placementId, ShowResult showResult);
    }

    /// <summary>Listeners are kept for the whole run until removed, as in Unity. A shown ad is watched to the end at once.</summary>
    public static class Advertisement
    {
        static readonly List<IUnityAdsListener> listeners = new List<IUnityAdsListener>();
        static bool initialized;

        public static void AddListener(IUnityAdsListener listener) => listeners.Add(listener);
        public static void RemoveListener(IUnityAdsListener listener) => listeners.Remove(listener);
        public static void Initialize(string gameId) => initialized = true;
        public static bool IsReady() => initialized;

        public static void Show(string placementId)
        {
            var all = listeners.ToArray();
            foreach (var l in all) l.OnUnityAdsDidStart(placementId);
            foreach (var l in all) l.OnUnityAdsDidFinish(placementId, ShowResult.Finished);
        }
    }
}

namespace Cinemachine
{
    /// <summary>Shakes a camera that nothing draws, so it does nothing.</summary>
    public class CinemachineCollisionImpulseSource : UnityEngine.MonoBehaviour
    {
        public void GenerateImpulse() { }
    }
}

namespace DG.Tweening
{
    using UnityEngine;
    using UnityEngine.UI;

    public delegate void TweenCallback();

    public class Tween
    {
        internal float delay, elapsed, duration;
        internal TweenCallback onComplete;
        internal bool started;
    }

    /// <summary>Moves an Image's colour from its colour when the delay is over to the end colour.</summary>
    public class Tweener : Tween
    {
        internal Image target;
        internal Color from, to;

        public Tweener SetDelay(float delay) { this.delay = delay; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        /// <summary>False once the tween is over (completed, or its image destroyed).</summary>
        internal bool Advance(float dt)
        {
            if (!target) return false;
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 1e-4f) return true;
                dt = Math.Max(0, -delay);
                delay = 0;
            }
            if (!started) { started = true; from = target.color; }
            elapsed += dt;
            bool over = elapsed >= duration - 1e-4f;
            target.color = over ? to : Color.Lerp(from, to, elapsed / duration);
            if (!over) return true;
            try { onComplete?.Invoke(); }
            catch (Exception e) { Messages.Report(e); }
            return false;
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Add(Tweener t) { tweens.Add(t); return t; }

        /// <summary>Once a frame, with the scaled deltaTime.</summary>
        internal static void Step(float dt)
        {
            foreach (var t in tweens.ToArray())
                if (!t.Advance(dt)) tweens.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOColor(this Image target, Color endValue, float duration) =>
            DOTween.Add(new Tweener { target = target, to = endValue, duration = duration });
    }
}
