// Stand-in for Unity's MonoBehaviour (no real engine here): coroutines and Invoke run by Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float pSeconds) { Seconds = pSeconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator Routine;
        internal float WaitUntil = -1.0f;
        internal bool Done;
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always done in this stub; Unity reports true only once the operation has finished.
        /// </summary>
        public bool isDone { get { return true; } }
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal readonly List<(string Method, float Time)> Invokes = new List<(string, float)>();

        public Coroutine StartCoroutine(IEnumerator pRoutine)
        {
            var co = new Coroutine { Routine = pRoutine };
            Coroutines.Add(co);
            Advance(co);
            return co;
        }

        public void StopAllCoroutines() { foreach (Coroutine co in Coroutines) co.Done = true; }

        public void Invoke(string pMethod, float pTime) { Invokes.Add((pMethod, Time.time + pTime)); }

        /// Runs the coroutine to its next yield; what it yields decides when it goes on.
        internal void Advance(Coroutine pCo)
        {
            if (pCo.Done || FDestroyed) { pCo.Done = true; return; }
            bool more;
            try { more = pCo.Routine.MoveNext(); }
            catch { pCo.Done = true; throw; }
            if (!more) { pCo.Done = true; return; }
            object y = pCo.Routine.Current;
            // Anything yielded but WaitForSeconds resumes the next frame here, even a Coroutine,
            // which Unity would wait on until it ends.
            pCo.WaitUntil = y is WaitForSeconds w ? Time.time + w.Seconds : -1.0f;
        }

        /// One frame of this behaviour's coroutines and Invokes.
        internal void StepTimers()
        {
            foreach (Coroutine co in Coroutines.ToArray())
            {
                if (co.Done) continue;
                if (co.WaitUntil >= 0.0f && Time.time < co.WaitUntil) continue;
                Advance(co);
            }
            Coroutines.RemoveAll(c => c.Done);
            foreach (var inv in Invokes.ToArray())
            {
                int i = Invokes.IndexOf(inv);
                if (i < 0 || Time.time < inv.Time) continue;
                Invokes.RemoveAt(i);
                Call(inv.Method);
                if (FDestroyed) return;
            }
        }
    }
}
