using DG.Tweening;
using UnityEngine;

public class PeriscopeMissionDecoration : MonoBehaviour {
    public float yOffset;
    public float movementDuration;
    public float idleDuration;

    private void Start() {
        var localPosition = transform.localPosition;
        // It starts lowered by yOffset, rises to its authored height, then dips to 2×yOffset below
        // it. Restart jumps from there back to the raised position.
        localPosition.y -= yOffset;
        transform.localPosition = localPosition;
        var sequence = DOTween.Sequence();
        sequence.Append(transform.DOLocalMoveY(localPosition.y + yOffset, movementDuration).SetEase(Ease.InOutQuad));
        sequence.AppendInterval(idleDuration);
        sequence.Append(transform.DOLocalMoveY(localPosition.y - yOffset, movementDuration).SetEase(Ease.InOutQuad));
        sequence.SetLoops(-1, LoopType.Restart);
    }
}
