// Stand-ins for third-party packages: DOTween (DG.Tweening), Spine's SkeletonAnimation (Spine.Unity), Chartboost
// (ChartboostSDK), and Unity's legacy WWW (a real HTTP GET).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, OutQuad }

    public enum LoopType { Restart, Yoyo }

    /// <summary>A running tween, advanced each frame in scaled time; it stops when its target is destroyed.</summary>
    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        internal int loopsDone;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool playing = true;
        internal bool killed;

        internal abstract void Apply(float t);
        internal abstract void Begin();
    }

    public sealed class Tweener : Tween
    {
        internal Func<Vector3> getter;
        internal Action<Vector3> setter;
        internal Vector3 endValue;
        private Vector3 startValue;
        private bool begun;

        internal override void Begin()
        {
            if (!begun)
            {
                begun = true;
                startValue = getter();
            }
        }

        internal override void Apply(float t)
        {
            Begin();
            setter(Vector3.LerpUnclamped(startValue, endValue, t));
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static void Reset() => tweens.Clear();

        internal static T Add<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        internal static void Update(float deltaTime)
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.killed || tween.target == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                if (!tween.playing)
                {
                    continue;
                }
                tween.elapsed += deltaTime;
                while (tween.playing && tween.elapsed >= tween.duration)
                {
                    tween.loopsDone++;
                    bool backwards = tween.loopType == LoopType.Yoyo && tween.loopsDone % 2 == 1;
                    if (tween.loops >= 0 && tween.loopsDone >= tween.loops)
                    {
                        tween.Apply(Eased(tween, backwards ? 0 : 1));
                        tween.playing = false;
                        tween.killed = true;
                        tween.onComplete?.Invoke();
                        break;
                    }
                    tween.elapsed -= tween.duration;
                    if (tween.duration <= 0)
                    {
                        break;
                    }
                }
                if (tween.playing)
                {
                    float t = tween.duration <= 0 ? 1 : tween.elapsed / tween.duration;
                    bool yoyoBack = tween.loopType == LoopType.Yoyo && tween.loopsDone % 2 == 1;
                    tween.Apply(Eased(tween, yoyoBack ? 1 - t : t));
                }
            }
        }

        private static float Eased(Tween tween, float t)
        {
            return tween.ease == Ease.Linear ? t : t * (2 - t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Back to the start values, paused.</summary>
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            // includeDelay is ignored in this stub, which has no delays; in DOTween it chooses
            // whether the rewind also covers the tween's delay.
            t.elapsed = 0;
            t.loopsDone = 0;
            t.playing = false;
            t.Apply(0);
        }
    }

    public static class ShortcutExtensions
    {
        private static Tweener To(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) =>
            DOTween.Add(new Tweener { target = target, getter = getter, setter = setter, endValue = endValue, duration = duration });

        /// <summary>
        /// snapping is ignored in this stub, unlike DOTween, which snaps the tweened values to
        /// whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            To(target, () => target.position, v => target.position = v, endValue, duration);

        /// <summary>
        /// snapping is ignored here as well, unlike DOTween.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            To(target, () => target.localScale, v => target.localScale = v, endValue, duration);
    }
}

namespace Spine.Unity
{
    /// <summary>Spine's skeleton animation component: only the animation name and loop flag are kept.</summary>
    public class SkeletonAnimation : MonoBehaviour
    {
        public bool loop;
        public float timeScale = 1;
        [SerializeField]
        private string _animationName = "";

        public string AnimationName { get => _animationName; set => _animationName = value; }
    }
}

namespace ChartboostSDK
{
    /// <summary>The Chartboost ads SDK's component: does nothing here.</summary>
    public class Chartboost : MonoBehaviour { }
}

namespace UnityEngine
{
    /// <summary>Unity's legacy WWW: a real HTTP GET in the background. isDone waits up to one frame's length of real
    /// time for the answer, so a frame-polling timeout measures about real seconds.</summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private readonly Task task;
        private string body;
        private string failure;

        public WWW(string url)
        {
            this.url = url;
            task = Fetch(url);
        }

        private async Task Fetch(string url)
        {
            try
            {
                using var response = await client.GetAsync(url, cancel.Token);
                body = await response.Content.ReadAsStringAsync(cancel.Token);
                if (!response.IsSuccessStatusCode)
                {
                    failure = $"{(int)response.StatusCode} {response.ReasonPhrase}";
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }

        public string url { get; }
        public bool isDone => task.Wait(TimeSpan.FromSeconds(Time.FrameLength));
        public string error => isDone ? failure : null;
        public string text => isDone ? body ?? "" : "";

        public void Dispose() => cancel.Cancel();
    }
}
