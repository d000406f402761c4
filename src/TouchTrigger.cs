using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// A simple Collider event trigger.
/// </summary> 
public class TouchTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	private Collider2D _collider;

	/// <summary>
	/// Set public event with "+" in the editor.
	/// </summary>
	public UnityEvent onTouchEvent;

	public UnityEvent onTouchReleasedEvent;

	void Awake() {
		_collider = GetComponent<Collider2D>();
		if (_collider == null) {
			Debug.LogWarningFormat ("[TouchTrigger] Collider2D missing on object {0}", gameObject.name);
		}
	}

	/// <summary>
	/// The EventSystem sends this; for a 2D collider the camera needs a Physics2DRaycaster.
	/// </summary>
	public void OnPointerDown (PointerEventData eventData) {
	    onTouchEvent.Invoke();
	}

	/// <summary>
	/// This goes to the object that got the press, even if the release happens elsewhere.
	/// </summary>
	public void OnPointerUp(PointerEventData eventData) {
	    onTouchReleasedEvent.Invoke();
	}

}
