// Stand-in for the Unity engine's coroutines: Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class YieldInstruction {
    }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    // Resumes in the same frame, after LateUpdate.
    public sealed class WaitForEndOfFrame : YieldInstruction {
    }

    public sealed class Coroutine : YieldInstruction {
        internal readonly MonoBehaviour owner;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        int resumeFrame;
        double resumeTime;
        bool endOfFrame;
        Coroutine waitCoroutine;
        AsyncOperation waitOperation;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready(bool atEndOfFrame) {
            if (done || endOfFrame != atEndOfFrame) {
                return false;
            }
            return atEndOfFrame || (Time.frameCount >= resumeFrame && Time.timeValue >= resumeTime - 1e-6
                && (waitCoroutine == null || waitCoroutine.done)
                && (waitOperation == null || waitOperation.isDone));
        }

        // Runs the routine up to its next yield (nested IEnumerators run inside it).
        internal void Step() {
            endOfFrame = false;
            waitCoroutine = null;
            waitOperation = null;
            while (!done) {
                IEnumerator top = stack.Peek();
                bool moved;
                try {
                    moved = top.MoveNext();
                } catch (Exception e) {
                    Engine.ReportException(e);
                    done = true;
                    return;
                }
                if (done) {
                    return;
                }
                if (!moved) {
                    stack.Pop();
                    if (stack.Count == 0) {
                        done = true;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) {
                    stack.Push(nested);
                    continue;
                }
                resumeFrame = Time.frameCount + 1;
                resumeTime = 0;
                if (y is WaitForSeconds w) {
                    resumeFrame = 0;
                    resumeTime = Time.timeValue + w.seconds;
                } else if (y is WaitForEndOfFrame) {
                    endOfFrame = true;
                } else if (y is Coroutine c) {
                    resumeFrame = 0;
                    waitCoroutine = c;
                } else if (y is AsyncOperation op) {
                    resumeFrame = 0;
                    waitOperation = op;
                }
                return;
            }
        }
    }
}
