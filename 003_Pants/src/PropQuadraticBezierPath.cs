/*
 * Builds a chain of quadratic Bézier segments that share endpoints, from a point list or from a
 * transform's children, so N segments use 2N+1 points. Interpolate gives each segment an equal
 * share of t in [0,1] and returns exact anchors at the two ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PropQuadraticBezierPath : PropPath{

	public PropQuadraticBezierPath (List<PropQuadraticBezierCurve> curves) {
		Curves = curves;
		CurveCount = curves.Count;
	}

	public PropQuadraticBezierPath (List<Vector3> points) {
		// With fewer than three points, Curves stays null and CurveCount stays 0, and Interpolate
		// then returns Vector3.zero.
		if (points == null || points.Count < 3) {
			return;
		}

		CurveCount = (points.Count - 1) / 2;
		Curves = new List<PropQuadraticBezierCurve>(CurveCount);
		for (var i = 0; i < CurveCount; i++) {
			// This works out to 2*i; for example, segment 1 uses points 2 to 4. With an even count
			// the last point is left out, so 4 points give one segment.
			var startPoint = i == 0 ? 0 : 3 * i + (i * -1);
			Curves.Add(new PropQuadraticBezierCurve(points[startPoint], points[startPoint + 1], points[startPoint + 2]));
		}
	}

	public PropQuadraticBezierPath (Transform path) {
		if (path == null || path.childCount < 3) {
			return;
		}

		CurveCount = (path.childCount - 1) / 2;
		Curves = new List<PropQuadraticBezierCurve>(CurveCount);
		for (var i = 0; i < CurveCount; i++) {
			var startPoint = i == 0 ? 0 : 3 * i + (i * -1);
			Curves.Add(new PropQuadraticBezierCurve(path.GetChild(startPoint).localPosition, path.GetChild(startPoint + 1).localPosition, path.GetChild(startPoint + 2).localPosition));
		}
	}

	public List<PropQuadraticBezierCurve> Curves { get; protected set; }

	public int CurveCount { get; protected set; }

	public override Vector3 Interpolate (float t) {
		if (CurveCount == 0) {
			return Vector3.zero;
		}

		if (Mathf.Approximately(t, 0f)) {
			return Curves[0].p0;
		}

		if (Mathf.Approximately(t, 1f)) {
			return Curves[CurveCount - 1].p2;
		}

		// Example with 2 segments and t=0.75: i=1 and curve_t=0.5.
		var i = Mathf.Clamp(Mathf.FloorToInt(CurveCount * t), 0, CurveCount - 1);
		var curve_t = CurveCount * t - i;
		return Curves[i].Interpolate(curve_t);
	}
}
