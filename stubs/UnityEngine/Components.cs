// Stand-in for the Unity engine's rendering, audio, particle, animation and text components and assets: each holds its
// state (vertices, materials, sprite, colour, text, playing, volume); nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		private Vector3[] _vertices = new Vector3[0];
		private int[] _triangles = new int[0];
		private Vector2[] _uv = new Vector2[0];
		private Vector3[] _normals = new Vector3[0];
		private Color[] _colors = new Color[0];

		public Bounds bounds;

		public Mesh()
		{
			name = "";
		}

		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
		public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = (int[])value.Clone(); RecalculateBounds(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])_normals.Clone(); } set { _normals = (Vector3[])value.Clone(); } }
		public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = (Color[])value.Clone(); } }
		public int vertexCount { get { return _vertices.Length; } }

		public void RecalculateBounds()
		{
			if (_vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(_vertices[0], Vector3.zero);
			foreach (Vector3 v in _vertices)
			{
				b.Encapsulate(v);
			}
			bounds = b;
		}

		public void Clear()
		{
			_vertices = new Vector3[0];
			_triangles = new int[0];
			_uv = new Vector2[0];
			_normals = new Vector3[0];
			_colors = new Color[0];
			bounds = new Bounds();
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Shader : Object
	{
		/// <summary>
		/// Gives a new shader for any name, even one that exists nowhere, where Unity returns null
		/// for a name it can't find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	/// <summary>
	/// A picture: missing art is a blank one with a size, so that what is sized from it isn't empty.
	/// </summary>
	public class Sprite : Object
	{
		public Rect rect;
		public Texture2D texture;

		internal static Sprite Blank(string name)
		{
			return new Sprite { name = name, rect = new Rect(0, 0, 64, 64), texture = new Texture2D(64, 64) { name = name } };
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;

	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		private Vector3[] _positions = new Vector3[0];

		public void SetVertexCount(int count) { Array.Resize(ref _positions, count); }
		public void SetPosition(int index, Vector3 position) { _positions[index] = position; }

		/// <summary>
		/// The line's points (the stand-in shows them).
		/// </summary>
		public Vector3[] Positions { get { return (Vector3[])_positions.Clone(); } }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUIElement : Behaviour
	{
	}

	public class GUIText : GUIElement
	{
		public string text = "";
	}

	public class GUITexture : GUIElement
	{
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		private bool _playing;

		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool playOnAwake = true;

		public bool isPlaying { get { return _playing; } }

		/// <summary>
		/// isPlaying stays true until Stop or Pause, and the delay is ignored; in Unity it turns
		/// false when a clip that doesn't loop ends.
		/// </summary>
		public void Play() { _playing = true; }
		public void Play(ulong delay) { _playing = true; }
		public void Stop() { _playing = false; }
		public void Pause() { _playing = false; }

	}

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000;
	}

	public class ParticleSystem : Component
	{
		private bool _playing;

		public float duration = 1;
		public bool loop;
		public bool playOnAwake = true;

		public bool isPlaying { get { return _playing; } }

		/// <summary>
		/// isPlaying stays true until Stop, where Unity's system stops once a non-looping run has
		/// finished; Clear below removes nothing.
		/// </summary>
		public void Play() { _playing = true; }
		public void Stop() { _playing = false; }
		public void Clear() { }
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

		public float speed = 1;

		public void SetBool(string name, bool value) { _parameters[name] = value; }
		public bool GetBool(string name) { object v; return _parameters.TryGetValue(name, out v) && (bool)v; }
	}
}
