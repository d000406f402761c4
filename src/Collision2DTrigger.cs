/*
 * Forwards 2D physics contacts to inspector events. Entering a trigger or a collision raises
 * onCollision, and leaving either raises onCollisionExit, so listeners cannot tell the two kinds
 * apart.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Collision2DTrigger : MonoBehaviour
{
    public UnityEvent onCollision;
    public UnityEvent onCollisionExit;

    void OnTriggerEnter2D(Collider2D other) {
        onCollision.Invoke();
    }

    void OnCollisionEnter2D(Collision2D coll) {
        onCollision.Invoke();
    }

    void OnCollisionExit2D(Collision2D coll) {
        onCollisionExit.Invoke();
    }

    void OnTriggerExit2D(Collider2D other)
    {
        onCollisionExit.Invoke();
    }
}
