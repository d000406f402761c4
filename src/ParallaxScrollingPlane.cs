/*
 * Moves a layer by a fraction of its root's horizontal travel: x = start + (rootX - rootStart) ×
 * followFactor. With followFactor 0.5, a root move of 10 shifts the layer 5.
 */
using UnityEngine;

public class ParallaxScrollingPlane : MonoBehaviour {
    public float followFactor;

    private float _xStart;
    private float _rootXStart;

    private void Awake() {
        _xStart = transform.position.x;
    }

    public void Init(float x) {
        _rootXStart = x;
    }

    public void OnPositionUpdated(float x) {
        var position = transform.position;
        position.x = _xStart + (x - _rootXStart) * followFactor;
        transform.position = position;
    }
}
