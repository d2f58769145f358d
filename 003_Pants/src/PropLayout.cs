using UnityEngine;

/// <summary>
/// Component used to position other components.
/// </summary>
public abstract class PropLayout: MonoBehaviour
{
	/// <summary>
	/// The game object that will be laid out.
	/// </summary>
	[HideInInspector] 
	[SerializeField] 
	protected PropView _view;
	
	/// <summary>
	/// The target game object.
	/// </summary>
	[SerializeField] 
	[HideInInspector] 
	protected PropView _target;
	
	/// <summary>
	/// Should this layout use the bounding frame (if available) or just use the transform position/scale?
	/// </summary>
	[SerializeField] 
	protected bool _layoutFrame;
	
	/// <summary>
	/// The axis that this layout visual object will be placed.
	/// </summary>
	[HideInInspector] 
	[SerializeField] 
	protected PropAxis _viewAxis = PropAxis.x;
	
	/// <summary>
	/// The view that will be laid out.
	/// </summary>
	public virtual PropView View
	{
		get
		{
			if (_view != null)
			{
				return _view;
			}
			
			// The lookup is cached once found. A null result is looked up again on every read.
			_view = gameObject.GetComponent<PropView>();
			return _view;
		}
		set
		{
			_view = value;
		}
	}

	public virtual PropView Target
	{
		get
		{
			if (_target != null)
			{
				return _target;
			}

			// With no explicit target, the parent's PropView is used. A root object has no target,
			// so the layouts do nothing.
			if (transform.parent != null)
			{
				_target = transform.parent.GetComponent<PropView>();
			}
			
			return _target;
		}
		set
		{
			_target = value;
		}
	}

	/// <summary>
	/// What axis will this layout be positioning the view?
	/// </summary>
	public virtual PropAxis ViewAxis
	{
		get
		{
			return _viewAxis;
		}
		set
		{
			_viewAxis = value;
		}
	}
	
	/// <summary>
	/// Gets or sets if this layout class should use the Frame or just the transform (transform is default).
	/// </summary>
	public bool LayoutFrame
	{
		get
		{
			return _layoutFrame;
		}
		set
		{
			_layoutFrame = value;
		}
	}
	
	/// <summary>
	/// Layout this instance.
	/// </summary>
	public virtual void Layout()
	{
		
	}
	

}
