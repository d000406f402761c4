/*
 * Destroys its GameObject once secondsUntilRemove seconds have passed since Start.
 */
using UnityEngine;

public class TimedAutoDestroy : MonoBehaviour {
    public int secondsUntilRemove = -1;
    /// <summary>
    /// Stays -1 when the seconds are zero or negative, so the first FixedUpdate destroys the
    /// object.
    /// </summary>
    float _killTimeStamp = -1.0f;
    
	// Use this for initialization
	void Start() {
        if (secondsUntilRemove > 0)
        {
            _killTimeStamp = Time.time + secondsUntilRemove;
        }

	}

    void FixedUpdate () {
        if (Time.time > _killTimeStamp)
        {
            Destroy (gameObject);
        }
    }

}
