using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays clones of the scenery prefabs end to end ahead of the camera as it moves toward negative x
/// (the way the vehicles drive), and removes the ones left far behind. The first element ends at
/// the spawner; clones are its children.
/// </summary>
public class SceneryElementSpawner : MonoBehaviour {

    public SceneryElement[] prefabs;
    public Camera viewCamera;
    /// <summary>
    /// How far beyond the camera's view scenery is laid and kept.
    /// </summary>
    public float margin = 5f;

    private List<SceneryElement> _spawned = new List<SceneryElement>();
    // The open edge of the laid scenery, in the spawner's local x.
    private float _edge;
    private bool _finished;

    private void Update() {
        float cameraX = transform.InverseTransformPoint(viewCamera.transform.position).x;
        float reach = viewCamera.orthographicSize * Screen.width / Screen.height + margin;

        while (!_finished && cameraX - _edge < reach) {
            var prefab = prefabs[Random.Range(0, prefabs.Length)];
            var element = Instantiate(prefab.gameObject).GetComponent<SceneryElement>();
            element.transform.SetParent(transform);
            element.transform.localPosition = new Vector3(NextX(element), 0, 0);
            element.gameObject.SetActive(true);
            _spawned.Add(element);
        }

        // An element is behind once its left edge has left the reach on the right.
        for (var i = _spawned.Count - 1; i >= 0; i--) {
            var element = _spawned[i];
            if (element.transform.localPosition.x - cameraX > reach) {
                _spawned.RemoveAt(i);
                Destroy(element.gameObject);
            }
        }
    }

    /// <summary>
    /// Returns where the element starts and moves the edge past it.
    /// </summary>
    private float NextX(SceneryElement element) {
        _edge -= element.width;
        return _edge;
    }

    /// <summary>
    /// Puts the given scene element next in line and stops spawning. Only its x changes.
    /// </summary>
    public void FinishWith(SceneryElement element) {
        var position = element.transform.position;
        position.x = transform.TransformPoint(new Vector3(NextX(element), 0, 0)).x;
        element.transform.position = position;
        element.gameObject.SetActive(true);
        _finished = true;
    }

    public void Finish() {
        _finished = true;
    }
}
