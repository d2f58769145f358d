/*
 * Builds a chain of cubic Bézier segments from a flat point list or from a transform's children,
 * and evaluates the whole chain with one parameter t in [0,1]. Neighbouring segments share an
 * endpoint, so N segments need 3N+1 points. Interpolate gives each segment an equal share of t,
 * whatever its length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PropCubicBezierPath : PropPath{

	public PropCubicBezierPath (List<PropCubicBezierCurve> curves) {
		Curves = curves;
		CurveCount = curves.Count;
	}

	public PropCubicBezierPath (List<Vector3> points) {
		// With fewer than four points, Curves stays null and CurveCount stays 0, and Interpolate
		// then returns Vector3.zero.
		if (points == null || points.Count < 4) {
			return;
		}

		// Integer division drops points that do not complete a segment; for example, 6 points give
		// one segment built from points 0 to 3.
		CurveCount = (points.Count - 1) / 3;
		Curves = new List<PropCubicBezierCurve>(CurveCount);
		for (var i = 0; i < CurveCount; i++) {
			// This works out to 3*i, so each segment starts on the last point of the one before;
			// for example, i=2 uses points 6 to 9.
			var startPoint = i == 0 ? 0 : 4 * i + (i * -1);
			Curves.Add(new PropCubicBezierCurve(points[startPoint], points[startPoint + 1], points[startPoint + 2], points[startPoint + 3]));
		}
	}

	public PropCubicBezierPath (Transform path) {
		if (path == null || path.childCount < 4) {
			return;
		}

		CurveCount = (path.childCount - 1) / 3;
		Curves = new List<PropCubicBezierCurve>(CurveCount);
		for (var i = 0; i < CurveCount; i++) {
			var startPoint = i == 0 ? 0 : 4 * i + (i * -1);
			Curves.Add(new PropCubicBezierCurve(path.GetChild(startPoint).localPosition, path.GetChild(startPoint + 1).localPosition, path.GetChild(startPoint + 2).localPosition, path.GetChild(startPoint + 3).localPosition));
		}
	}

	public List<PropCubicBezierCurve> Curves { get; protected set; }

	public int CurveCount { get; protected set; }

	public override Vector3 Interpolate (float t) {
		if (CurveCount == 0) {
			return Vector3.zero;
		}

		// Values of t close to 0 or 1 return the stored first and last anchors directly.
		if (Mathf.Approximately(t, 0f)) {
			return Curves[0].p0;
		}

		if (Mathf.Approximately(t, 1f)) {
			return Curves[CurveCount - 1].p3;
		}

		// Example with 3 segments and t=0.5: i=floor(1.5)=1 and curve_t=0.5, which is the middle
		// of the second segment. Only i is clamped, so a t outside [0,1] is extrapolated on an end
		// segment.
		var i = Mathf.Clamp(Mathf.FloorToInt(CurveCount * t), 0, CurveCount - 1);
		var curve_t = CurveCount * t - i;
		return Curves[i].Interpolate(curve_t);
	}
}
