/*
 * Feeds its own x to each plane: the starting x in Awake as the reference, and the current x in
 * LateUpdate, after the frame's Update movement.
 */
using UnityEngine;

public class ParallaxScrollingRoot : MonoBehaviour {
    public ParallaxScrollingPlane[] planes;

    private void Awake() {
        for (var i = 0; i < planes.Length; i++) {
            planes[i].Init(transform.position.x);
        }
    }

    private void LateUpdate() {
        for (var i = 0; i < planes.Length; i++) {
            planes[i].OnPositionUpdated(transform.position.x);
        }
    }
}
