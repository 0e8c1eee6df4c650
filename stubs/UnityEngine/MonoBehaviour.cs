// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, coroutines, Invoke and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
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
            return EngineHost.StartCoroutine(this, routine, null);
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
            return EngineHost.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineHost.StopCoroutines(this, c => ReferenceEquals(c.m_root, routine));
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineHost.StopCoroutines(this, c => ReferenceEquals(c, routine));
        }

        public void StopCoroutine(string methodName)
        {
            EngineHost.StopCoroutines(this, c => c.m_methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            EngineHost.StopCoroutines(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            EngineHost.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            EngineHost.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineHost.CancelInvoke(this, methodName);
        }

        public bool IsInvoking()
        {
            return EngineHost.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return EngineHost.IsInvoking(this, methodName);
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
        internal IEnumerator m_root;
        internal string m_methodName;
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
        internal float m_progress;

        public bool isDone
        {
            get { return m_isDone; }
        }

        public float progress
        {
            get { return m_isDone ? 1f : m_progress; }
        }

        public bool allowSceneActivation { get; set; } = true;

        public int priority { get; set; }

        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            m_isDone = true;
            m_progress = 1f;
            Action<AsyncOperation> handler = completed;
            if (handler != null)
            {
                handler(this);
            }
        }
    }
}
