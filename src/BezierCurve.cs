using UnityEngine;

/// <summary>
/// A component that draws a bezier curve. A series of points defines the shape of the curve
/// </summary>
public class BezierCurve : MonoBehaviour {
	/// <summary>
	/// The set of control points for the curve
	/// </summary>
	public Vector3[] points;

	/// <summary>
	/// Gets the point on the curve (in global space) for the specified t. t is between 0 and 1
	/// </summary>
	/// <returns>The point.</returns>
	/// <param name="t">T.</param>
	public Vector3 GetPoint (float t) {
		// Needs at least four points; only points 0 to 3 are used, and they are in local space.
		return transform.TransformPoint(Bezier.GetPoint(points[0], points[1], points[2], points[3], t));
	}
	
	/// <summary>
	/// Gets the velocity (in global space) for the specified t. t is between 0 and 1
	/// </summary>
	/// <returns>The velocity.</returns>
	/// <param name="t">T.</param>
	public Vector3 GetVelocity (float t) {
		// Subtracting the transformed origin keeps rotation and scale but drops translation, so
		// the result is a direction vector.
		return transform.TransformPoint(
			Bezier.GetFirstDerivative(points[0], points[1], points[2], points[3], t)
			) - transform.position;
	}

	/// <summary>
	/// Gets the direction along the Bezier curve given the specified t. t is between 0 and 1
	/// </summary>
	/// <returns>The direction.</returns>
	/// <param name="t">T.</param>
	public Vector3 GetDirection (float t) {
		return GetVelocity(t).normalized;
	}
	
	/// <summary>
	/// Resets the points to their original values.
	/// </summary>
	public void Reset () {
		// Called by Unity when the component is added or reset in the editor; it gives a straight
		// line along local x from 1 to 4.
		points = new Vector3[] {
			new Vector3(1f, 0f, 0f),
			new Vector3(2f, 0f, 0f),
			new Vector3(3f, 0f, 0f),
			new Vector3(4f, 0f, 0f)
		};
	}
}
