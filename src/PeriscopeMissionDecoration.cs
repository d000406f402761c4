using DG.Tweening;
using UnityEngine;

public class PeriscopeMissionDecoration : MonoBehaviour {
    public float yOffset;
    public float movementDuration;
    public float idleDuration;

    private void Start() {
        var localPosition = transform.localPosition;
        // It starts lowered by yOffset, rises to its authored height, then sinks back to the start,
        // so each restart goes on from where the loop ended.
        localPosition.y -= yOffset;
        transform.localPosition = localPosition;
        var sequence = DOTween.Sequence();
        sequence.Append(transform.DOLocalMoveY(localPosition.y + yOffset, movementDuration).SetEase(Ease.InOutQuad));
        sequence.AppendInterval(idleDuration);
        sequence.Append(transform.DOLocalMoveY(localPosition.y, movementDuration).SetEase(Ease.InOutQuad));
        sequence.SetLoops(-1, LoopType.Restart);
    }
}
