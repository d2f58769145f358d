/*
 * Builds a grid mesh of RowCount by ColCount cells over the inherited Frame and UVs and assigns it
 * to the MeshFilter; the setters clamp both counts to at least one.
 */
using UnityEngine;

[AddComponentMenu("Propulsion/GUI/Mesh Generator/Sprite/Grid")]
public class PropGridSpriteMeshGenerator : PropSpriteMeshGenerator {
	[SerializeField]
	protected int _rowCount = 1;
	[SerializeField]
	protected int _colCount = 1;
	
	public int RowCount { get { return _rowCount; } set { _rowCount = Mathf.Max(value, 1); } }
	public int ColCount { get { return _colCount; } set { _colCount = Mathf.Max(value, 1); } }
	
	protected override Mesh CreateMesh() {
		Mesh mesh = PropMeshGenerator.CreateRectGrid(Frame, UVs, RowCount, ColCount);
		gameObject.GetComponent<MeshFilter>().sharedMesh = mesh;
		return mesh;
	}
}
