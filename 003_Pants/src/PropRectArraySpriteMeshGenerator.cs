/*
 * Builds one mesh from a grid of quads laid over Frame, with RowCount rows and ColumnCount columns
 * separated by Padding. Optional public delegates can supply the counts and, for each cell, its
 * rectangle and UVs; otherwise every quad shares UVs. PropMeshGenerator.InsertRect writes each
 * quad into shared vertex, normal, uv, triangle and color arrays, and the finished mesh goes to
 * the MeshFilter.
 */
using System;
using UnityEngine;

[AddComponentMenu("Propulsion/GUI/Mesh Generator/Sprite/Rect Array")]
public class PropRectArraySpriteMeshGenerator : PropSpriteMeshGenerator
{
	public Func< PropRectArraySpriteMeshGenerator, int > rowCount;
	
	public Func< PropRectArraySpriteMeshGenerator, int > columnCount;
	
	public Func< PropRectArraySpriteMeshGenerator, int, int, Rect > frameForItemAtRowAndColumn;
	
	public Func< PropRectArraySpriteMeshGenerator, int, int, Rect > uvsForItemAtRowAndColumn;
	
	[SerializeField]
	protected int _rowCount = 1;
	
	[SerializeField]
	protected int _columnCount = 1;

	[SerializeField]
	protected Vector2 _padding = Vector2.zero;
	
	public int RowCount
	{
		get
		{
			return _rowCount;
		}
		set
		{
			_rowCount = Mathf.Max(1, value);
		}
	}
	
	public int ColumnCount
	{
		get
		{
			return _columnCount;
		}
		set
		{
			_columnCount = Mathf.Max(1, value);
		}
	}

	public Vector2 Padding 
	{
		get 
		{
			return _padding;
		}
		set 
		{
			_padding = value;
		}
	}

	protected override Mesh CreateMesh()
	{
		// This converts Frame's min and size into a 2D Rect; z is dropped here and restored for
		// each quad from Frame.center.z.
		Rect frame = new Rect(Frame.min.x, Frame.min.y, Frame.size.x, Frame.size.y);

		// A zero-width or zero-height frame returns null without touching the MeshFilter, so any
		// previous mesh stays in place.
		if (Mathf.Approximately(frame.width, 0.0f) || Mathf.Approximately(frame.height, 0.0f))
		{
			return null;
		}

		// The delegate results go through the setters, so anything below 1 becomes 1 and is kept
		// for later builds.
		if (rowCount != null)
		{
			RowCount = rowCount(this);
		}

		if (columnCount != null)
		{
			ColumnCount = columnCount(this);
		}

		int quadCount = RowCount * ColumnCount;

		if (quadCount <= 0)
		{
			gameObject.GetComponent< MeshFilter >().sharedMesh = null;

			return null;
		}
		
		// Padding is removed from the frame before dividing: a 100-wide frame with 3 columns and
		// padding.x 5 gives (100 - 2*5) / 3 = 30 per quad.
		float width = (frame.width - (ColumnCount - 1) * Padding.x) / ColumnCount;
		float height = (frame.height - (RowCount - 1) * Padding.y) / RowCount;
		
		Rect quadFrame = new Rect(frame.xMin, frame.yMin, width, height);
		
		Rect quadUVs = UVs;

		Vector3[] vertices = new Vector3[quadCount * 4];
		Vector3[] normals = new Vector3[quadCount * 4];
		Vector2[] uv = new Vector2[quadCount * 4];
		int[] triangles = new int[quadCount * 6];
		Color[] colors = new Color[quadCount * 4];

		for (int row = 0; row < RowCount; ++row)
		{
			// Each row restarts at the frame's left edge, and rows step by increasing y from yMin.
			quadFrame.x = frame.xMin;
			
			for (int col = 0; col < ColumnCount; ++col) 
			{
				// When this delegate is set, its rectangle replaces quadFrame, so the position
				// stepping below has no effect on the next cell.
				if (frameForItemAtRowAndColumn != null)
				{
					quadFrame = frameForItemAtRowAndColumn(this, row, col);
				}
				
				if (uvsForItemAtRowAndColumn != null)
				{
					quadUVs = uvsForItemAtRowAndColumn(this, row, col);
				}

				// Cells are packed row-major: cell (1, 2) in a 3-column grid is index 5, which
				// uses vertices 20 to 23 and triangle indices 30 to 35.
				int index = row * ColumnCount + col;
				int startVertex = index * 4;
				int startTriangle = index * 6;

				// Each quad sits at Frame's depth with zero thickness.
				Bounds quadBounds = new Bounds(new Vector3(quadFrame.center.x, quadFrame.center.y, Frame.center.z), new Vector3(quadFrame.width, quadFrame.height, 0.0f));

				PropMeshGenerator.InsertRect(ref vertices, ref normals, ref uv, ref triangles, ref colors, startVertex, startTriangle, quadBounds, quadUVs, Tint);

				quadFrame.x += quadFrame.width + Padding.x;
			}

			quadFrame.y += quadFrame.height + Padding.y;
		}

		Mesh newMesh = new Mesh();

		newMesh.vertices = vertices;
		newMesh.triangles = triangles;
		newMesh.uv = uv;
		newMesh.normals = normals;
		newMesh.colors = colors;

		gameObject.GetComponent< MeshFilter >().sharedMesh = newMesh;
		
		return newMesh;
	}
}
