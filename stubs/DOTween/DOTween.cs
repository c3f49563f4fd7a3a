// Stand-in of DOTween (not DOTween's code): linear tweens of a Transform's position, stepped each
// frame in scaled time by a hidden object that survives scene loads.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType
    {
        Yoyo,
    }

    public enum Ease
    {
        Linear,
    }

    public class Tween
    {
        internal Transform target;
        internal Vector3 from;
        internal Vector3 to;
        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        internal float shake;

        /// <summary>Moves the target for this frame; false once the tween is over.</summary>
        internal bool Step(float deltaTime)
        {
            if (target == null) return false;
            elapsed += deltaTime;
            bool lastLoop = loops >= 0 && elapsed >= duration * loops - 1e-6f;
            int loop = duration > 0 ? (int)(elapsed / duration) : 0;
            float t = lastLoop ? 1 : (elapsed - loop * duration) / duration;
            if (!lastLoop && loop % 2 == 1) t = 1 - t;
            if (lastLoop && loops % 2 == 0) t = 0;
            Vector3 position = Vector3.Lerp(from, to, t);
            if (shake > 0 && !lastLoop)
                position = position + new Vector3(Random.Shared.NextSingle() * 2 - 1, Random.Shared.NextSingle() * 2 - 1) * shake;
            target.position = position;
            return !lastLoop;
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
                if (!tween.Step(Time.deltaTime)) tweens.Remove(tween);
        }
    }

    public static class DOTween
    {
        static DOTweenComponent runner;

        internal static Tween Add(Transform target, Vector3 to, float duration, float shake)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            Tween tween = new Tween { target = target, from = target.position, to = to, duration = duration, shake = shake };
            runner.tweens.Add(tween);
            return tween;
        }

        /// <summary>Stops every tween where it is; returns how many there were.</summary>
        public static int KillAll()
        {
            if (runner == null) return 0;
            int count = runner.tweens.Count;
            runner.tweens.Clear();
            return count;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, endValue, duration, 0);
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            Vector3 p = target.position;
            return DOTween.Add(target, new Vector3(p.x, endValue, p.z), duration, 0);
        }

        /// <summary>Shakes around the start, up to strength away, and ends where it began.</summary>
        public static Tween DOShakePosition(this Transform target, float duration, float strength)
        {
            return DOTween.Add(target, target.position, duration, strength);
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>-1 loops forever; Yoyo plays every other loop backwards.</summary>
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween.loops = loops;
            return tween;
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            return tween;
        }
    }
}
