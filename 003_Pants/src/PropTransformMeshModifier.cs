using UnityEngine;
using Propulsion;

/// <summary>
/// Prop transform mesh modifier.
/// </summary>
[ExecuteInEditMode]
public class PropTransformMeshModifier : PropMeshModifier
{
	[SerializeField]
	
	/// <summary>
	/// The position in which to transform the mesh.
	/// </summary>
	protected Vector3 _position = Vector3.zero;
	
	/// <summary>
	/// Gets or sets the position in which to transform the mesh.
	/// </summary>
	/// <value>
	/// The position.
	/// </value>
	public Vector3 Position
	{
		get { return _position; }
		set { _position = value; }
	}
	
	/// <summary>
	/// Euler angles in degrees.
	/// </summary>
	[SerializeField]
	
	/// <summary>
	/// The rotation in which to transform the mesh.
	/// </summary>
	protected Vector3 _rotation = Vector3.zero;
	
	/// <summary>
	/// Gets or sets the rotation in which to transform the mesh.
	/// </summary>
	/// <value>
	/// The rotation.
	/// </value>
	public Vector3 Rotation
	{
		get { return _rotation; }
		set { _rotation = value; }
	}
	
	/// <summary>
	/// The default of one keeps size. A zero on any axis collapses the mesh flat along it.
	/// </summary>
	[SerializeField]
	
	/// <summary>
	/// The scale to transform the mesh by.
	/// </summary>
	protected Vector3 _scale = Vector3.one;
	
	/// <summary>
	/// Gets or sets the scale to transform the mesh by.
	/// </summary>
	/// <value>
	/// The scale.
	/// </value>
	public Vector3 Scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	/// <summary>
	/// Modifies the mesh.
	/// </summary>
	/// <param name='mesh'>
	/// The mesh to modify.
	/// </param>
	public override void ModifyMesh(Mesh mesh)
	{
		// Even with the default identity values, the vertices are rewritten and bounds
		// recalculated on every call.
		PropMeshModifier.TransformMesh(mesh, Position, Rotation, Scale);
	}
}
