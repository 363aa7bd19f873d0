// Stands in for DOTween (DG.Tweening), the tween library: sequences, Transform.DOLocalMove and Image.DOFillAmount,
// with delays and update types. Tweens ease out (quadratic, DOTween's default ease) from the value read when they start.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// This stub has only Normal and Manual. DOTween also has Late and Fixed update types.
    /// </summary>
    public enum UpdateType
    {
        Normal,
        Manual
    }

    public abstract class Tween
    {
        internal float m_Delay;
        internal UpdateType m_UpdateType = UpdateType.Normal;
        internal bool m_IsIndependentUpdate;
        internal bool m_Complete;
        private float m_DelayLeft = -1f;

        /// <summary>Spends up to _Time on the tween and returns the time left over once it has completed.</summary>
        internal float Advance(float _Time)
        {
            if (m_DelayLeft < 0f)
            {
                m_DelayLeft = m_Delay;
            }
            if (m_DelayLeft > 0f)
            {
                float _Spent = Mathf.Min(m_DelayLeft, _Time);
                m_DelayLeft -= _Spent;
                _Time -= _Spent;
                if (m_DelayLeft > 0f)
                {
                    return 0f;
                }
            }
            return Play(_Time);
        }

        protected abstract float Play(float _Time);
    }

    public class Tweener : Tween
    {
        private readonly UnityEngine.Object m_Target;
        private readonly float m_Duration;
        private readonly Action m_Startup;
        private readonly Action<float> m_Apply;
        private bool m_Started;
        private float m_Elapsed;

        internal Tweener(UnityEngine.Object _Target, float _Duration, Action _Startup, Action<float> _Apply)
        {
            m_Target = _Target;
            m_Duration = _Duration;
            m_Startup = _Startup;
            m_Apply = _Apply;
        }

        protected override float Play(float _Time)
        {
            // A tween whose target was destroyed stops there.
            if (m_Target == null)
            {
                m_Complete = true;
                return _Time;
            }
            if (!m_Started)
            {
                m_Started = true;
                m_Startup();
            }
            m_Elapsed += _Time;
            if (m_Elapsed >= m_Duration)
            {
                m_Apply(1f);
                m_Complete = true;
                return m_Elapsed - m_Duration;
            }
            float _T = m_Elapsed / m_Duration;
            m_Apply(_T * (2f - _T));
            return 0f;
        }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> m_Tweens = new List<Tween>();
        private int m_Current;

        protected override float Play(float _Time)
        {
            while (m_Current < m_Tweens.Count)
            {
                Tween _Tween = m_Tweens[m_Current];
                _Time = _Tween.Advance(_Time);
                if (!_Tween.m_Complete)
                {
                    return 0f;
                }
                m_Current++;
            }
            m_Complete = true;
            return _Time;
        }
    }

    public static partial class DOTween
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            Sequence _Sequence = new Sequence();
            s_Tweens.Add(_Sequence);
            return _Sequence;
        }

        /// <summary>Advances the tweens set to UpdateType.Manual.</summary>
        public static void ManualUpdate(float _DeltaTime, float _UnscaledDeltaTime)
        {
            Update(true, _DeltaTime, _UnscaledDeltaTime);
        }

        internal static T Register<T>(T _Tween) where T : Tween
        {
            s_Tweens.Add(_Tween);
            return _Tween;
        }

        // Appended tweens are played by their sequence only.
        internal static void Nest(Tween _Tween)
        {
            s_Tweens.Remove(_Tween);
        }

        // Called by UnityEngine.Engine once a frame, after LateUpdate.
        internal static void EngineUpdate(float _DeltaTime, float _UnscaledDeltaTime)
        {
            // Normal tweens advance here, after LateUpdate. DOTween itself advances Normal tweens
            // in its Update pass, earlier in the frame.
            Update(false, _DeltaTime, _UnscaledDeltaTime);
        }

        private static void Update(bool _Manual, float _DeltaTime, float _UnscaledDeltaTime)
        {
            foreach (Tween _Tween in s_Tweens.ToArray())
            {
                if ((_Tween.m_UpdateType == UpdateType.Manual) != _Manual || _Tween.m_Complete)
                {
                    continue;
                }
                _Tween.Advance(_Tween.m_IsIndependentUpdate ? _UnscaledDeltaTime : _DeltaTime);
            }
            s_Tweens.RemoveAll(_Tween => _Tween.m_Complete);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T _Tween, float _Delay) where T : Tween
        {
            _Tween.m_Delay = _Delay;
            return _Tween;
        }

        /// <summary>True: advanced by unscaled time, ignoring Time.timeScale.</summary>
        public static T SetUpdate<T>(this T _Tween, bool _IsIndependentUpdate) where T : Tween
        {
            return SetUpdate(_Tween, UpdateType.Normal, _IsIndependentUpdate);
        }

        public static T SetUpdate<T>(this T _Tween, UpdateType _UpdateType, bool _IsIndependentUpdate = false) where T : Tween
        {
            _Tween.m_UpdateType = _UpdateType;
            _Tween.m_IsIndependentUpdate = _IsIndependentUpdate;
            return _Tween;
        }

        /// <summary>
        /// Plays _Tween after the sequence's previous ones, on the sequence's update: the update set on _Tween is not used.
        /// </summary>
        public static Sequence Append(this Sequence _Sequence, Tween _Tween)
        {
            DOTween.Nest(_Tween);
            _Sequence.m_Tweens.Add(_Tween);
            return _Sequence;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform _Target, Vector3 _EndValue, float _Duration)
        {
            Vector3 _Start = Vector3.zero;
            return DOTween.Register(new Tweener(_Target, _Duration,
                () => _Start = _Target.localPosition,
                _T => _Target.localPosition = _Start + (_EndValue - _Start) * _T));
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFillAmount(this Image _Target, float _EndValue, float _Duration)
        {
            float _Start = 0f;
            return DOTween.Register(new Tweener(_Target, _Duration,
                () => _Start = _Target.fillAmount,
                _T => _Target.fillAmount = _Start + (_EndValue - _Start) * _T));
        }
    }
}
