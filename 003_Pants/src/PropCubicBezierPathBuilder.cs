/*
 * Edit-mode component that keeps a flat list of cubic control points and rebuilds a
 * PropCubicBezierPath from it in Awake, AddCurve and RemoveCurve. It draws the points, a sampled
 * curve and grey handle lines as gizmos, offset by the transform's local position. MovePoint
 * changes the point list but does not rebuild the path, so callers must call UpdatePath
 * afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class PropCubicBezierPathBuilder : MonoBehaviour{
	public PropCubicBezierPath path;
	public List<Vector3> points = new List<Vector3>();
	public bool lockHandles = true;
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
			// The colour runs from green on the first point to red on the last.
			Gizmos.color = Color.Lerp(colorStart, colorEnd, i / (float)(points.Count - 1));
			Gizmos.DrawSphere(points[i] + pos, 0.25f);
		}

		Debug.Log("test");


		
		var prevPoint = path.Interpolate(0f);
		// Samples t in steps of 1 / resolution, up to 1, and joins each sample to the previous one.
		for (int i = 1; i <= resolution; i++){
			Debug.Log("Draw" + i);
			var t = i / (float)resolution;
			var point = path.Interpolate(t);
			Gizmos.color = Color.Lerp(colorStart, colorEnd, t);
			Gizmos.DrawLine(prevPoint + pos, point + pos);
			prevPoint = point;
		}

		Gizmos.color = Color.gray;
		// For each segment, grey lines join each anchor to its handle.
		for (int i = 0; i < path.CurveCount; i++){
			var curve = path.Curves[i];
			Gizmos.DrawLine(curve.p0 + pos, curve.p1 + pos);
			Gizmos.DrawLine(curve.p2 + pos, curve.p3 + pos);
		}
	}

	public void MovePoint(int index, Vector3 point){
		if (points[index] == point){
			return;
		}

		var delta = point - points[index];
		points[index] = point;

		if (!lockHandles){
			return;
		}

		// The value is 0 for an anchor, 1 for the handle after an anchor and 2 for the handle
		// before the next anchor.
		var pointType = index % 3;
		// Moving a first handle mirrors the move onto the handle on the other side of its anchor.
		// For example, moving point 4 by (1,0,0) moves point 2 by (-1,0,0).
		if (pointType == 1 && index - 2 > 0){
			points[index - 2] = points[index - 2] + (delta * -1f);
		} else if (pointType == 2 && index + 2 < points.Count){
			points[index + 2] = points[index + 2] + (delta * -1f);
		}
		// Moving an anchor drags the handles on either side of it by the same delta.
		if (pointType == 0 || pointType == 3){
			if (index - 1 > 0){
				points[index - 1] = points[index - 1] + delta;
			}
			if (index + 1 < points.Count){
				points[index + 1] = points[index + 1] + delta;
			}
		}
	}

	/// <summary>
	/// The first call adds four points along the diagonal. Each later call adds three points: a
	/// handle that mirrors the previous handle across the last anchor, then a handle and a new
	/// anchor.
	/// </summary>
	public void AddCurve() {
		if (path == null || path.CurveCount == 0){
			points.Add(Vector2.zero);
			points.Add(Vector3.one);
			points.Add(Vector3.one * 2f);
			points.Add(Vector3.one * 3f);
		} else {
			var prevPoint = points[points.Count - 2];
			var lastPoint = points[points.Count - 1];
			// Example: with a previous handle at (2,2,2) and the last anchor at (3,3,3), this
			// gives (4,4,4), so the join stays straight across the anchor.
			points.Add(lastPoint - prevPoint + lastPoint);
			points.Add(lastPoint - Vector3.one);
			points.Add(lastPoint + Vector3.one);
		}

		UpdatePath();
	}

	public void RemoveCurve() {
		if (path == null || path.CurveCount == 0){
			return;
		}

		// Removing the only segment clears all four points. Otherwise the three points added for
		// the last segment are dropped.
		if (path.CurveCount == 1){
			points.Clear();
		} else {
			points.RemoveAt(points.Count - 1);
			points.RemoveAt(points.Count - 1);
			points.RemoveAt(points.Count - 1);
		}

		UpdatePath();
	}

	public void UpdatePath () {
		path = new PropCubicBezierPath(points);
	}
}
