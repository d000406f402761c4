using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One hidden-object item in the album: its picture is lit when collected and dark otherwise.
/// </summary>
public class CollectionItem : MonoBehaviour {

    private static readonly Color INACTIVE_COLOR = new Color(0f, 0f, 0f, 0.4f);

    public GameObject background;
    public Image icon;
    public GameObject highlight;

    private bool _isActive;

    public bool IsActive {
        get { return _isActive; }
        set {
            _isActive = value;
            icon.color = value ? new Color(1f, 1f, 1f, 1f) : INACTIVE_COLOR;
        }
    }

    /// <summary>
    /// Names the picture after the item id.
    /// </summary>
    public void SetItem(string id) {
        icon.gameObject.name = id;
    }

    /// <summary>
    /// Marks the item just found: the highlight shows and the item pulses once.
    /// </summary>
    public void Highlight() {
        highlight.SetActive(true);
        transform.DOScale(1.2f, 0.3f).SetEase(Ease.InOutQuad).SetLoops(2, LoopType.Yoyo);
    }

    public void Bounce() {
        transform.DOScale(1.3f, 0.15f).SetEase(Ease.OutQuad).SetLoops(2, LoopType.Yoyo);
    }

    private void OnDestroy() {
        transform.DOKill();
    }
}
