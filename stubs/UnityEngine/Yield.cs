// Stand-in for Unity's yield instructions (UnityEngine): what a coroutine may yield to the PlayerLoop.
// WaitForSeconds waits game time, WaitForEndOfFrame resumes after LateUpdate, a Coroutine resumes its caller when it
// finishes, an AsyncOperation when it is done.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitFor;
        internal float resumeAt;
        internal int lastStepFrame;
        internal bool done;
        internal Coroutine() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal AsyncOperation(bool done) { isDone = done; }
        public bool isDone { get; internal set; }
    }
}
