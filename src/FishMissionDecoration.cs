/*
 * Loops a decoration in a hop. It is first shifted left and down by half its distances, then rises
 * while drifting half of xDistance to the right, drops while drifting the rest, idles and starts
 * over.
 */
using DG.Tweening;
using UnityEngine;

public class FishMissionDecoration : MonoBehaviour {
    public float yDistance;
    public float xDistance;
    public float movementDuration;
    public float idleDuration;

    private void Start() {
        var localPosition = transform.localPosition;
        localPosition.x -= xDistance / 2;
        localPosition.y -= yDistance / 2;
        transform.localPosition = localPosition;
        var sequence = DOTween.Sequence();
        sequence.Append(transform.DOLocalMoveY(localPosition.y + yDistance, movementDuration / 2).SetEase(Ease.OutCubic));
        sequence.Insert(0, transform.DOLocalMoveX(localPosition.x + xDistance / 2, movementDuration / 2).SetEase(Ease.Linear));
        // For example, with yDistance 2 and an authored y of 0, it starts at -1, peaks at 1 and
        // drops to -3. Each X move is inserted alongside a Y move rather than after it.
        sequence.Append(transform.DOLocalMoveY(localPosition.y - yDistance, movementDuration / 2).SetEase(Ease.InCubic));
        sequence.Insert(movementDuration / 2, transform.DOLocalMoveX(localPosition.x + xDistance, movementDuration / 2).SetEase(Ease.Linear));
        sequence.AppendInterval(idleDuration);
        sequence.SetLoops(-1, LoopType.Restart);
    }
}
