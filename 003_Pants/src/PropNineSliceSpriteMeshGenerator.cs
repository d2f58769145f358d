/*
 * Builds a nine-slice rectangle mesh from Frame and UVs through
 * PropMeshGenerator.CreateRectNineSlice, using the Top, Bottom, Left and Right insets and a base
 * size. UpdateSpriteData first runs the base update, then copies the atlas item's size into the
 * base size when a PropSprite with an atlas is present. CreateMesh destroys the old shared mesh
 * before assigning the new one.
 */
using UnityEngine;

[AddComponentMenu("Propulsion/GUI/Mesh Generator/Sprite/Nine Slice")]
public class PropNineSliceSpriteMeshGenerator : PropSpriteMeshGenerator
{
	[SerializeField]
	protected float _top;

	[SerializeField]
	protected float _bottom;

	[SerializeField]
	protected float _left;

	[SerializeField]
	protected float _right;

	[SerializeField]
	protected Vector2 _baseSize = Vector2.one;
	
	public float Top
	{
		get
		{
			return _top;
		}
		set
		{
			_top = value;
		}
	}
	
	public float Bottom
	{
		get
		{
			return _bottom;
		}
		set
		{
			_bottom = value;
		}
	}
	
	public float Left
	{
		get
		{
			return _left;
		}
		set
		{
			_left = value;
		}
	}
	
	public float Right
	{
		get
		{
			return _right;
		}
		set
		{
			_right = value;
		}
	}
	
	public Vector2 BaseSize 
	{
		get 
		{
			return _baseSize;
		}
		set 
		{
			_baseSize = value;

			// Zero, near-zero or negative components become float.Epsilon, so the stored size
			// stays strictly positive; for example, setting (0, -2) stores (float.Epsilon,
			// float.Epsilon).
			if (Mathf.Approximately(_baseSize.x, 0.0f) || _baseSize.x < 0.0f)
			{
				_baseSize.x = float.Epsilon;
			}
			
			if (Mathf.Approximately(_baseSize.y, 0.0f) || _baseSize.y < 0.0f)
			{
				_baseSize.y = float.Epsilon;
			}
		}
	}
	
	protected override Mesh CreateMesh()
	{
		Mesh newMesh = PropMeshGenerator.CreateRectNineSlice(BaseSize, Frame, Top, Bottom, Left, Right, UVs, Tint);
		
		if (gameObject.GetComponent< MeshFilter >().sharedMesh != null)
		{
			Object.Destroy(gameObject.GetComponent< MeshFilter >().sharedMesh);
		}
		
		gameObject.GetComponent< MeshFilter >().sharedMesh = newMesh;

		return newMesh;
	}

	public override void UpdateSpriteData()
	{
		base.UpdateSpriteData();

		PropSprite sprite = gameObject.GetComponent< PropSprite >();
		
		if (sprite == null)
		{
			return;
		}
		
		PropAtlasItem item = sprite.Atlas;
		
		if (item == null)
		{
			return;
		}

		// This writes the field directly and bypasses the BaseSize setter's clamp, so an atlas
		// item size of zero is stored unchanged; without a sprite or atlas item, _baseSize keeps
		// its previous value.
		_baseSize = item.Size;
	}
}
