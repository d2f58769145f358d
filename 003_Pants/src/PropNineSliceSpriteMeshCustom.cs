/*
 * Extends the nine-slice generator with four more insets, VertTop, VertBottom, VertLeft and
 * VertRight. CreateMesh passes them to PropMeshGenerator.CreateRectNineSliceCustom together with
 * the inherited BaseSize, Frame, Top, Bottom, Left, Right, UVs and Tint. The resulting mesh
 * replaces the one held by the MeshFilter.
 */
using UnityEngine;

public class PropNineSliceSpriteMeshCustom : PropNineSliceSpriteMeshGenerator
{
	[SerializeField]
	protected float _vertTop;

	[SerializeField]
	protected float _vertBottom;

	[SerializeField]
	protected float _vertLeft;

	[SerializeField]
	protected float _vertRight;

	public float VertTop 
	{
		get 
		{
			return _vertTop;
		}
		set 
		{
			_vertTop = value;
		}
	}

	public float VertBottom 
	{
		get 
		{
			return _vertBottom;
		}
		set 
		{
			_vertBottom = value;
		}
	}

	public float VertLeft 
	{
		get 
		{
			return _vertLeft;
		}
		set 
		{
			_vertLeft = value;
		}
	}

	public float VertRight 
	{
		get 
		{
			return _vertRight;
		}
		set 
		{
			_vertRight = value;
		}
	}
	
	protected override Mesh CreateMesh()
	{
		Mesh newMesh = PropMeshGenerator.CreateRectNineSliceCustom(BaseSize, Frame, VertTop, VertBottom, VertLeft, VertRight, Top, Bottom, Left, Right, UVs, Tint);
		
		// The previous shared mesh is destroyed before the new one is assigned, so repeated
		// rebuilds release the old mesh rather than keep it alive. Object.Destroy defers the
		// actual removal until the end of the frame.
		if (gameObject.GetComponent< MeshFilter >().sharedMesh != null)
		{
			Object.Destroy(gameObject.GetComponent< MeshFilter >().sharedMesh);
		}
		
		gameObject.GetComponent< MeshFilter >().sharedMesh = newMesh;

		return newMesh;
	}
}
