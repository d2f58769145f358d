/*
 * Edit-mode component that keeps quadratic control points and rebuilds a PropQuadraticBezierPath
 * from them in Awake, AddCurve and RemoveCurve. It draws the points, a curve sampled resolution
 * times and grey control lines as gizmos, offset by the transform's local position.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class PropQuadraticBezierPathBuilder : MonoBehaviour{
	public PropQuadraticBezierPath path;
	public List<Vector3> points = new List<Vector3>();
	public bool enableGizmos = true;
	public int resolution = 100;

	void Awake(){
		UpdatePath();
	}

	public void OnDrawGizmos () {
		if (!enableGizmos || path == null) {
			return;
		}

		var pos = transform.localPosition;
		var colorStart = Color.green;
		var colorEnd = Color.red;
		for (var i = 0; i < points.Count; i++) {
			Gizmos.color = Color.Lerp(colorStart, colorEnd, i / (float)(points.Count - 1));
			Gizmos.DrawSphere(points[i] + pos, 0.25f);
		}
		
		// Draws the curve by sampling t in steps of 1 / resolution, up to 1.
		var prevPoint = path.Interpolate(0f);
		for (int i = 1; i <= resolution; i++){
			var t = i / (float)resolution;
			var point = path.Interpolate(t);
			Gizmos.color = Color.Lerp(colorStart, colorEnd, t);
			Gizmos.DrawLine(prevPoint + pos, point + pos);
			prevPoint = point;
		}

		Gizmos.color = Color.gray;
		// For each segment, grey lines from p0 to p1 to p2 show the control polygon.
		for (int i = 0; i < path.CurveCount; i++){
			var curve = path.Curves[i];
			Gizmos.DrawLine(curve.p0 + pos, curve.p1 + pos);
			Gizmos.DrawLine(curve.p1 + pos, curve.p2 + pos);
		}
	}

	public void AddCurve() {
		if (path == null || path.CurveCount == 0){
			points.Add(Vector2.zero);
			points.Add(Vector3.one);
			points.Add(Vector3.one * 2f);
		} else {
			// The second Add reads the point just added, so the new handle is at last+(1,1,1) and
			// the new anchor at last+(2,2,2).
			points.Add(points[points.Count - 1] + Vector3.one);
			points.Add(points[points.Count - 1] + Vector3.one);
		}

		UpdatePath();
	}

	public void RemoveCurve() {
		if (path == null || path.CurveCount == 0){
			return;
		}

		// Removing the only segment clears all three points. Otherwise the two points added for
		// the last segment are dropped.
		if (path.CurveCount == 1){
			points.Clear();
		} else {
			points.RemoveAt(points.Count - 1);
			points.RemoveAt(points.Count - 1);
		}

		UpdatePath();
	}

	public void UpdatePath () {
		path = new PropQuadraticBezierPath(points);
	}
}
