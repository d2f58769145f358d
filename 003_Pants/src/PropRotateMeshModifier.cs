using UnityEngine;
using Propulsion;

/// <summary>
/// Prop rotate mesh modifier.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Propulsion/GUI/Mesh Modifier/Rotate")]
public class PropRotateMeshModifier : PropMeshModifier
{
	/// <summary>
	/// Per-axis rotation in degrees about Origin. A zero vector leaves the mesh untouched. Setters
	/// only store the value and do not rebuild the mesh.
	/// </summary>
	[SerializeField]
	
	/// <summary>
	/// The rotation to be applied to the mesh.
	/// </summary>
	protected Vector3 _rotation = Vector3.zero;
	
	/// <summary>
	/// Gets or sets the rotation to be applied to the mesh.
	/// </summary>
	/// <value>
	/// The rotation.
	/// </value>
	public Vector3 Rotation
	{
		get { return _rotation; }
		set { _rotation = value; }
	}
	
	[SerializeField]
	
	/// <summary>
	/// The origin in which to rotate the mesh around.
	/// </summary>
	protected Vector3 _origin = Vector3.zero;
	
	/// <summary>
	/// Gets or sets the origin in which to rotate the mesh around.
	/// </summary>
	/// <value>
	/// The origin.
	/// </value>
	public Vector3 Origin
	{
		get { return _origin; }
		set { _origin = value; }
	}

	/// <summary>
	/// Modifies the mesh.
	/// </summary>
	/// <param name='mesh'>
	/// The mesh to modify.
	/// </param>
	public override void ModifyMesh(Mesh mesh)
	{
		// Bounds are not recalculated by this rotation.
		PropMeshModifier.RotateMesh(mesh, Rotation, Origin);
	}
}
