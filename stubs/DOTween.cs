// Plain stand-in for DOTween (DG.Tweening), which can't be had here: moves transforms frame by frame.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        internal Transform target;
        internal Vector3 from, to;
        internal float duration, elapsed;
        internal bool snapping, moveX = true, moveZ = true;
        internal TweenCallback onComplete;

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>Ends exactly on the target, rounded when snapping.</summary>
        internal bool Step(float deltaTime)
        {
            if (!target) return true;
            elapsed += deltaTime;
            float t = duration <= 0 ? 1 : System.Math.Min(1, elapsed / duration);
            Vector3 p = from + (to - from) * t;
            if (snapping) p = new Vector3((float)System.Math.Round(p.x), (float)System.Math.Round(p.y), (float)System.Math.Round(p.z));
            Vector3 now = target.position;
            target.position = new Vector3(moveX ? p.x : now.x, p.y, moveZ ? p.z : now.z);
            if (t < 1) return false;
            onComplete?.Invoke();
            return true;
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> running = new List<Tweener>();

        internal static Tweener Start(Transform target, Vector3 to, float duration, bool snapping)
        {
            var tween = new Tweener { target = target, from = target.position, to = to, duration = duration, snapping = snapping };
            running.Add(tween);
            return tween;
        }

        internal static void Step(float deltaTime)
        {
            foreach (Tweener tween in running.ToList())
            {
                bool done;
                try { done = tween.Step(deltaTime); }
                catch (System.Exception e) { Engine.LogException(e); done = true; }
                if (done) running.Remove(tween);
            }
        }

        internal static void Reset() => running.Clear();
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.Start(target, endValue, duration, snapping);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            Vector3 p = target.position;
            Tweener tween = DOTween.Start(target, new Vector3(p.x, endValue, p.z), duration, snapping);
            tween.moveX = tween.moveZ = false;
            return tween;
        }
    }
}
