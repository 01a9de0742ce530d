// Stand-in for the Unity engine: MonoBehaviour with coroutines and Invoke, run by the Host's frame loop.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running coroutine: a stack of iterators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_WakeTime;
        internal int m_WakeFrame;
        internal bool m_Done;

        /// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
        internal void Step()
        {
            while (!m_Done)
            {
                var top = m_Stack.Peek();
                if (!top.MoveNext())
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { m_Done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { m_Stack.Push(nested); continue; }
                m_Wait = y;
                m_WakeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w) m_WakeTime = Time.time + w.m_Seconds;
                return;
            }
        }

        internal bool Due(bool endOfFrame)
        {
            switch (m_Wait)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= m_WakeTime - 1e-5f;
                case Coroutine c: return !endOfFrame && c.m_Done;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                default: return !endOfFrame && Time.frameCount >= m_WakeFrame;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started;

        /// <summary>Runs to the first yield at once; on an inactive object it logs an error and returns null.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"A coroutine cannot start on the inactive object {name}.");
                return null;
            }
            var co = new Coroutine { m_Owner = this };
            co.m_Stack.Push(routine);
            Host.s_Coroutines.Add(co);
            co.Step();
            if (co.m_Done) Host.s_Coroutines.Remove(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.m_Done = true;
            Host.s_Coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (var co in Host.s_Coroutines.Where(c => c.m_Owner == this).ToList()) StopCoroutine(co);
        }

        /// <summary>Calls the method of that name (private too) after the delay.</summary>
        public void Invoke(string methodName, float time)
        {
            Host.s_Invokes.Add(new Host.PendingInvoke { owner = this, method = methodName, time = Time.time + time });
        }

        public void CancelInvoke() => Host.s_Invokes.RemoveAll(i => i.owner == this);
    }
}
