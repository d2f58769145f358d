/*
 * Quadratic Bézier evaluated by blending p0 to p1 and p1 to p2 by t, then blending those two
 * results by t. For example, t=0.5 gives 0.25·p0 + 0.5·p1 + 0.25·p2.
 */
using UnityEngine;

public struct PropQuadraticBezierCurve{
	public Vector3 p0;
	public Vector3 p1;
	public Vector3 p2;

	public PropQuadraticBezierCurve(Vector3 point0, Vector3 point1, Vector3 point2){
		p0 = point0;
		p1 = point1;
		p2 = point2;
	}

	public Vector3 Interpolate (float t) {
		return (1f - t) * ((1f - t) * p0 + t * p1) + t * ((1f - t) * p1 + t * p2);
	}
}
