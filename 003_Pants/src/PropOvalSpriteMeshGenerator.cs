/*
 * Builds an oval mesh through PropMeshGenerator.CreateOval from Frame, UVs, Progress and
 * SegmentCount, and assigns it to the MeshFilter.
 */
using UnityEngine;

[AddComponentMenu("Propulsion/GUI/Mesh Generator/Sprite/Oval")]
public class PropOvalSpriteMeshGenerator : PropSpriteMeshGenerator
{
	[SerializeField]
	protected float _progress = 1.0f;
	
	[SerializeField]
	protected int _segmentCount = 32;
	
	public float Progress
	{
		get
		{
			return _progress;
		}
		set
		{
			_progress = value;
		}
	}
	
	public int SegmentCount
	{
		get
		{
			return _segmentCount;
		}
		set
		{
			// Values below 1 are raised to 1; the field itself defaults to 32.
			_segmentCount = Mathf.Max(1, value);
		}
	}
	
	protected override Mesh CreateMesh()
	{
		Mesh newMesh = PropMeshGenerator.CreateOval(Frame, UVs, Progress, SegmentCount);
		
		gameObject.GetComponent< MeshFilter >().sharedMesh = newMesh;

		return newMesh;
	}
}
