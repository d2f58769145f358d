using UnityEngine;
using Propulsion;

/// <summary>
/// Abstract generator that can take its frame and UVs from the sprite's atlas item each time the
/// mesh is built. The three Copy flags choose independently whether size, anchor offset and UVs are
/// copied.
/// </summary>
[ExecuteInEditMode]
public abstract class PropSpriteMeshGenerator : PropMeshGenerator
{
	[SerializeField]
	
	/// <summary>
	/// The frame.
	/// </summary>
	protected Bounds _frame;
	
	/// <summary>
	/// Gets or sets the frame.
	/// </summary>
	/// <value>
	/// The frame.
	/// </value>
	public virtual Bounds Frame
	{
		get { return _frame; }
		set
		{
			// Setting an equal frame returns early, so the mesh is rebuilt only on a real change.
			if (_frame == value)
			{
				return;
			}

			_frame = value;

			GenerateMesh();
		}
	}
	
	/// <summary>
	/// The sprite.
	/// </summary>
	protected PropSprite _sprite;
	
	/// <summary>
	/// Gets or sets the sprite.
	/// </summary>
	/// <value>
	/// The sprite.
	/// </value>
	public virtual PropSprite Sprite
	{
		get
		{
			if (_sprite != null)
			{
				return _sprite;
			}

			// Reading Sprite can add a PropSprite to this GameObject, also in edit mode. The
			// setter stores it so later reads return it directly.
			Sprite = gameObject.FindOrAddComponent<PropSprite>();

			return _sprite;
		}
		set
		{
			if (_sprite == value)
			{
				return;
			}
			
			_sprite = value;
		}
	}
	
	[SerializeField]
	
	/// <summary>
	/// The UVs.
	/// </summary>
	protected Rect _uvs = new Rect(0, 0, 1, 1);
	
	/// <summary>
	/// Gets or sets the UVs.
	/// </summary>
	/// <value>
	/// The UVs.
	/// </value>
	public virtual Rect UVs
	{
		get { return _uvs; }
		set
		{
			if (_uvs == value)
			{
				return;
			}

			_uvs = value;

			GenerateMesh();
		}
	}
	
	[SerializeField]
	
	/// <summary>
	/// The copy atlas size.
	/// </summary>
	protected bool _copyAtlasSize = true;
	
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="PropSpriteMeshGenerator"/> copy atlas size.
	/// </summary>
	/// <value>
	/// <c>true</c> if copy atlas size; otherwise, <c>false</c>.
	/// </value>
	public bool CopyAtlasSize
	{
		get { return _copyAtlasSize; }
		set
		{
			_copyAtlasSize = value;
		}
	}
	
	[SerializeField]
	
	/// <summary>
	/// The copy anchor point.
	/// </summary>
	protected bool _copyAnchorPoint = true;
	
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="PropSpriteMeshGenerator"/> copy anchor point.
	/// </summary>
	/// <value>
	/// <c>true</c> if copy anchor point; otherwise, <c>false</c>.
	/// </value>
	public bool CopyAnchorPoint
	{
		get { return _copyAnchorPoint; }
		set
		{
			_copyAnchorPoint = value;
		}
	}
	
	[SerializeField]
	
	/// <summary>
	/// The copy atlas UVs.
	/// </summary>
	protected bool _copyAtlasUVs = true;
	
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="PropSpriteMeshGenerator"/> copy atlas UVs.
	/// </summary>
	/// <value>
	/// <c>true</c> if copy atlas UVs; otherwise, <c>false</c>.
	/// </value>
	public bool CopyAtlasUVs
	{
		get { return _copyAtlasUVs; }
		set
		{
			_copyAtlasUVs = value;
		}
	}
	
	[SerializeField]
	
	/// <summary>
	/// The tint.
	/// </summary>
	protected Color _tint = Color.white;
	
	/// <summary>
	/// Gets or sets the tint.
	/// </summary>
	/// <value>
	/// The tint.
	/// </value>
	public Color Tint
	{
		get { return _tint; }
		set
		{
			_tint = value;
		}
	}

	/// <summary>
	/// Updates the sprite data.
	/// </summary>
	public virtual void UpdateSpriteData()
	{
		// With every copy flag off, the serialized frame and UVs stay as they are.
		if (!CopyAnchorPoint && !CopyAtlasSize && !CopyAtlasUVs)
		{
			return;
		}
		
		PropAtlasItem atlasItem = Sprite.Atlas;

		var spriteFrame = new Rect(_frame.min.x, _frame.min.y, _frame.size.x, _frame.size.y);
		
		// Without an atlas item, CopyAtlasSize collapses the frame to zero size about its centre,
		// and the UVs stay unchanged.
		if (atlasItem == null)
		{
			if (CopyAtlasSize)
			{
				_frame = new Bounds(_frame.center, Vector3.zero);
			}
			
			return;
		}
		
		if (CopyAtlasSize)
		{
			spriteFrame.width = atlasItem.Size.x;
			spriteFrame.height = atlasItem.Size.y;
		}
		
		if (CopyAnchorPoint)
		{
			// The anchor places the frame relative to local zero. Middle anchors round half the
			// size to whole units: width 100 gives x = -50, so the frame spans -50..50.
			switch (Sprite.AnchorPoint)
			{
				case PropAnchorPoint.TopLeft:
					spriteFrame.x = 0;
					spriteFrame.y = -spriteFrame.height;
				break;
			
				case PropAnchorPoint.TopMiddle:
					spriteFrame.x = -Mathf.RoundToInt(spriteFrame.width * 0.5f);
					spriteFrame.y = -spriteFrame.height;
				break;
			
				case PropAnchorPoint.TopRight:
					spriteFrame.x = -spriteFrame.width;
					spriteFrame.y = -spriteFrame.height;
				break;
			
				case PropAnchorPoint.MiddleLeft:
					spriteFrame.x = 0;
					spriteFrame.y = -Mathf.RoundToInt(spriteFrame.height * 0.5f);
				break;
			
				case PropAnchorPoint.MiddleMiddle:
					spriteFrame.x = -Mathf.RoundToInt(spriteFrame.width * 0.5f);
					spriteFrame.y = -Mathf.RoundToInt(spriteFrame.height * 0.5f);
				break;
			
				case PropAnchorPoint.MiddleRight:
					spriteFrame.x = -spriteFrame.width;
					spriteFrame.y = -Mathf.RoundToInt(spriteFrame.height * 0.5f);
				break;
			
				case PropAnchorPoint.BottomLeft:
					spriteFrame.x = 0;
					spriteFrame.y = 0;
				break;
			
				case PropAnchorPoint.BottomMiddle:
					spriteFrame.x = -Mathf.RoundToInt(spriteFrame.width * 0.5f);
					spriteFrame.y = 0;
				break;
			
				case PropAnchorPoint.BottomRight:
					spriteFrame.x = -spriteFrame.width;
					spriteFrame.y = 0;
				break;
			}
		}
		
		// Only x and y are replaced; the frame keeps its z centre and z size. With only
		// CopyAnchorPoint set, width and height come from the current frame.
		if (CopyAtlasSize || CopyAnchorPoint)
		{
			// The fields are written directly rather than through Frame and UVs, whose setters
			// would call GenerateMesh again from inside it.
			_frame = new Bounds(
				new Vector3(spriteFrame.center.x, spriteFrame.center.y, _frame.center.z),
				new Vector3(spriteFrame.width, spriteFrame.height, _frame.size.z));
		}
		
		if (CopyAtlasUVs)
		{
			_uvs = atlasItem.UVs;
		}
	}

	/// <summary>
	/// Generates the mesh.
	/// </summary>
	public override void GenerateMesh()
	{
		// Sprite data must be refreshed first so the base generation uses the copied frame and
		// UVs.
		UpdateSpriteData();
		
		base.GenerateMesh();
	}
}
