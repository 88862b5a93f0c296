// Stand-in for DOTween (DG.Tweening), which can't be had here: the tweens the game starts, with
// their eases, loops, ids and callbacks, advanced each frame by a hidden behaviour in the player
// loop, as DOTween's own component does in Unity.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InOutSine, InOutQuad, InOutCubic, InOutQuart, OutQuad, OutQuart, OutQuint, OutExpo, InOutFlash }

    public enum LoopType { Restart, Yoyo }

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public class Tween
    {
        internal object m_id;
        internal UnityEngine.Object m_target;
        internal float m_fDuration, m_fElapsed;
        internal Ease m_ease = Ease.OutQuad;
        internal int m_nLoops = 1;
        internal LoopType m_loopType;
        internal TweenCallback m_onComplete;
        internal bool m_bPlaying = true, m_bStarted, m_bLookAt;
        internal Action m_actStart;
        internal Action<float> m_actApply;
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static List<Tween> s_listTween = new List<Tween>();
        static TweenRunner s_runner;

        /// <summary>
        /// Does nothing in this stub. In DOTween, Init sets up the engine and applies the
        /// recycling, safe-mode and logging settings.
        /// </summary>
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { }

        public static void Kill(object id, bool complete)
        {
            foreach (Tween tween in s_listTween.FindAll(t => id.Equals(t.m_id)))
            {
                s_listTween.Remove(tween);
                if (complete)
                    Finish(tween);
            }
        }

        public static void Pause(object id)
        {
            s_listTween.ForEach(t => t.m_bPlaying &= !id.Equals(t.m_id));
        }

        public static void Play(object id)
        {
            s_listTween.ForEach(t => t.m_bPlaying |= id.Equals(t.m_id));
        }

        /// <summary>
        /// Only resets elapsed time and resumes play. It ignores includeDelay and changeDelayTo,
        /// which DOTween uses to replay or change the tween's delay.
        /// </summary>
        public static void Restart(object id, bool includeDelay, float changeDelayTo)
        {
            foreach (Tween tween in s_listTween.FindAll(t => id.Equals(t.m_id)))
            {
                tween.m_fElapsed = 0f;
                tween.m_bPlaying = true;
            }
        }

        // The start value is taken when the tween starts, on its first step.
        internal static T Add<T>(T tween, UnityEngine.Object target, float duration, Action start, Action<float> apply) where T : Tween
        {
            if (s_runner == null)
            {
                s_listTween.Clear();
                s_runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
            tween.m_target = target;
            tween.m_fDuration = duration;
            tween.m_actStart = start;
            tween.m_actApply = apply;
            s_listTween.Add(tween);
            return tween;
        }

        internal static void Step(float deltaTime)
        {
            foreach (Tween tween in s_listTween.ToArray())
            {
                if (tween.m_target == null)
                {
                    s_listTween.Remove(tween);
                    continue;
                }
                if (tween.m_bPlaying == false || s_listTween.Contains(tween) == false)
                    continue;
                if (tween.m_bStarted == false)
                {
                    tween.m_bStarted = true;
                    tween.m_actStart();
                }
                tween.m_fElapsed += deltaTime;
                if (tween.m_nLoops >= 0 && tween.m_fElapsed >= tween.m_fDuration * tween.m_nLoops)
                {
                    s_listTween.Remove(tween);
                    Finish(tween);
                    continue;
                }
                int nLoop = (int)(tween.m_fElapsed / tween.m_fDuration);
                float fPosition = tween.m_fElapsed / tween.m_fDuration - nLoop;
                if (tween.m_loopType == LoopType.Yoyo && nLoop % 2 == 1)
                    fPosition = 1f - fPosition;
                tween.m_actApply(Evaluate(tween.m_ease, fPosition));
            }
        }

        static void Finish(Tween tween)
        {
            bool bBack = tween.m_loopType == LoopType.Yoyo && tween.m_nLoops % 2 == 0;
            tween.m_actApply(bBack ? 0f : 1f);
            if (tween.m_onComplete != null)
                tween.m_onComplete();
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return (1f - (float)Math.Cos(Math.PI * t)) * 0.5f;
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.OutQuart: return 1f - (float)Math.Pow(1f - t, 4);
                case Ease.OutQuint: return 1f - (float)Math.Pow(1f - t, 5);
                case Ease.OutExpo: return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutFlash: return t - (float)(Math.Sin(4 * Math.PI * t) / (4 * Math.PI));
            }
            return 1f - (1f - t) * (1f - t);
        }

        static float InOut(float t, int nPower)
        {
            if (t < 0.5f)
                return (float)Math.Pow(2 * t, nPower) * 0.5f;
            return 1f - (float)Math.Pow(2 - 2 * t, nPower) * 0.5f;
        }
    }

    class TweenRunner : MonoBehaviour
    {
        void Update()
        {
            DOTween.Step(Time.deltaTime);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.m_ease = ease;
            return tween;
        }

        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween.m_nLoops = loops;
            tween.m_loopType = loopType;
            return tween;
        }

        public static T SetId<T>(this T tween, object id) where T : Tween
        {
            tween.m_id = id;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.m_onComplete = action;
            return tween;
        }

        public static TweenerCore<Vector3, Vector3[], PathOptions> SetLookAt(this TweenerCore<Vector3, Vector3[], PathOptions> tween, float lookAhead)
        {
            // Only sets a flag, and lookAhead is ignored: the stub always looks 0.01 of the
            // tween's progress ahead and turns the target about z alone. DOTween uses the
            // lookAhead it is given.
            tween.m_bLookAt = true;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float from, float to, float t)
        {
            return from + (to - from) * t;
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float fStart = 0f;
            return DOTween.Add(new Tweener(), target, duration, () => fStart = target.position.y, t =>
            {
                Vector3 position = target.position;
                position.y = Lerp(fStart, endValue, t);
                target.position = position;
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float fStart = 0f;
            return DOTween.Add(new Tweener(), target, duration, () => fStart = target.localPosition.x, t => target.localPosition.x = Lerp(fStart, endValue, t));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float fStart = 0f;
            return DOTween.Add(new Tweener(), target, duration, () => fStart = target.localPosition.y, t => target.localPosition.y = Lerp(fStart, endValue, t));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return DOTween.Add(new Tweener(), target, duration, () => start = target.eulerAngles, t => target.eulerAngles = start + (endValue - start) * t);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return DOTween.Add(new Tweener(), target, duration, () => start = target.localScale, t => target.localScale = start + (endValue - start) * t);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float fStart = 0f;
            return DOTween.Add(new Tweener(), target, duration, () => fStart = target.color.a, t => target.color.a = Lerp(fStart, endValue, t));
        }

        // A Catmull-Rom path from where the target stands through the points, in world space.
        public static TweenerCore<Vector3, Vector3[], PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode)
        {
            // pathType and pathMode are ignored, so a Linear path still curves here, unlike in
            // DOTween.
            Vector3[] points = new Vector3[path.Length + 1];
            path.CopyTo(points, 1);
            TweenerCore<Vector3, Vector3[], PathOptions> tween = new TweenerCore<Vector3, Vector3[], PathOptions>();
            return DOTween.Add(tween, target, duration, () => points[0] = target.position, t =>
            {
                Vector3 position = PathPoint(points, t);
                if (tween.m_bLookAt)
                {
                    Vector3 ahead = PathPoint(points, Math.Min(t + 0.01f, 1f)) - position;
                    if (ahead != Vector3.zero)
                        target.eulerAngles = new Vector3(0f, 0f, (float)(Math.Atan2(ahead.y, ahead.x) * 180 / Math.PI));
                }
                target.position = position;
            });
        }

        static Vector3 PathPoint(Vector3[] points, float t)
        {
            int nSegment = points.Length - 1;
            int n = Math.Min((int)(t * nSegment), nSegment - 1);
            float u = t * nSegment - n;
            Vector3 p0 = points[Math.Max(n - 1, 0)], p1 = points[n], p2 = points[n + 1], p3 = points[Math.Min(n + 2, nSegment)];
            return (p1 * 2f + (p2 - p0) * u + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (u * u) + (p1 * 3f - p0 - p2 * 3f + p3) * (u * u * u)) * 0.5f;
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener { }
}

namespace DG.Tweening.Plugins.Options
{
    public struct PathOptions { }
}
