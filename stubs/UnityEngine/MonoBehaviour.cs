// Stand-in for Unity's MonoBehaviour and coroutines, not the engine.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            coroutine.MoveNext();
            if (!coroutine.Finished) Engine.AddCoroutine(coroutine);
            return coroutine;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _Seconds;

        public WaitForSeconds(float seconds)
        {
            _Seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _Owner;
        readonly IEnumerator _Routine;
        int _ResumeFrame;
        float _ResumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _Owner = owner;
            _Routine = routine;
        }

        internal bool Finished { get; private set; }

        internal bool Ready
        {
            get { return Time.frameCount >= _ResumeFrame && Time.time >= _ResumeTime; }
        }

        internal void MoveNext()
        {
            bool more;
            try
            {
                more = _Routine.MoveNext();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                Finished = true;
                return;
            }
            object current = _Routine.Current;
            _ResumeFrame = Time.frameCount + 1;
            // Any yielded value other than WaitForSeconds, including a Coroutine or a nested
            // IEnumerator, waits just one frame here, whereas Unity waits until the nested routine
            // has finished.
            _ResumeTime = current is WaitForSeconds wait ? Time.time + wait._Seconds : 0f;
        }
    }
}
