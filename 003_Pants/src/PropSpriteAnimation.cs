using UnityEngine;

/// <summary>
/// Component that works with an existing PropAnimationControl to animate the PropSprites indices.
/// </summary>
[RequireComponent(typeof(PropAnimationControl))]
[AddComponentMenu("Propulsion/GUI/Base/Sprite Animation")]
public class PropSpriteAnimation : MonoBehaviour 
{	
	/// <summary>
	/// Reference to the animation controller.
	/// </summary>
	protected PropAnimationControl _animationControl;
	
	/// <summary>
	/// The sprite to animate.
	/// </summary>
	protected PropSprite _sprite;
	
	/// <summary>
	/// Auto play after Start()?
	/// </summary>
	[SerializeField] protected bool _autoPlay;
	
	/// <summary>
	/// The number of seconds between frames.
	/// </summary>
	[SerializeField] protected float _frameRate = 1f / 30f;

	public virtual PropAnimationControl AnimationControl
	{
		get
		{
			if (_animationControl != null)
			{
				return _animationControl;
			}
			
			// The delegates are hooked up on first access only, and they replace any already set
			// on the control. With no PropAnimationControl present this throws, which
			// RequireComponent normally prevents.
			_animationControl = gameObject.GetComponent<PropAnimationControl>();
			_animationControl.updateDelegate = OnAnimationUpdated;
			_animationControl.completionDelegate = OnAnimationCompleted;
			return _animationControl;
		}
	}

	/// <summary>
	/// Gets or sets the sprite. Reload() is called after this is assigned.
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
			
			// This goes through the setter, so the first successful lookup also runs Reload. If no
			// PropSprite is found, the setter returns early and the lookup repeats on the next
			// read.
			Sprite = gameObject.GetComponent<PropSprite>();
			return _sprite;
		}
		set
		{
			if (_sprite == value)
			{
				return;
			}
			
			_sprite = value;
			Reload();
		}
	}

	/// <summary>
	/// Gets or sets the number of seconds per frame.
	/// </summary>
	/// <value>
	/// The frame rate.
	/// </value>
	public virtual float FrameRate
	{
		get
		{
			return _frameRate;
		}
		set
		{
			_frameRate = value;
		}
	}

	public virtual bool AutoPlay
	{
		get
		{
			return _autoPlay;
		}
		set
		{
			_autoPlay = value;
		}
	}


	/// <summary>
	/// Starts the animation if auto play is enabled.
	/// </summary>
	protected virtual void Start()
	{
		// Reload runs before Play so the duration matches the current frame rate and atlas count.
		if (AutoPlay)
		{
			Reload();
			AnimationControl.Play();
		}
	}


	/// <summary>
	/// Recalculates the animation duration from the sprite's atlas count.
	/// </summary>
	public virtual void Reload()
	{
		if (Sprite != null)
		{
			// Each atlas name is one frame. For example, 1/30 s per frame with 15 names gives 0.5
			// s.
			AnimationControl.duration = FrameRate * Sprite.AtlasNames.Count;
		}
	}

	/// <summary>
	/// Sets the frames per second.
	/// </summary>
	/// <param name='frameCount'>
	/// The Frames per second.
	/// </param>
	public virtual void SetFramesPerSecond(float frameCount)
	{
		// The argument is frames per second and is stored as its reciprocal. Zero gives an
		// infinite frame time.
		this._frameRate = 1.0f / frameCount;
		Reload();
	}

	/// <summary>
	/// Sets the seconds per frame.
	/// </summary>
	/// <param name='seconds'>
	/// Seconds per frame.
	/// </param>
	public virtual void SetSecondsPerFrame(float seconds)
	{
		// The value is stored as given and the duration is recomputed at once.
		this._frameRate = seconds;
		Reload();
	}
	
	/// <summary>
	/// Called after the animation controller has updated.
	/// </summary>
	/// <param name='animationControl'>
	/// The animation control.
	/// </param>
	protected virtual void OnAnimationUpdated(PropAnimationControl animationControl)
	{
		// Set the current frame index.
		if (Sprite != null)
		{
			// The frame index is currentTime times duration, divided by seconds per frame and
			// floored, up to the last frame. For example, currentTime 0.5, duration 0.5 and 1/30 s
			// per frame give index 7.
			Sprite.Index = Mathf.Min(Mathf.FloorToInt(animationControl.currentTime * animationControl.duration / _frameRate), Sprite.AtlasNames.Count - 1);
		}
	}
	
	/// <summary>
	/// Called after the animation controller has completed.
	/// </summary>
	/// <param name='animationControl'>
	/// The animation control (Ignored).
	/// </param>
	protected virtual void OnAnimationCompleted(PropAnimationControl animationControl)
	{

	}
}
