using UnityEngine;
using Propulsion;

/// <summary>
/// What the scenes and prefabs of the Unity project would hold, built in code: objects, components
/// and their inspector values. Missing art is a blank placeholder of the name the code asks for.
/// </summary>
public static class Build
{
	/// <summary>
	/// An object under parent (none: a root), inactive when it is a root, so that its components get
	/// their inspector values before Awake, as in a scene being loaded.
	/// </summary>
	public static GameObject Object(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		if (parent == null)
		{
			go.SetActive(false);
		}
		else
		{
			go.transform.parent = parent;
		}
		go.transform.localPosition = localPosition;
		return go;
	}

	public static T Add<T>(string name, Transform parent, Vector3 localPosition) where T : Component
	{
		return Object(name, parent, localPosition).AddComponent<T>();
	}

	/// <summary>
	/// The main camera, orthographic, looking at the origin.
	/// </summary>
	public static Camera MainCamera(float orthographicSize)
	{
		Camera cam = Add<Camera>("Main Camera", null, new Vector3(0, 0, -500));
		cam.tag = "MainCamera";
		cam.orthographicSize = orthographicSize;
		cam.gameObject.SetActive(true);
		return cam;
	}

	public static PropBitmapFontText Label(string name, Transform parent, Vector3 localPosition, string text)
	{
		PropBitmapFontText label = Add<PropBitmapFontText>(name, parent, localPosition);
		label.Horizontal = PropText.HorizontalJustification.Center;
		label.Text = text;
		return label;
	}

	public static SpriteRenderer Sprite(string name, Transform parent, Vector3 localPosition, string spriteName)
	{
		SpriteRenderer r = Add<SpriteRenderer>(name, parent, localPosition);
		r.sprite = Resources.Load<Sprite>(spriteName);
		return r;
	}

	/// <summary>
	/// A button: a sprite with a collider where it can be tapped, whose tap sends method to target.
	/// </summary>
	public static GameObject Button(string name, Transform parent, Vector3 localPosition, Vector2 size, GameObject target, string method)
	{
		SpriteRenderer r = Sprite(name, parent, localPosition, "Button_" + name);
		r.gameObject.AddComponent<BoxCollider>().size = new Vector3(size.x, size.y, 1);
		r.gameObject.AddComponent<PropControl>();
		PropControlTrigger trigger = r.gameObject.AddComponent<PropControlTrigger>();
		trigger.ScriptToCall = target;
		trigger.MethodToRun = method;
		return r.gameObject;
	}

	/// <summary>
	/// The framework's button view with the atlas picture name, sending method to target.
	/// </summary>
	public static PropButtonSpriteView ButtonView(string name, Transform parent, Vector3 localPosition, GameObject target, string method)
	{
		PropButtonSpriteView button = Add<PropButtonSpriteView>(name, parent, localPosition);
		for (int i = 0; i < 3; i++)
		{
			button.Sprite.SetAtlasNameAtIndex("Button_" + name, i);
		}
		button.Trigger.ScriptToCall = target;
		button.Trigger.MethodToRun = method;
		return button;
	}

	public static AudioSource Audio(string name, Transform parent)
	{
		AudioSource source = Add<AudioSource>(name, parent, Vector3.zero);
		source.clip = Resources.Load<AudioClip>(name);
		source.playOnAwake = false;
		return source;
	}
}
