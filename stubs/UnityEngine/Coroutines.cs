// Stand-in for the Unity engine's coroutines: Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame.
using System;
using System.Collections;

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
        readonly IEnumerator routine;
        int resumeFrame;
        double resumeTime;
        bool endOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready(bool atEndOfFrame) {
            if (done || endOfFrame != atEndOfFrame) {
                return false;
            }
            return atEndOfFrame || (Time.frameCount >= resumeFrame && Time.timeValue >= resumeTime - 1e-6);
        }

        // Runs the routine up to its next yield.
        internal void Step() {
            endOfFrame = false;
            bool moved;
            try {
                moved = routine.MoveNext();
            } catch (Exception e) {
                Engine.ReportException(e);
                done = true;
                return;
            }
            if (done) {
                return;
            }
            if (!moved) {
                done = true;
                return;
            }
            // Any other yielded value, a Coroutine included, resumes the next frame; Unity waits
            // for a yielded Coroutine to finish first.
            object y = routine.Current;
            resumeFrame = Time.frameCount + 1;
            resumeTime = 0;
            if (y is WaitForSeconds w) {
                resumeFrame = 0;
                resumeTime = Time.timeValue + w.seconds;
            } else if (y is WaitForEndOfFrame) {
                endOfFrame = true;
            }
        }
    }
}
