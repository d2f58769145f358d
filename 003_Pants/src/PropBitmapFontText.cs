using UnityEngine;
using Propulsion;

/// <summary>
/// Text drawn as one quad a character into the MeshFilter on its object, laid out within Frame by
/// its justification, and clipped to the frame when ClampTextToFrame is set.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[AddComponentMenu("Propulsion/GUI/Base/Bitmap Font Text")]
public class PropBitmapFontText : PropText
{
	/// <summary>
	/// Glyph height, in units, at CharacterSize 1; a glyph advances half of it.
	/// </summary>
	public const float GlyphHeight = 32f;

	[SerializeField] protected Bounds _frame;
	[SerializeField] protected Color _color = Color.white;
	[SerializeField] protected bool _clampTextToFrame;
	[SerializeField] protected TextAsset _fontAsset;

	public Bounds Frame
	{
		get { return _frame; }
		set
		{
			_frame = value;
			UpdateMesh();
		}
	}

	public Color Color
	{
		get { return _color; }
		set
		{
			_color = value;
			Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
			if (mesh != null)
			{
				Color[] colors = mesh.colors;
				for (int i = 0; i < colors.Length; i++)
				{
					colors[i] = value;
				}
				mesh.colors = colors;
			}
		}
	}

	public bool ClampTextToFrame
	{
		get { return _clampTextToFrame; }
		set
		{
			_clampTextToFrame = value;
			if (value)
			{
				gameObject.FindOrAddComponent<PropClampMeshModifier>();
			}
			UpdateMesh();
		}
	}

	/// <summary>
	/// The clamp modifier on this object, if there is one.
	/// </summary>
	public PropClampMeshModifier ClampMeshModifier
	{
		get { return GetComponent<PropClampMeshModifier>(); }
	}

	/// <summary>
	/// The bitmap font's description.
	/// </summary>
	public TextAsset FontAsset
	{
		get { return _fontAsset; }
		set { _fontAsset = value; }
	}

	public Renderer TextMeshRenderer
	{
		get { return GetComponent<MeshRenderer>(); }
	}

	void OnEnable()
	{
		UpdateMesh();
	}

	protected override void TextChanged()
	{
		UpdateMesh();
	}

	/// <summary>
	/// Lays the text out again into the mesh.
	/// </summary>
	public void UpdateMesh()
	{
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter.sharedMesh != null)
		{
			Destroy(filter.sharedMesh);
		}
		string[] lines = string.IsNullOrEmpty(_text) ? new string[0] : Multiline ? _text.Split('\n') : new string[] { _text.Replace("\n", " ") };
		float height = GlyphHeight * CharacterSize;
		float advance = height * 0.5f * CharacterSpacing;
		float lineHeight = height * LineSpacing;
		float blockHeight = lines.Length > 0 ? lineHeight * (lines.Length - 1) + height : 0;
		float top = Vertical == VerticalJustification.Top ? _frame.max.y
			: Vertical == VerticalJustification.Bottom ? _frame.min.y + blockHeight : _frame.center.y + blockHeight / 2;
		int count = 0;
		foreach (string line in lines)
		{
			count += line.Length;
		}
		Vector3[] vertices = new Vector3[count * 4];
		Vector3[] normals = new Vector3[count * 4];
		Vector2[] uvs = new Vector2[count * 4];
		Color[] colors = new Color[count * 4];
		int[] triangles = new int[count * 6];
		int v = 0, t = 0;
		for (int l = 0; l < lines.Length; l++)
		{
			float width = lines[l].Length * advance;
			float x = Horizontal == HorizontalJustification.Left ? _frame.min.x
				: Horizontal == HorizontalJustification.Right ? _frame.max.x - width : _frame.center.x - width / 2;
			float y = top - l * lineHeight;
			for (int c = 0; c < lines[l].Length; c++, x += advance)
			{
				Bounds quad = new Bounds(new Vector3(x + advance / 2, y - height / 2, _frame.center.z), new Vector3(advance, height, 0));
				PropMeshGenerator.InsertRect(ref vertices, ref normals, ref uvs, ref triangles, ref colors, v, t, quad, new Rect(0, 0, 1, 1), _color);
				v += 4;
				t += 6;
			}
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.uv = uvs;
		mesh.colors = colors;
		mesh.triangles = triangles;
		filter.sharedMesh = mesh;
		PropClampMeshModifier clamp = ClampMeshModifier;
		if (_clampTextToFrame && clamp != null)
		{
			clamp.Frame = _frame;
			clamp.ModifyMesh(mesh);
		}
	}
}
