/*
 * Builds a single rectangle mesh from Frame, UVs and Tint through PropMeshGenerator.CreateRect and
 * sets it as the MeshFilter's shared mesh.
 */
using UnityEngine;

[AddComponentMenu("Propulsion/GUI/Mesh Generator/Sprite/Rect")]
public class PropRectSpriteMeshGenerator : PropSpriteMeshGenerator
{
	protected override Mesh CreateMesh()
	{
		Mesh newMesh = PropMeshGenerator.CreateRect(Frame, UVs, Tint);
		
		gameObject.GetComponent< MeshFilter >().sharedMesh = newMesh;

		return newMesh;
	}
}
