using UnityEngine;
using Propulsion;

/// <summary>
/// Prop taper mesh modifier.
/// </summary>
[AddComponentMenu("Propulsion/GUI/Mesh Modifier/Taper")]
public class PropTaperMeshModifier : PropMeshModifier
{
	/// <summary>
	/// The taper offset per axis, applied at full strength where a vertex is one mesh size from
	/// Origin on every non-flat axis. A zero vector leaves the mesh untouched.
	/// </summary>
	[SerializeField]
	
	/// <summary>
	/// The taper amount to taper the mesh by.
	/// </summary>
	protected Vector3 _taper = Vector3.zero;
	
	/// <summary>
	/// Gets or sets the taper amount to taper the mesh by.
	/// </summary>
	/// <value>
	/// The taper.
	/// </value>
	public Vector3 Taper
	{
		get { return _taper; }
		set { _taper = value; }
	}
	
	[SerializeField]
	
	/// <summary>
	/// The origin to taper the mesh from.
	/// </summary>
	protected Vector3 _origin = Vector3.zero;
	
	/// <summary>
	/// Gets or sets the origin to taper the mesh from.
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
		PropMeshModifier.TaperMesh(mesh, Taper, Origin);
	}
}
