/*
 * A straight segment from p0 to p1. It returns p0 at t=0 and p1 at t=1, and extrapolates outside
 * that range.
 */
using UnityEngine;

public struct PropLinearBezierCurve{
	public Vector3 p0;
	public Vector3 p1;

	public PropLinearBezierCurve(Vector3 point0, Vector3 point1){
		p0 = point0;
		p1 = point1;
	}

	public Vector3 Interpolate (float t) {
		return t * (p1 - p0) + p0;
	}
}
