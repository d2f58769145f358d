/*
 * Builds flat procedural meshes for a MeshFilter and runs a regeneration pass over them.
 * GenerateMesh destroys the filter's current shared mesh, asks the subclass's CreateMesh for a
 * replacement, hands that mesh in list order to each PropMeshModifier and finally raises
 * generatedMesh. The static helpers build the shapes subclasses return: an evenly divided grid,
 * two nine-slice layouts, an elliptical fan that can be partial, and a single quad. All of them
 * place vertices on the plane z = frame.center.z with normals of (0,0,-1) and wind triangles
 * clockwise as seen from the -z side. The Create helpers return null for a frame with near-zero
 * width or height.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public abstract class PropMeshGenerator : MonoBehaviour {
	/// <summary>
	/// Raised at the end of a GenerateMesh call that produced a mesh, after every modifier has run,
	/// with this generator as the argument.
	/// </summary>
	public Action<PropMeshGenerator> generatedMesh;

	/// <summary>
	/// Modifiers edit the freshly created shared mesh in place, one after another in list order, so
	/// a later modifier sees the changes made by earlier ones.
	/// </summary>
	[SerializeField]
	protected List<PropMeshModifier> _meshModifiers = new List<PropMeshModifier>();
	
	public List<PropMeshModifier> MeshModifiers { get { return _meshModifiers; } set { _meshModifiers = value; } }
	
	/// <summary>
	/// Subclasses override this to return a new mesh; the base returns null, so GenerateMesh then
	/// leaves the filter without a mesh and skips the modifiers and the callback.
	/// </summary>
	protected virtual Mesh CreateMesh() { return null; }
	
	public virtual void GenerateMesh() {
		MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
		if (meshFilter != null) {
			if (meshFilter.sharedMesh != null) {
				// The old mesh is destroyed before CreateMesh runs, so it is released even when no
				// replacement is produced.
				Destroy(meshFilter.sharedMesh);
			}
			meshFilter.sharedMesh = CreateMesh();
		} else {
			return;
		}
		
		if (meshFilter.sharedMesh == null) {
			return;
		}
		
		for (int i = 0; i < MeshModifiers.Count; i++) {
			MeshModifiers[i].ModifyMesh(meshFilter.sharedMesh);
		}
		
		if (generatedMesh != null) {
			generatedMesh(this);
		}
	}

	
	// Static util methods
	public static Mesh CreateRectGrid(Bounds frame, int rowCount, int colCount) {
		return CreateRectGrid(frame, new Rect(0f, 0f, 1f, 1f), rowCount, colCount);
	}
	
	public static Mesh CreateRectGrid(Bounds frame, Rect uvRect, int rowCount, int colCount) {
		Rect rect = new Rect(frame.min.x, frame.min.y, frame.size.x, frame.size.y);
		// A zero count would make the spacing divisions below infinite, so it returns null just
		// like a degenerate frame.
		if (Mathf.Approximately(rect.width, 0f) || Mathf.Approximately(rect.height, 0f) || rowCount == 0 || colCount == 0) {
			return null;
		}
		
		// Each axis has one more vertex than it has cells, so rowCount 1 and colCount 2 give 2*3 =
		// 6 vertices and 6*1*2 = 12 triangle indices.
		int pointCount = (rowCount+1) * (colCount+1);
		Vector3[] newVertices = new Vector3[pointCount];
		Vector3[] newNormals = new Vector3[pointCount];
		Vector2[] newUV = new Vector2[pointCount];
		
		int[] newTriangles = new int[6*rowCount*colCount];

		float colSpacing = rect.width / colCount;
		float rowSpacing = rect.height / rowCount;
		int i = 0;
		// Vertices are stored row by row from yMin upward, so the vertex at row r and column c has
		// index r*(colCount+1)+c.
		for (int r = 0; r <= rowCount; ++r) {
			for (int c = 0; c <= colCount; ++c) {
				newVertices[i] = new Vector3((float)c * colSpacing + rect.xMin, (float)r * rowSpacing + rect.yMin, frame.center.z);
				i++;
			}
		}
		
		// The UV grid reuses that layout and divides uvRect the same way, so each vertex samples
		// the matching fraction of uvRect.
		colSpacing = uvRect.width / colCount;
		rowSpacing = uvRect.height / rowCount;
		i = 0;
		for (int r = 0; r <= rowCount; ++r) {
			for (int c = 0; c <= colCount; ++c) {
				newUV[i] = new Vector2((float)c * colSpacing + uvRect.xMin, (float)r * rowSpacing + uvRect.yMin);
				i++;
			}
		}
		
		for (int n = 0; n < pointCount; ++n) {
			newNormals[n] = new Vector3(0f, 0f, -1f);
		}
		
		i = 0;
		for (int r = 0; r < rowCount; ++r) {
			for (int c = 0; c < colCount; ++c) {
				// This is the index of the first vertex in row r. In the 1x2 example, cell (0,0)
				// yields triangles (0,3,4) and (0,4,1): bottom-left, top-left, top-right, then
				// bottom-left, top-right, bottom-right.
				int halfNumIndicies = r * (colCount + 1);
				newTriangles[i + 0] = halfNumIndicies + c;
				newTriangles[i + 1] = halfNumIndicies + c + colCount + 1;
				newTriangles[i + 2] = newTriangles[i + 1] + 1;
				
				newTriangles[i + 3] = newTriangles[i + 0];
				newTriangles[i + 4] = newTriangles[i + 2];
				newTriangles[i + 5] = newTriangles[i + 0] + 1;
				i += 6;
			}
		}
		
		Mesh rectGridMesh = new Mesh();
		rectGridMesh.vertices = newVertices;
		rectGridMesh.triangles = newTriangles;
		rectGridMesh.uv = newUV;
		rectGridMesh.normals = newNormals;
		
		return rectGridMesh;
	}

	public static Mesh CreateRectNineSliceCustom(Vector2 baseSize, Bounds frame, float vertTop, float vertBottom, float vertLeft, float vertRight, float top, float bottom, float left, float right) {
		// Delegates using the whole texture as the UV rect and white as the vertex colour.
		return CreateRectNineSliceCustom(baseSize, frame, vertTop, vertBottom, vertLeft, vertRight, top, bottom, left, right, new Rect(0, 0, 1f, 1f), Color.white);
	}

	/// <summary>
	/// Unlike CreateRectNineSlice, the on-mesh border sizes (vertTop, vertBottom, vertLeft,
	/// vertRight) are separate from the texture border sizes (top, bottom, left, right), so a
	/// border can be drawn at a different size than it occupies in the texture while the centre
	/// cell stretches.
	/// </summary>
	public static Mesh CreateRectNineSliceCustom(Vector2 baseSize, Bounds frame, float vertTop, float vertBottom, float vertLeft, float vertRight, float top, float bottom, float left, float right, Rect uvs, Color color) {
		Rect rect = new Rect(frame.min.x, frame.min.y, frame.size.x, frame.size.y);
		if (Mathf.Approximately(rect.width, 0f) || Mathf.Approximately(rect.height, 0f)) {
			return null;
		}
		
		Vector3[] newVertices = new Vector3[16];
		Vector3[] newNormals = new Vector3[16];
		Vector2[] newUV = new Vector2[16];
		int[] newTriangles = new int[54];
		Color[] newColors = new Color[16];
		
		// There are 4 sections per axis
		float[] xpos = new float[]{ rect.xMin, rect.xMin+vertLeft, rect.xMax-vertRight, rect.xMax };
		// Nothing clamps the insets against the frame: when vertTop+vertBottom exceeds the height,
		// rows 1 and 2 swap places, and the same holds for the x insets and columns.
		float[] ypos = new float[]{ rect.yMax, rect.yMax-vertTop, rect.yMin+vertBottom, rect.yMin };
		for (int i = 0; i < 4; ++i) {
			for (int j = 0; j < 4; ++j) {
				// The vertex index is column i plus 4 times row j, with columns running rightward
				// from xMin and rows running downward from yMax, so index 0 is the top-left corner
				// and index 15 the bottom-right.
				newVertices[i + j * 4] = new Vector3(xpos[i], ypos[j], frame.center.z);
				newColors[i + j * 4] = color;
			}
		}
		
		// Texture borders become UV offsets as a fraction of baseSize scaled by the UV rect:
		// baseSize.x = 100, left = 10 and uvs.width = 0.5 put column 1 at uvs.xMin + 0.05.
		xpos = new float[]{ uvs.xMin, uvs.xMin + (left / baseSize.x) * uvs.width, uvs.xMax - (right / baseSize.x) * uvs.width, uvs.xMax };
		ypos = new float[]{ uvs.yMax, uvs.yMax - (top / baseSize.y) * uvs.height, uvs.yMin + (bottom / baseSize.y) * uvs.height, uvs.yMin };
		for (int i = 0; i < 4; ++i) {
			for (int j = 0; j < 4; ++j) {
				newUV[i + j * 4] = new Vector2(xpos[i], ypos[j]);
			}
		}
		
		for (int n = 0; n < 16; ++n) {
			newNormals[n] = new Vector3(0f, 0f, -1f);
		}
		
		// Each of the 9 cells uses corners a (top-left), a+1, a+4 and a+5, where a = column +
		// 4*row, split into (a, a+1, a+4) and (a+1, a+5, a+4); 9 cells times 6 indices fill all 54
		// entries.
		newTriangles[0] = 0; newTriangles[1] = 1; newTriangles[2] = 4;
		newTriangles[3] = 1; newTriangles[4] = 5; newTriangles[5] = 4;
		
		newTriangles[6] = 1; newTriangles[7] = 2; newTriangles[8] = 5;
		newTriangles[9] = 2; newTriangles[10] = 6; newTriangles[11] = 5;
		
		newTriangles[12] = 2; newTriangles[13] = 3; newTriangles[14] = 6;
		newTriangles[15] = 3; newTriangles[16] = 7; newTriangles[17] = 6;
		
		newTriangles[18] = 4; newTriangles[19] = 5; newTriangles[20] = 8;
		newTriangles[21] = 5; newTriangles[22] = 9; newTriangles[23] = 8;
		
		newTriangles[24] = 5; newTriangles[25] = 6; newTriangles[26] = 9;
		newTriangles[27] = 6; newTriangles[28] = 10; newTriangles[29] = 9;
		
		newTriangles[30] = 6; newTriangles[31] = 7; newTriangles[32] = 10;
		newTriangles[33] = 7; newTriangles[34] = 11; newTriangles[35] = 10;
		
		newTriangles[36] = 8; newTriangles[37] = 9; newTriangles[38] = 12;
		newTriangles[39] = 9; newTriangles[40] = 13; newTriangles[41] = 12;
		
		newTriangles[42] = 9; newTriangles[43] = 10; newTriangles[44] = 13;
		newTriangles[45] = 10; newTriangles[46] = 14; newTriangles[47] = 13;
		
		newTriangles[48] = 10; newTriangles[49] = 11; newTriangles[50] = 14;
		newTriangles[51] = 11; newTriangles[52] = 15; newTriangles[53] = 14;
		
		Mesh mesh = new Mesh();
		mesh.vertices = newVertices;
		mesh.triangles = newTriangles;
		mesh.uv = newUV;
		mesh.normals = newNormals;
		mesh.colors = newColors;
		
		return mesh;
	}
	
	public static Mesh CreateRectNineSlice(Vector2 baseSize, Bounds frame, float top, float bottom, float left, float right) {
		return CreateRectNineSlice(baseSize, frame, top, bottom, left, right, new Rect(0, 0, 1f, 1f), Color.white);
	}

	/// <summary>
	/// Same layout as CreateRectNineSliceCustom, except that top, bottom, left and right set both
	/// the on-mesh border widths and, through baseSize, the UV borders.
	/// </summary>
	public static Mesh CreateRectNineSlice(Vector2 baseSize, Bounds frame, float top, float bottom, float left, float right, Rect uvs, Color color) {
		Rect rect = new Rect(frame.min.x, frame.min.y, frame.size.x, frame.size.y);
		if (Mathf.Approximately(rect.width, 0f) || Mathf.Approximately(rect.height, 0f)) {
			return null;
		}
		
		Vector3[] newVertices = new Vector3[16];
		Vector3[] newNormals = new Vector3[16];
		Vector2[] newUV = new Vector2[16];
		int[] newTriangles = new int[54];
		Color[] newColors = new Color[16];
		
		// There are 4 sections per axis
		float[] xpos = new float[]{ rect.xMin, rect.xMin+left, rect.xMax-right, rect.xMax };
		float[] ypos = new float[]{ rect.yMax, rect.yMax-top, rect.yMin+bottom, rect.yMin };
		for (int i = 0; i < 4; ++i) {
			for (int j = 0; j < 4; ++j) {
				newVertices[i + j * 4] = new Vector3(xpos[i], ypos[j], frame.center.z);
				newColors[i + j * 4] = color;
			}
		}
		
		xpos = new float[]{ uvs.xMin, uvs.xMin + (left / baseSize.x) * uvs.width, uvs.xMax - (right / baseSize.x) * uvs.width, uvs.xMax };
		ypos = new float[]{ uvs.yMax, uvs.yMax - (top / baseSize.y) * uvs.height, uvs.yMin + (bottom / baseSize.y) * uvs.height, uvs.yMin };
		for (int i = 0; i < 4; ++i) {
			for (int j = 0; j < 4; ++j) {
				newUV[i + j * 4] = new Vector2(xpos[i], ypos[j]);
			}
		}
		
		for (int n = 0; n < 16; ++n) {
			newNormals[n] = new Vector3(0f, 0f, -1f);
		}
		
		newTriangles[0] = 0; newTriangles[1] = 1; newTriangles[2] = 4;
		newTriangles[3] = 1; newTriangles[4] = 5; newTriangles[5] = 4;
		
		newTriangles[6] = 1; newTriangles[7] = 2; newTriangles[8] = 5;
		newTriangles[9] = 2; newTriangles[10] = 6; newTriangles[11] = 5;
		
		newTriangles[12] = 2; newTriangles[13] = 3; newTriangles[14] = 6;
		newTriangles[15] = 3; newTriangles[16] = 7; newTriangles[17] = 6;
		
		newTriangles[18] = 4; newTriangles[19] = 5; newTriangles[20] = 8;
		newTriangles[21] = 5; newTriangles[22] = 9; newTriangles[23] = 8;
		
		newTriangles[24] = 5; newTriangles[25] = 6; newTriangles[26] = 9;
		newTriangles[27] = 6; newTriangles[28] = 10; newTriangles[29] = 9;
		
		newTriangles[30] = 6; newTriangles[31] = 7; newTriangles[32] = 10;
		newTriangles[33] = 7; newTriangles[34] = 11; newTriangles[35] = 10;
		
		newTriangles[36] = 8; newTriangles[37] = 9; newTriangles[38] = 12;
		newTriangles[39] = 9; newTriangles[40] = 13; newTriangles[41] = 12;
		
		newTriangles[42] = 9; newTriangles[43] = 10; newTriangles[44] = 13;
		newTriangles[45] = 10; newTriangles[46] = 14; newTriangles[47] = 13;
		
		newTriangles[48] = 10; newTriangles[49] = 11; newTriangles[50] = 14;
		newTriangles[51] = 11; newTriangles[52] = 15; newTriangles[53] = 14;
		
		Mesh mesh = new Mesh();
		mesh.vertices = newVertices;
		mesh.triangles = newTriangles;
		mesh.uv = newUV;
		mesh.normals = newNormals;
		mesh.colors = newColors;
		
		return mesh;
	}

	public static Mesh CreateOval(Bounds frame) {
		return CreateOval(frame, new Rect(0f, 0f, 1f, 1f));
	}

	public static Mesh CreateOval(Bounds frame, Rect uvRect) {
		return CreateOval(frame, uvRect, 1f);
	}
	
	public static Mesh CreateOval(Bounds frame, Rect uvRect, float progress) {
		return CreateOval(frame, uvRect, progress, 32f);
	}
	
	/// <summary>
	/// segmentCount is the number of segments in a full turn, and progress is the fraction of that
	/// turn the fan covers.
	/// </summary>
	public static Mesh CreateOval(Bounds frame, Rect uvRect, float progress, float segmentCount) {
		Rect rect = new Rect(frame.min.x, frame.min.y, frame.size.x, frame.size.y);
		if (Mathf.Approximately(rect.width, 0f) || Mathf.Approximately(rect.height, 0f)) {
			return null;
		}
		// With 32 segments, progress 1 gives 32 triangles and progress 0.25 gives 8, a quarter
		// wedge. Any product that rounds below 1 returns null.
		int points = Mathf.RoundToInt(progress * segmentCount);
		if (points < 1) {
			return null;
		}
		
		// Rim vertices take indices 0 through points, one more than the triangle count, and the
		// centre comes last at points+1.
		Vector3[] newVertices = new Vector3[points + 2];
		Vector3[] newNormals = new Vector3[points + 2];
		Vector2[] newUV = new Vector2[points + 2];
		int[] newTriangles = new int[points*3];
		
		// The half extents act as the ellipse radii, so the ellipse touches all four sides of the
		// frame and its UVs touch all four sides of uvRect.
		float width = rect.width * 0.5f;
		float height = rect.height * 0.5f;
		float uvWidth = uvRect.width * 0.5f;
		float uvHeight = uvRect.height * 0.5f;
		float radsPerSegment = 2f*Mathf.PI / segmentCount;
		float rads = 0f;
		
		int centerIndex = points + 1;
		// The centre and the rim points all lie at frame.center.z.
		newVertices[centerIndex] = new Vector3(rect.center.x, rect.center.y, frame.center.z);
		newUV[centerIndex] = uvRect.center;
		newNormals[centerIndex] = new Vector3(0f, 0f, -1f);
		
		// Add vertices along that ellipse
		for (int i = 0; i < centerIndex; ++i) {
			float sin = Mathf.Sin(rads);
			float cos = Mathf.Cos(rads);
			
			// Angle 0 gives sin 0 and cos 1, the top middle of the frame, and increasing angle
			// moves to the right, so the rim runs clockwise seen from -z. With progress 1, the
			// last rim vertex lands at 2π on or very near the first one, closing the ring.
			newVertices[i] = new Vector3(sin*width + rect.center.x, cos*height + rect.center.y, frame.center.z);
			newUV[i] = new Vector2(sin*uvWidth + uvRect.center.x, cos*uvHeight + uvRect.center.y);
			newNormals[i] = new Vector3(0f, 0f, -1f);
			rads += radsPerSegment;
		}
		
		int index = 0;
		for (int i = 0; i < points; ++i) {
			// Each triangle fans from rim vertex i to i+1 and back to the centre.
			newTriangles[index] = i;
			newTriangles[index+1] = i+1;
			newTriangles[index+2] = centerIndex;
			index += 3;
		}
		
		Mesh ovalMesh = new Mesh();
		ovalMesh.vertices = newVertices;
		ovalMesh.triangles = newTriangles;
		ovalMesh.uv = newUV;
		ovalMesh.normals = newNormals;
		
		return ovalMesh;
	}
	
	public static Mesh CreateRect(Bounds frame) {
		// The default colour is mid grey at full alpha, and the UVs cover the whole texture.
		return CreateRect(frame, new Rect(0f, 0f, 1f, 1f), new Color(0.5f, 0.5f, 0.5f, 1f));
	}
	
	public static Mesh CreateRect(Bounds frame, Rect uvRect, Color color) {
		if (Mathf.Approximately(frame.size.x, 0f) || Mathf.Approximately(frame.size.y, 0f)) {
			return null;
		}
		
		Vector3[] newVertices = new Vector3[4];
		Vector3[] newNormals = new Vector3[4];
		Vector2[] newUV = new Vector2[4];
		int[] newTriangles = new int[6];
		Color[] newColors = new Color[4];
		
		// Writing at offset 0 fills the four-vertex and six-index arrays exactly.
		InsertRect(ref newVertices, ref newNormals, ref newUV, ref newTriangles, ref newColors, 0, 0, frame, uvRect, color);
		
		Mesh tmpMesh = new Mesh();
		tmpMesh.vertices = newVertices;
		tmpMesh.triangles = newTriangles;
		tmpMesh.uv = newUV;
		tmpMesh.normals = newNormals;
		tmpMesh.colors = newColors;
		
		return tmpMesh;
	}
	
	/// <summary>
	/// Writes one quad at vertex offset pointIndex and index offset polyIndex, so several quads can
	/// be packed into shared arrays. The arrays must hold at least pointIndex+4 and polyIndex+6
	/// entries. Triangle entries are absolute vertex indices, already offset by pointIndex. No
	/// degenerate-frame check is made here.
	/// </summary>
	public static void InsertRect(ref Vector3[] vertices, ref Vector3[] normals, ref Vector2[] uvs, ref int[] triangles, ref Color[] colors, int pointIndex, int polyIndex, Bounds frame, Rect uvRect, Color color) {
		Rect rect = new Rect(frame.min.x, frame.min.y, frame.size.x, frame.size.y);
		
		// Add vertices
		vertices[pointIndex + 0] = new Vector3(rect.xMin, rect.yMax, frame.center.z);
		// The corner order is top-left, top-right, bottom-left, bottom-right, and the UVs below
		// follow the same order.
		vertices[pointIndex + 1] = new Vector3(rect.xMax, rect.yMax, frame.center.z);
		vertices[pointIndex + 2] = new Vector3(rect.xMin, rect.yMin, frame.center.z);
		vertices[pointIndex + 3] = new Vector3(rect.xMax, rect.yMin, frame.center.z);
		
		for (int n=0; n<4; ++n) {
			normals[pointIndex + n] = new Vector3(0f, 0f, -1f);
		}
		
		uvs[pointIndex + 0] = new Vector2(uvRect.xMin, uvRect.yMax);
		uvs[pointIndex + 1] = new Vector2(uvRect.xMax, uvRect.yMax);
		uvs[pointIndex + 2] = new Vector2(uvRect.xMin, uvRect.yMin);
		uvs[pointIndex + 3] = new Vector2(uvRect.xMax, uvRect.yMin);
		
		// Triangle 1
		triangles[polyIndex + 0] = pointIndex + 0;
		// The triangles (0,1,2) and (1,3,2) both run clockwise as seen from -z, matching the
		// normals.
		triangles[polyIndex + 1] = pointIndex + 1;
		triangles[polyIndex + 2] = pointIndex + 2;

		// Triangle 2
		triangles[polyIndex + 3] = pointIndex + 1;
		triangles[polyIndex + 4] = pointIndex + 3;
		triangles[polyIndex + 5] = pointIndex + 2;
		
		colors[pointIndex + 0] = color;
		colors[pointIndex + 1] = color;
		colors[pointIndex + 2] = color;
		colors[pointIndex + 3] = color;
	}
}
