using UnityEngine;

/// <summary>
/// A static class that contains bezier curve drawing functions.
/// </summary>
public static class Bezier
{
	/// <summary>
	/// Get a Bezier Point that is parameterized between 0f and 1f
	/// </summary>
	/// <param name="p0">P0.</param>
	/// <param name="p1">P1.</param>
	/// <param name="p2">P2.</param>
	/// <param name="t">T.</param>
	public static Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, float t) {
		// Quadratic curve; at t = 0.5 the weights are 0.25, 0.5, 0.25.
		t = Mathf.Clamp01(t);
		float oneMinusT = 1f - t;
		return oneMinusT * oneMinusT * p0 + 2f * oneMinusT * t * p1 + t * t * p2;
	}
	
	/// <summary>
	/// Gets the first derivative.
	/// </summary>
	/// <returns>The first derivative.</returns>
	/// <param name="p0">P0.</param>
	/// <param name="p1">P1.</param>
	/// <param name="p2">P2.</param>
	/// <param name="t">T.</param>
	public static Vector3 GetFirstDerivative (Vector3 p0, Vector3 p1, Vector3 p2, float t) {
		// Unlike GetPoint, t is used as given, so values outside 0..1 extend the tangent.
		return 2f * (1f - t) * (p1 - p0) + 2f * t * (p2 - p1);
	}

	/// <summary>
	/// Get a Bezier Point that is parameterized between 0f and 1f
	/// </summary>
	/// <param name="p0">P0.</param>
	/// <param name="p1">P1.</param>
	/// <param name="p2">P2.</param>
	/// <param name="p3">P3.</param>
	/// <param name="t">T.</param>
	public static Vector3 GetPoint (
		Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t
		) {
		// Cubic curve; at t = 0.5 the weights are 0.125, 0.375, 0.375, 0.125, which sum to 1.
		t = Mathf.Clamp01(t);
		float oneMinusT = 1f - t;
		return
			oneMinusT * oneMinusT * oneMinusT * p0 +
			3f * oneMinusT * oneMinusT * t * p1 +
			3f * oneMinusT * t * t * p2 +
			t * t * t * p3;
	}

	
	public static Vector3 GetFirstDerivative (
		Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t
		) {
		t = Mathf.Clamp01(t);
		float oneMinusT = 1f - t;
		return
			3f * oneMinusT * oneMinusT * (p1 - p0) +
			6f * oneMinusT * t * (p2 - p1) +
			3f * t * t * (p3 - p2);
	}
}
