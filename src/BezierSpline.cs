using UnityEngine;

/// <summary>
/// Cubic bezier curves joined end to end: points 0..3 make the first curve, 3..6 the second, and
/// so on. Points are in local space; the getters answer in world space.
/// </summary>
public class BezierSpline : MonoBehaviour {

    public Vector3[] points;

    public int controlPointCount {
        get { return points.Length; }
    }

    private int curveCount {
        get { return (points.Length - 1) / 3; }
    }

    public Vector3 GetControlPoint(int index) {
        return transform.TransformPoint(points[index]);
    }

    /// <summary>
    /// t from 0 to 1 runs over the whole spline, each curve taking an equal share of t.
    /// </summary>
    public Vector3 GetPoint(float t) {
        int i;
        if (t >= 1f) {
            t = 1f;
            i = points.Length - 4;
        } else {
            t = Mathf.Clamp01(t) * curveCount;
            i = (int)t;
            t -= i;
            i *= 3;
        }
        return transform.TransformPoint(Bezier.GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t));
    }
}
