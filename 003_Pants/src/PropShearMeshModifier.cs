using UnityEngine;
using Propulsion;

/// <summary>
/// Prop shear mesh modifier.
/// </summary>
[AddComponentMenu("Propulsion/GUI/Mesh Modifier/Shear")]
public class PropShearMeshModifier : PropMeshModifier
{
	[SerializeField]
	
	/// <summary>
	/// The shearing amount to shear the mesh by.
	/// </summary>
	protected Vector3 _shear = Vector3.zero;
	
	/// <summary>
	/// Gets or sets the shearing amount to shear the mesh by.
	/// </summary>
	/// <value>
	/// The shear.
	/// </value>
	public Vector3 Shear
	{
		get { return _shear; }
		set { _shear = value; }
	}
	
	[SerializeField]
	
	/// <summary>
	/// The origin to shear the mesh from.
	/// </summary>
	protected Vector3 _origin = Vector3.zero;
	
	/// <summary>
	/// Gets or sets the origin to shear the mesh from.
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
	/// The axis mask defines which axes to have the shear around.
	/// </summary>
	protected PropAxis _axisMask = PropAxis.x | PropAxis.y | PropAxis.z;
	
	/// <summary>
	/// Gets or sets the axis mask defines which axes to have the shear around.
	/// </summary>
	/// <value>
	/// The axis mask.
	/// </value>
	public PropAxis AxisMask
	{
		get { return _axisMask; }
		set { _axisMask = value; }
	}

	/// <summary>
	/// Modifies the mesh.
	/// </summary>
	/// <param name='mesh'>
	/// The mesh to modify.
	/// </param>
	public override void ModifyMesh(Mesh mesh)
	{
		// The shear amounts are scaled by the mesh size on each axis, so the same value gives the
		// same relative slant at any mesh size.
		PropMeshModifier.ShearMesh(mesh, Shear, Origin, AxisMask);
	}
}
