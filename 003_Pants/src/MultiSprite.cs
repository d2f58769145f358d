using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The sprites cut from one texture, looked up by name.
/// </summary>
public class MultiSprite
{
	private readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

	public MultiSprite(string textureName)
	{
		foreach (Sprite s in Resources.LoadAll<Sprite>(textureName))
		{
			_sprites[s.name] = s;
		}
	}

	/// <summary>
	/// The sprite of that name, or null when the texture has none.
	/// </summary>
	public Sprite GetSprite(string spriteName)
	{
		Sprite s;
		return _sprites.TryGetValue(spriteName, out s) ? s : null;
	}
}
