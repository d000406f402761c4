/*
 * Pulses the alert sprite's alpha between 0 and 0.6 forever, with a random period and start delay
 * for each light so their pulses are out of step.
 */
using DG.Tweening;
using UnityEngine;

public class AlertLight : MonoBehaviour {
    
    public SpriteRenderer alertImage;

    private void Awake() {
        if (alertImage != null) {
            Color color = alertImage.color;
            color.a = 0f;
            alertImage.color = color;
            alertImage.DOFade(0.6f, Random.Range(0.2f, 0.3f)).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic).SetDelay(Random.Range(0f, 0.5f));
        }
    }
}
