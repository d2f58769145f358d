/*
 * Builds a polyline of linear segments from consecutive point pairs, from a list or from a
 * transform's children, so N points give N-1 segments that share endpoints. Interpolate spreads t
 * over the segments equally, whatever their lengths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PropLinearBezierPath : PropPath{

	public PropLinearBezierPath (List<PropLinearBezierCurve> curves) {
		Curves = curves;
		CurveCount = curves.Count;
	}

	public PropLinearBezierPath (List<Vector3> points) {
		// With fewer than two points, Curves stays null and CurveCount stays 0, and Interpolate
		// then returns Vector3.zero.
		if (points == null || points.Count < 2) {
			return;
		}

		CurveCount = points.Count - 1;
		Curves = new List<PropLinearBezierCurve>(CurveCount);
		for (var i = 0; i < CurveCount; i++) {
			Curves.Add(new PropLinearBezierCurve(points[i], points[i + 1]));
		}
	}

	public PropLinearBezierPath (Transform path) {
		if (path == null || path.childCount < 2) {
			return;
		}

		CurveCount = path.childCount - 1;
		Curves = new List<PropLinearBezierCurve>(CurveCount);
		for (var i = 0; i < CurveCount; i++) {
			Curves.Add(new PropLinearBezierCurve(path.GetChild(i).localPosition, path.GetChild(i + 1).localPosition));
		}
	}

	public List<PropLinearBezierCurve> Curves { get; protected set; }

	public int CurveCount { get; protected set; }

	public override Vector3 Interpolate (float t) {
		if (CurveCount == 0) {
			return Vector3.zero;
		}

		if (Mathf.Approximately(t, 0f)) {
			return Curves[0].p0;
		}

		if (Mathf.Approximately(t, 1f)) {
			return Curves[CurveCount - 1].p1;
		}

		// Example with 4 segments and t=0.6: i=floor(2.4)=2 and curve_t=0.4 on the third segment.
		var i = Mathf.Clamp(Mathf.FloorToInt(CurveCount * t), 0, CurveCount - 1);
		var curve_t = CurveCount * t - i;
		return Curves[i].Interpolate(curve_t);
	}
}
