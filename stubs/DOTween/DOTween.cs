// Stand-in for DG.Tweening.DOTween (DOTween): DOTween.To for float, Vector2 and Vector3, and the
// running tweens, advanced once per frame by Time.deltaTime after the scripts' updates
// (Host.AfterUpdate). The host's reset drops every tween.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static List<Tween> running = new List<Tween>();

        static DOTween()
        {
            Host.AfterUpdate += Update;
            Host.Resetting += () => running.Clear();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new ValueTweener<float>(null, getter, setter, endValue, duration, AddFloat, LerpFloat);
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return new ValueTweener<Vector2>(null, getter, setter, endValue, duration, (a, b) => a + b, (a, b, t) => a + (b - a) * t);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(null, getter, setter, endValue, duration, AddVector3, LerpVector3);
        }

        internal static float AddFloat(float a, float b)
        {
            return a + b;
        }

        internal static float LerpFloat(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        internal static Vector3 AddVector3(Vector3 a, Vector3 b)
        {
            return a + b;
        }

        internal static Vector3 LerpVector3(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
        }

        internal static void Add(Tween tween)
        {
            running.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            running.Remove(tween);
        }

        static void Update()
        {
            foreach (Tween tween in running.ToArray())
            {
                bool goesOn;
                try
                {
                    goesOn = tween.Step(Time.deltaTime);
                }
                catch (Exception)
                {
                    tween.killed = true;
                    running.Remove(tween);
                    throw;
                }
                if (!goesOn)
                {
                    running.Remove(tween);
                }
            }
        }
    }
}
