// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, coroutines, Invoke and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Engine behaviour base that hands coroutine starts, stops and delayed Invoke calls to
    /// EngineHost, which does the scheduling. Coroutine keeps a stack of enumerators plus wait
    /// state, and the yield instruction classes carry what a coroutine waits on.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            return EngineHost.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = EngineHost.CallForEnumerator(this, methodName, value);
            if (routine == null)
            {
                return null;
            }
            return EngineHost.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            EngineHost.StopCoroutines(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            EngineHost.AddInvoke(this, methodName, time);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal object m_wait;
        internal int m_waitFrame;
        internal double m_waitUntil;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone;

        public bool isDone
        {
            get { return m_isDone; }
        }

        internal void Complete()
        {
            m_isDone = true;
        }
    }
}
