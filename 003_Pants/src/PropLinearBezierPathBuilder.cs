/*
 * Edit-mode component that keeps polyline points and rebuilds a PropLinearBezierPath from them in
 * Awake, AddCurve and RemoveCurve. It draws the points and the lines joining them as gizmos at the
 * transform's local position, and skips drawing while editingPath is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class PropLinearBezierPathBuilder : MonoBehaviour{
	public Action updatePath;
	public PropLinearBezierPath path;
	[HideInInspector]
	public bool editingPath;
	public List<Vector3> points = new List<Vector3>();
	public bool enableGizmos = true;

	void Awake(){
		UpdatePath();
	}


	void OnDrawGizmos(){
		if (!enableGizmos || path == null || editingPath) {
			return;
		}
			
		var pos = transform.localPosition;
		var colorStart = Color.green;
		var colorEnd = Color.red;
		for (var i = 0; i < points.Count; i++) {
			Gizmos.color = Color.Lerp(colorStart, colorEnd, i / (float)(points.Count - 1));
			Gizmos.DrawSphere(points[i] + pos, 0.25f);
			if ((i + 1) < points.Count){
				Gizmos.DrawLine(points[i] + pos, points[i + 1] + pos);
			}
		}
	}
		
	/// <summary>
	/// The first call adds two points. Each later call appends one point offset by (1,1,1) from the
	/// last.
	/// </summary>
	public void AddCurve() {
		if (path == null || path.CurveCount == 0){
			points.Add(Vector2.zero);
			points.Add(Vector3.one);
		} else {
			points.Add(points[points.Count - 1] + Vector3.one);
		}
		UpdatePath();
	}

	public void RemoveCurve() {
		if (path == null || path.CurveCount == 0){
			return;
		}

		// When one segment is left, both points are cleared, because a single point would form no
		// segment.
		if (path.CurveCount == 1){
			points.Clear();
		} else {
			points.RemoveAt(points.Count - 1);
		}
		UpdatePath();
	}

	public void UpdatePath () {
		path = new PropLinearBezierPath(points);
	}
}
