// Stand-in for DOTween Pro's DOTweenAnimation component: one tween set up on an object (by the host instead of the editor).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
    public class DOTweenAnimation : MonoBehaviour {
        public enum AnimationType { Move, LocalMove, Rotate, Scale, Fade }

        public string id = "";
        public AnimationType animationType;
        public Component target;          // null: this object's transform (Fade: its SpriteRenderer or Graphic)
        public Vector3 endValueV3;        // Move, LocalMove, Rotate
        public float endValueFloat;       // Scale, Fade
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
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
            var tr = target != null ? target.transform : transform;
            switch (animationType) {
                case AnimationType.Move: tween = tr.DOMove(endValueV3, duration); break;
                case AnimationType.LocalMove: tween = tr.DOLocalMove(endValueV3, duration); break;
                case AnimationType.Rotate: tween = tr.DORotate(endValueV3, duration); break;
                case AnimationType.Scale: tween = tr.DOScale(endValueFloat, duration); break;
                default:
                    var sprite = target as SpriteRenderer ?? tr.GetComponent<SpriteRenderer>();
                    tween = sprite != null
                        ? sprite.DOFade(endValueFloat, duration)
                        : ShortcutExtensions.FadeGraphic(target as Graphic ?? tr.GetComponent<Graphic>(), endValueFloat, duration);
                    break;
            }
            tween.SetEase(easeType).SetLoops(loops, loopType).SetDelay(delay);
            tween.autoKill = false;      // kept so that DORestartById can replay it
            tween.playing = autoPlay;
        }
    }
}
