/*
 * A cubic Bézier curve set by four control points; Interpolate gives the point at t, p0 at 0 and
 * p3 at 1.
 */
using UnityEngine;

public struct PropCubicBezierCurve{
	public Vector3 p0;
	public Vector3 p1;
	public Vector3 p2;
	public Vector3 p3;

	public PropCubicBezierCurve(Vector3 point0, Vector3 point1, Vector3 point2, Vector3 point3){
		p0 = point0;
		p1 = point1;
		p2 = point2;
		p3 = point3;
	}

	/// <summary>
	/// t is not clamped, so values outside 0 to 1 extrapolate along the same cubic.
	/// </summary>
	public Vector3 Interpolate (float t) {
		// Blends two quadratic blends, which equals (1-t)³p0 + 3t(1-t)²p1 + 3t²(1-t)p2 + t³p3.
		return (1f - t) * new PropQuadraticBezierCurve(p0, p1, p2).Interpolate(t) + t * new PropQuadraticBezierCurve(p1, p2, p3).Interpolate(t);
	}
}
