using UnityEngine;

/// <summary>
/// One piece of mission scenery. It spans from its x to x + width (SplineToMeshGenerator sets the
/// width from its spline).
/// </summary>
public class SceneryElement : MonoBehaviour {
    public float width;
}
