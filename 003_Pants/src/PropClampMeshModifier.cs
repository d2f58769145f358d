using UnityEngine;
using Propulsion;

/// <summary>
/// Prop clamp mesh modifier.
/// </summary>
[AddComponentMenu("Propulsion/GUI/Mesh Modifier/Clamp")]
public class PropClampMeshModifier : PropMeshModifier
{
	[SerializeField]
	
	/// <summary>
	/// The frame used to clamp the vertices.
	/// </summary>
	protected Bounds _frame;
	
	/// <summary>
	/// Gets or sets the frame used to clamp the vertices.
	/// </summary>
	/// <value>
	/// The frame.
	/// </value>
	public Bounds Frame
	{
		get { return _frame; }
		set { _frame = value; }
	}

	/// <summary>
	/// Modifies the mesh.
	/// </summary>
	/// <param name='mesh'>
	/// The mesh to modify.
	/// </param>
	public override void ModifyMesh(Mesh mesh)
	{
		// Vertices outside Frame are pulled onto it and their UVs are shifted to match, in place.
		// Setting Frame alone does not touch the mesh.
		PropMeshModifier.ClampMesh(mesh, Frame);
	}
}
