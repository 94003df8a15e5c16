// Stand-in for UnityEngine.MonoBehaviour and its coroutines; the Host calls the lifecycle methods by name.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;
        internal bool isEnabled;

        internal override void Attach(GameObject owner)
        {
            base.Attach(owner);
            awoken = started = isEnabled = false;
        }

        /// <summary>
        /// Runs the routine at once up to its first yield, as Unity does.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var routine = (IEnumerator)Host.Send(this, methodName, value);
            return routine == null ? null : Host.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Host.StopCoroutines(this, methodName);
        }

        public void StopAllCoroutines()
        {
            Host.StopCoroutines(this, null);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator routine;
        internal bool stopped;
        internal bool atEndOfFrame;
        internal float resumeTime;
        internal int resumeFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
