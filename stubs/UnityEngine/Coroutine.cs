// Stand-in for Unity's coroutines: Coroutine, YieldInstruction, WaitForSecondsRealtime, WaitForEndOfFrame.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSecondsRealtime(float _Time) { m_Seconds = _Time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        private enum Wait { NextFrame, RealTime, EndOfFrame, Routine }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator   m_Routine;
        internal bool                   m_Done;
        private  Wait                   m_Wait;
        private  int                    m_Frame;
        private  double                 m_Until;
        private  Coroutine              m_Awaited;

        internal Coroutine(MonoBehaviour _Owner, IEnumerator _Routine)
        {
            m_Owner = _Owner;
            m_Routine = _Routine;
        }

        internal void Stop() { m_Done = true; }

        /// <summary>Ends the routine; a coroutine yielding on this one resumes at once, as in Unity.</summary>
        private void Finish()
        {
            m_Done = true;
            foreach (Coroutine l_Waiter in Engine.s_Coroutines.ToArray())
            {
                if (l_Waiter.m_Done || l_Waiter.m_Wait != Wait.Routine || l_Waiter.m_Awaited != this) continue;
                if (l_Waiter.m_Owner.m_Destroyed || !l_Waiter.m_Owner.m_GameObject.activeInHierarchy) continue;
                l_Waiter.Step();
            }
        }

        internal bool IsReady(bool _EndOfFrame)
        {
            if (_EndOfFrame) return m_Wait == Wait.EndOfFrame;
            switch (m_Wait)
            {
                case Wait.NextFrame:  return Time.s_FrameCount > m_Frame;
                case Wait.RealTime:   return Time.s_FrameCount > m_Frame && Time.unscaledTime + 1e-6 >= m_Until;
                case Wait.Routine:    return m_Awaited.m_Done;
                default:              return false;
            }
        }

        /// <summary>Runs the routine to its next yield and records what it waits for.</summary>
        internal void Step()
        {
            bool l_More;
            try
            {
                l_More = m_Routine.MoveNext();
            }
            catch (Exception l_Exception)
            {
                Engine.ReportException(l_Exception, m_Owner);
                Finish();
                return;
            }
            if (!l_More || m_Done)
            {
                Finish();
                return;
            }
            m_Frame = Time.s_FrameCount;
            object l_Current = m_Routine.Current;
            switch (l_Current)
            {
                case WaitForSecondsRealtime l_Wait:
                    m_Wait = Wait.RealTime;
                    // Time.unscaledTime here counts frames at 1/60 s each, where Unity uses real
                    // elapsed time. A WaitForSecondsRealtime(0.5) yielded in frame 100 sets
                    // m_Until to 100/60 + 0.5, so it is ready from frame 130 on.
                    m_Until = Time.unscaledTime + l_Wait.m_Seconds;
                    break;
                case WaitForEndOfFrame _:
                    m_Wait = Wait.EndOfFrame;
                    break;
                case Coroutine l_Other:
                    m_Wait = l_Other.m_Done ? Wait.NextFrame : Wait.Routine;
                    m_Awaited = l_Other;
                    break;
                case IEnumerator l_Nested:
                    Coroutine l_Child = m_Owner.StartCoroutine(l_Nested);
                    m_Wait = l_Child == null || l_Child.m_Done ? Wait.NextFrame : Wait.Routine;
                    m_Awaited = l_Child;
                    break;
                default:
                    m_Wait = Wait.NextFrame;
                    break;
            }
        }
    }
}
