using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A Spline Path "builder" object can be attached to any Unity gameObject to
/// quickly establish the the series of Vector guide points and to display them
/// in the editor's "gizmo" view.  The PropSplinePath object will be dynamically
/// generated from these scene points each time the scene starts.
/// </summary>
[ExecuteInEditMode]
public class PropSplinePathBuilder : MonoBehaviour
{
	/// <summary>
	/// A live path object is initialized when the scene starts
	/// </summary>
    public PropSplinePath path;
	
	/// <summary>
	/// these spline path points are relative to the object's local position
	/// </summary>
	public List<Vector3> points = new List<Vector3>();
	
	/// <summary>
	/// should gizmos be displayed in the editor?
	/// </summary>
	public bool enableGizmos = true;
	
	/// <summary>
	/// how many sections should the path be divided in the gizmo representation
	/// </summary>
	public int resolution = 100;
	
	/// <summary>
	/// Initialize the path class
	/// </summary>
    void Awake()
	{
		// Runs in edit mode as well, so the gizmo view has a path to draw as soon as the object
		// loads.
		UpdatePath();
	}

	/// <summary>
	/// Editor only construct that draws path guide points and displays
	/// a topological graph of the simulated spline path curve
	/// </summary>
	public void OnDrawGizmos()
	{
		if ( enableGizmos == false || path == null )
			return;
		
		// gather a local offset to translate the object's relative points
		// to world space
		Vector3 localOffset = transform.localPosition;
		
		Color color1 = Color.green;
		Color color2 = Color.red;
		
		// draw spheres at each of the builder points
		for ( int i = 0; i < points.Count; i++ ) {
			// change the color of the spheres to be a gradent shade
			// across the range of points
			Gizmos.color = Color.Lerp( color1, color2,
				((float)i) / ((float)points.Count-1));
			// Points and the curve below are both drawn offset by the local position.
			Gizmos.DrawSphere(localOffset+points[i],0.25f);
		}

		// Draw a series of line segments across the path
		// to represent the way the actual path will look
		Vector3 prev = path.Interpolate( 0.0f );
		// The last segment ends at alpha 1.0, the path's end.
		for ( int i = 1; i <= resolution; i++ ) {
			float alpha = ((float)i) / ((float)resolution);
			Vector3 next = path.Interpolate( alpha ); 
			Gizmos.color = Color.Lerp( color1, color2, alpha ); 
			Gizmos.DrawLine(localOffset+prev,localOffset+next);
			prev = next;
		}
	}
	
	/// <summary>
	/// Add a new, default point to the path that will be generated
	/// </summary>
	public void AddPoint()
	{
		if ( points.Count == 0 ) {
			points.Add(Vector3.zero);
		}
		else {
			// A new point sits one unit along every axis from the last one, e.g. (2,0,1) gives
			// (3,1,2).
			points.Add(points[points.Count-1]+Vector3.one);
		}
		UpdatePath();
	}
	
	/// <summary>
	/// Remove the last point in the path
	/// </summary>
	public void RemovePoint()
	{
		if ( points.Count > 0 ) {
			points.RemoveAt(points.Count-1);
			UpdatePath();
		}
	}
	
	/// <summary>
	/// Establish the actual path that can be traveled by visual effects.
	/// </summary>
	public void UpdatePath()
	{
		// The path is rebuilt from the whole list each time, so every edit to the points must go
		// through this call to show in the gizmo.
		path = new PropSplinePath(points);
	}
}
