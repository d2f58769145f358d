using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sprite mesh and material component.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode]
[AddComponentMenu("Propulsion/GUI/Base/Sprite")]
public class PropSprite: MonoBehaviour 
{
	/// <summary>
	/// The index has changed.
	/// </summary>
	public Action<PropSprite> indexChanged;

	/// <summary>
	/// The anchor point has been changed.
	/// </summary>
	public Action<PropSprite> anchorPointChanged;

	/// <summary>
	/// The atlas name at the current index has changed.
	/// </summary>
	public Action<PropSprite> currentAtlasChanged;

	/// <summary>
	/// The atlas index to be rendered.
	/// </summary>
	[SerializeField] protected int _index;
	
	/// <summary>
	/// Where the sprite should anchor (MiddleMiddle by default).
	/// </summary>
	[SerializeField] protected PropAnchorPoint _anchorPoint = PropAnchorPoint.MiddleMiddle;

	/// <summary>
	/// The names of the texture atlas resources to get textures out of (from the manager).
	/// </summary>
	[SerializeField] protected List<string> _atlasNames = new List<string>();

	/// <summary>
	/// The manager reference.
	/// </summary>
	public PropAtlasManager Manager
	{
		get
		{
			return PropAtlasManager.Instance;
		}
	}

	public PropAnchorPoint AnchorPoint
	{
		get
		{
			return _anchorPoint;
		}
		set
		{
			// Equal values return early, so listeners fire only on a real change.
			if (_anchorPoint == value)
				return;
			_anchorPoint = value;
			if (anchorPointChanged != null)
				anchorPointChanged(this);
		}
	}

	public List<string> AtlasNames
	{
		get
		{
			return _atlasNames;
		}
		set
		{
			_atlasNames = value;
		}
	}

	/// <summary>
	/// Gets or sets the index.
	/// </summary>
	/// <value>
	/// The index referenced in the Manager.
	/// </value>
	public int Index
	{
		get
		{
			return _index;
		}
		set
		{
			// Equal values return early, so indexChanged fires only on a real change.
			if (_index == value)
			{
				return;
			}
			
			_index = value;
			if (indexChanged != null)
					indexChanged(this);
		}
	}
	
	/// <summary>
	/// Gets the Atlas referenced by the Index.
	/// </summary>
	/// <value>
	/// The atlas referenced by the index.
	/// </value>
	public PropAtlasItem Atlas
	{
		get
		{
			// No manager or an out-of-range index yields null rather than throwing.
			if (Manager != null && Index >= 0 && Index < AtlasNames.Count)
			{
				return Manager.GetAtlasItem(AtlasNames[Index]);
			}
			return null;
		}
	}

	protected void Start()
	{
		// A MeshRenderer is added only when no Renderer of any kind is present.
		Renderer comp = gameObject.GetComponent<Renderer>();
		
		if (comp == null)
			gameObject.AddComponent<MeshRenderer>();
	}

	private void OnDestroy()
	{
		MeshFilter filter = gameObject.GetComponent<MeshFilter>();
		
		if (filter != null)
		{
			// The shared mesh is cleared and destroyed with the sprite, so any other filter using
			// the same mesh loses it too.
			if (filter.sharedMesh != null)
			{
				filter.sharedMesh.Clear();
				UnityEngine.Object.DestroyImmediate(filter.sharedMesh);
				filter.sharedMesh = null;
			}
			else
			{
				UnityEngine.Object.DestroyImmediate(filter);
			}
		}
		
		filter = null;
	}

	/// <summary>
	/// Mesh should be regenerated. Typically called on Update after it is marked as being invalid.
	/// </summary>
	public virtual void UpdateMesh()
	{
		// Mesh building is left to a PropMeshGenerator on the same object. Without one, this does
		// nothing.
		PropMeshGenerator generator = gameObject.GetComponent<PropMeshGenerator>();
		
		if (generator != null)
		{
			generator.GenerateMesh();
		}
	}

	/// <summary>
	/// Pads the atlas names if the list is less than count.
	/// </summary>
	/// <param name='count'>
	/// Count size.
	/// </param>
	public virtual void PadAtlasNames(int count)
	{
		if (AtlasNames == null)
			AtlasNames = new List<string>();
		
		// The list only grows, and entries past count are kept. For example, 2 names padded to 5
		// adds 3 empty names.
		while (AtlasNames.Count < count)
		{
			AtlasNames.Add(string.Empty);
		}
	}

	/// <summary>
	/// Gets the name of the atlas at the provided atlas index.
	/// </summary>
	/// <returns>The atlas name at the provided atlas index.</returns>
	/// <param name="atlasIndex">Atlas index.</param>
	public virtual string GetAtlasNameAtIndex(int atlasIndex)
	{
		if (AtlasNames != null && atlasIndex >= 0 && atlasIndex < AtlasNames.Count)
			return AtlasNames[atlasIndex];
		return string.Empty;
	}

	/// <summary>
	/// Sets the name of the atlas name at the provided atlas index.
	/// </summary>
	/// <param name="atlasName">Atlas name.</param>
	/// <param name="atlasIndex">Atlas index.</param>
	public virtual void SetAtlasNameAtIndex(string atlasName, int atlasIndex)
	{
		// Negative indices are ignored without any event.
		if (atlasIndex < 0)
			return;
		
		// Writing past the end pads with empty names first, so index 4 on a 2-item list yields 5
		// items.
		if (atlasIndex >= AtlasNames.Count)
			PadAtlasNames(atlasIndex + 1);

		// Set the atlas name at the target index.
		AtlasNames[atlasIndex] = atlasName;

		// The event fires after the name is stored, so listeners reading AtlasNames or Atlas see
		// the new name.
		if (atlasIndex == Index && currentAtlasChanged != null)
			currentAtlasChanged(this);
	}
}
