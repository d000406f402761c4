// Stand-in for DOTween Pro's DOTweenAnimation component: one local move set up on an object (by the host instead of the editor).
using UnityEngine;

namespace DG.Tweening {
    public class DOTweenAnimation : MonoBehaviour {
        public string id = "";
        public Vector3 endValueV3;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public bool autoPlay = true;

        Tween tween;

        void Start() {
            if (tween == null) {
                Create();
            }
        }

        void OnDestroy() {
            tween?.KillTween();
        }

        // Restarts every DOTweenAnimation with that id on this GameObject.
        public void DORestartById(string id) {
            foreach (var a in GetComponentsInChildren<DOTweenAnimation>(true)) {
                if (a.gameObject == gameObject && a.id == id) {
                    if (a.tween == null || a.tween.killed) {
                        a.Create();
                    }
                    a.tween.Restart();
                }
            }
        }

        void Create() {
            tween = transform.DOLocalMove(endValueV3, duration).SetEase(easeType);
            tween.autoKill = false;      // kept so that DORestartById can replay it
            tween.playing = autoPlay;
        }
    }
}
