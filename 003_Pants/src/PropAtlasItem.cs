using UnityEngine;

/// <summary>
/// One picture of a texture atlas: its size in pixels and its rectangle in the texture.
/// </summary>
public class PropAtlasItem
{
	public Vector2 Size;

	/// <summary>
	/// The rectangle in normalised texture space.
	/// </summary>
	public Rect UVs;
}
