/*
 * Draws a curve through four control points with a LineRenderer, letting the held mouse button
 * drag the middle point and redrawing the sampled curve every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class LineController : MonoBehaviour {

	public List<SpriteRenderer> spriteLines;

	public PropSplinePath splinePath;
    public LineRenderer lineRenderer; 
	
	public int resolution = 25;
	
	private List<Vector3> positions = new List<Vector3>();

	void Start () 
	{
		// Integer halves of the screen width; the last point is listed twice.
		positions.Add(new Vector3(-Screen.width/2, 0f, 0f));
		positions.Add(new Vector3(0f, 0f, 0f));
		positions.Add(new Vector3(Screen.width/2, 0f, 0f));

		positions.Add(new Vector3(Screen.width/2, 0f, 0f));

		splinePath = new PropSplinePath(positions);
        lineRenderer.SetVertexCount(resolution + 1);
	}

    void Update()
    {
		if(Input.GetMouseButton(0))
		{
			Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Only the middle point follows the pointer, flattened to z 0, and the spline is
			// rebuilt from the list.
			positions[1] = new Vector3(mousePosition.x, mousePosition.y, 0);
			splinePath = new PropSplinePath(positions);
		}

		

        Vector3 currentPosition = splinePath.Interpolate(0f);
    	Vector3 lineEnd = Vector3.zero;
        lineRenderer.SetPosition(0, currentPosition);

        for(int i=1; i<=resolution; i++)
        {
          	lineEnd = splinePath.Interpolate((float)i/resolution);
			// Snaps sampled points after the first to multiples of 8, e.g. x 13 becomes 16 since
			// 13/8 rounds to 2.
			lineEnd.x = Mathf.Round(lineEnd.x/8) * 8;
			lineEnd.y = Mathf.Round(lineEnd.y/8) * 8;
            lineRenderer.SetPosition(i, lineEnd);
		    currentPosition = lineEnd;  
		}

		for(int i = 0; i < splinePath.Positions.Count; ++i)
		{
        	Debug.DrawLine(splinePath.Positions[i] + Vector3.up * 10f, splinePath.Positions[i] + Vector3.down * 10f, Color.blue);
		}
	}
}
