using UnityEngine;

/// <summary>
/// Hands out the atlas items by name. The items come from the Sprite resources of those names.
/// </summary>
public class PropAtlasManager
{
	private static PropAtlasManager _instance;

	public static PropAtlasManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new PropAtlasManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The item of that name, or null for an empty name.
	/// </summary>
	public PropAtlasItem GetAtlasItem(string atlasName)
	{
		if (string.IsNullOrEmpty(atlasName))
		{
			return null;
		}
		Sprite sprite = Resources.Load<Sprite>(atlasName);
		if (sprite == null)
		{
			return null;
		}
		Rect r = sprite.rect;
		float w = sprite.texture != null ? sprite.texture.width : r.width;
		float h = sprite.texture != null ? sprite.texture.height : r.height;
		return new PropAtlasItem { Size = new Vector2(r.width, r.height), UVs = new Rect(r.x / w, r.y / h, r.width / w, r.height / h) };
	}
}
