// Small working replacement for DOTween (DG.Tweening): scale and fill tweens with easing, advanced every frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only two eases exist here, while DOTween defines many more.
    /// </summary>
    public enum Ease { OutQuad, OutQuint }

    public class Tweener
    {
        Action<float> m_setter;
        float m_duration;
        float m_elapsed;
        Ease m_ease = Ease.OutQuad;
        bool m_unscaled;
        Action m_onComplete;

        internal Tweener(float duration, Action<float> setter)
        {
            m_duration = duration;
            m_setter = setter;
            TweenRunner.Add(this);
        }

        public Tweener SetEase(Ease ease) { m_ease = ease; return this; }
        public Tweener SetUpdate(bool isIndependentUpdate) { m_unscaled = isIndependentUpdate; return this; }
        public Tweener OnComplete(Action action) { m_onComplete = action; return this; }
        public void Kill() => TweenRunner.Remove(this);

        /// <summary>Advances one frame; true once the end value is set.</summary>
        internal bool __Step()
        {
            m_elapsed += m_unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            float t = Math.Min(1, m_elapsed / m_duration);
            m_setter(1 - (float)Math.Pow(1 - t, m_ease == Ease.OutQuint ? 5 : 2));
            if (t < 1)
                return false;
            m_onComplete?.Invoke();
            return true;
        }
    }

    /// <summary>The hidden behaviour that moves every tween each frame.</summary>
    class TweenRunner : MonoBehaviour
    {
        static List<Tweener> s_tweens = new List<Tweener>();
        static TweenRunner s_runner;

        internal static void Add(Tweener tweener)
        {
            if (!s_runner)
                s_runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            s_tweens.Add(tweener);
        }

        internal static void Remove(Tweener tweener) => s_tweens.Remove(tweener);

        void Update()
        {
            foreach (Tweener tweener in s_tweens.ToArray())
            {
                if (s_tweens.Contains(tweener) && tweener.__Step())
                    s_tweens.Remove(tweener);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.localScale;
            // Takes one float for all three axes; DOTween also offers a Vector3 overload.
            return new Tweener(duration, p => target.localScale = p < 1 ? from + (Vector3.one * endValue - from) * p : Vector3.one * endValue);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = target.fillAmount;
            return new Tweener(duration, p => target.fillAmount = p < 1 ? from + (endValue - from) * p : endValue);
        }
    }
}
