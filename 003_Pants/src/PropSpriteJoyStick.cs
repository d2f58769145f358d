using UnityEngine;
using Propulsion;

/// <summary>
/// Base for a joystick: wires the view, the control and the child sprites. Subclasses decide how
/// Offset is limited and shown, since the base setter stores the value as given.
/// </summary>
[ExecuteInEditMode]
public abstract class PropSpriteJoyStick : MonoBehaviour
{
    #region Public Properties

    /**
     * A callback that will be sent when the value of the joystick changes.
	 */

    public System.Action<PropSpriteJoyStick> valueChanged;
    public System.Action<PropSpriteJoyStick> joyStickDidLayout;
    #endregion

    #region Protected Properties

    /** The view this script is applied to. Assigned in the inspector */
    protected PropView _view = null;

    /** The control that will be used to capture user input. */
    protected PropControl _control = null;

    
    /** The sprite used to draw the background of the joystick. */
    protected PropSpriteView _background = null;
    
    /** The sprite used to draw the thumb of the joystick. */
    protected PropSpriteView _thumb = null;
    
    /** The current offset of the joystick thumb. */
    [SerializeField]
    protected Vector2 _offset = Vector2.zero;

    [SerializeField]
    protected bool _copyViewArea = true;

    [SerializeField]
    protected Vector3 _viewAreaOffset = Vector3.zero;

    [SerializeField]
    protected Vector3 _viewAreaPadding = Vector3.zero;

    [SerializeField]
    protected bool _copyTriggerArea = true;

    [SerializeField]
    protected Vector3 _triggerAreaOffset = Vector3.zero;

    [SerializeField]
    protected Vector3 _triggerAreaPadding = Vector3.zero;
    /** If this value is true, the joystick will return to the middle when the user releases. */
    [SerializeField]
    protected bool _resetOnRelease = true;

    /** The maximum range this slider can travel if its within its trigger area. */
    [SerializeField]
    protected Vector2 _maxOffset = Vector2.one;

    /** The center offset of the joystick */
    [SerializeField]
    protected Vector2 _center = Vector2.zero;

    #endregion

    #region Getters & Setters
    /**
     * The current offset of the joystick thumb.
     */
    public virtual Vector2 Offset
    {
        get { return _offset;}
        set 
        {   
            _offset = value;
        }
    }
    /// <summary>
    /// In the base class this is the raw offset with no normalization.
    /// </summary>
    public virtual Vector2 Value
    {
        get { return _offset;}
    }
	
	/** The view this script is applied to. Assigned in the inspector */
    public virtual PropView View
    {
        get
        {
            if (_view != null)
                return _view;

            // Try to set the control in the inspector. If its null, find it or add it.
            this.View = gameObject.FindOrAddComponent<PropView>();

            return _view;
        }
        set
        {
            if (_view == value)
                return;

            if (_view != null)
                this.DisconnectView();

            _view = value;

            if (_view != null)
                this.ConnectView();
        }
    }

    /** The control that will be used to capture user input. */
    public virtual PropControl Control
    {
        get
        {
            if (_control != null)
                return _control;

            // Try to set the control in the inspector. If its null, find it or add it.
            this.Control = gameObject.FindOrAddComponent<PropControl>();

            return _control;
        }
        set
        {
            if (_control == value)
                return;

            if (_control != null)
                this.DisconnectControl();

            _control = value;

            if (_control != null)
                this.ConnectControl();
        }
    }

    
     /** The sprite used to draw the background of a joystick. */
    public  PropSpriteView Background 
    {
        get
        {
            if (_background != null)
                return _background;

            // Try to set the sprite in the inspector. If its null, find it or add it.
            this._background = FindOrCreateSpriteView("Background");

            return _background;
        }
    }
    
    /** The sprite used to draw the thumb of a joystick. */
    public  PropSpriteView Thumb 
    {
        get
        {
            if (_thumb != null)
                return _thumb;
    
            // Try to set the sprite in the inspector. If its null, find it or add it.
            this._thumb = FindOrCreateSpriteView("Thumb");
            // Pushed forward on z so the thumb draws in front of the background.
            _thumb.transform.localPosition = new Vector3(0,0,-10);
    
        return _thumb;
        }
    }

    public virtual bool CopyViewArea
    {
        get { return _copyViewArea; }
        set { _copyViewArea = value;  }
    }

    public virtual Vector3 ViewAreaOffset
    {
        get { return _viewAreaOffset; }
        set { _viewAreaOffset = value;  }
    }

    public virtual Vector3 ViewAreaPadding
    {
        get { return _viewAreaPadding; }
        set { _viewAreaPadding = value;  }
    }

    public virtual bool CopyTriggerArea
    {
        get { return _copyTriggerArea; }
        set { _copyTriggerArea = value;  }
    }

    public virtual Vector3 TriggerAreaOffset
    {
        get { return _triggerAreaOffset; }
        set { _triggerAreaOffset = value;  }
    }

    public virtual Vector3 TriggerAreaPadding
    {
        get { return _triggerAreaPadding; }
        set { _triggerAreaPadding = value;  }
    }
  
    /** The resetOnRelease paramter defines if the joystick will return its thumb
     * to the center if the user releases the control. */
    public virtual bool ResetOnRelease
    {
        get { return _resetOnRelease; }
        set { _resetOnRelease = value; }
    }

    #endregion

    #region Unity Interface

    protected virtual void OnEnable()
    {
        this.ConnectComponents();
    }

    protected virtual void OnDisable()
    {
        this.DisconnectComponents();
    }

    #endregion
    
    #region Utilities
    
     protected virtual PropSpriteView FindOrCreateSpriteView(string objName)
    {
        // Unlike the slider, children are searched and created under this object's own transform.
        Transform child = base.transform.Find(objName);
        if (child == null)
        {
            // We could not find the child, so we generate one.
            GameObject go = new GameObject(objName);
            child = go.transform;
            child.parent = base.transform;
            child.localPosition = Vector3.zero;
            child.localRotation = Quaternion.identity;
            child.localScale = Vector3.one;
        }

        // Find the sprite component on the object
        PropSpriteView sprite = child.GetComponent<PropSpriteView>();
        if (sprite == null)
        {
            // Add the sprite component if it was not there. 
            sprite = child.gameObject.AddComponent<PropSpriteView>();
        }

        return sprite;
    }
    
    protected virtual void ConnectComponents()
    {
        ConnectView();
        ConnectControl();
        ConnectChildComponents();
    }

    protected virtual void DisconnectComponents()
    {
        DisconnectView();
        DisconnectControl();
        DisconnectChildComponents();
    }

    protected virtual void ConnectView()
    {
        View.viewDidLayout = OnViewDidLayout;
    }

    protected virtual void DisconnectView()
    {
        View.viewDidLayout = null;
    }

    protected virtual void ConnectControl()
    {
        Control.dragOver        = OnDragEvent;
        // Dragging outside the area still moves the joystick, so the thumb can follow a finger
        // past the edge until the offset is clamped.
        Control.dragOutside     = OnDragEvent;
        Control.release         = OnReleaseEvent;
        Control.releaseOutside  = OnReleaseEvent;
    }

    protected virtual void DisconnectControl()
    {
        Control.dragOver        = null;
        Control.dragOutside     = null;
        Control.release         = null;
        Control.releaseOutside  = null;
    }

    protected virtual void ConnectChildComponents()
    {
        Background.generatedMesh = OnBackgroundMeshUpdate;
        // The thumb is reactivated on every enable; nothing here deactivates it again.
        Thumb.gameObject.SetActive(true);
    }

    protected virtual void DisconnectChildComponents()
    {
        Background.generatedMesh = null;
    }   

    protected virtual void OnBackgroundMeshUpdate(PropSpriteView sender)
    {
        if (CopyViewArea)
        {
            Mesh mesh =  Background.GetComponent<MeshFilter>().sharedMesh;
            if (mesh == null || mesh.vertexCount == 0)
            {   
                // An empty or missing background mesh collapses the frame to zero size at its
                // current center.
                View.Frame = new Bounds(View.Frame.center, Vector3.zero);
                return;
            }

            View.Frame = new Bounds(mesh.bounds.center + ViewAreaOffset, mesh.bounds.size + ViewAreaPadding);
        }
    }
    protected virtual void OnViewDidLayout(PropView sender)
    {
        // The background always takes the joystick's frame after layout.
        this.Background.View.Frame = View.Frame;
        if (joyStickDidLayout != null)
            this.joyStickDidLayout(this); 
    }

    protected virtual void OnDragEvent(PropControl sender, PropGestureTouch touch)
    {
        // Bail out if this joystick is not the object receiving the drag
        if (sender.State == PropControlState.Disabled || touch.startHit.transform != this.View.CachedTransform)
            return;
        // Touch position relative to the view, divided by lossy scale to get local units. A touch
        // 30 units right of a view scaled by 2 gives x = 15. A zero scale on either axis would
        // divide by zero.
        Offset = new Vector2((touch.position.x - View.CachedTransform.position.x) / View.CachedTransform.lossyScale.x, (touch.position.y - View.CachedTransform.position.y) / View.CachedTransform.lossyScale.y);
    }

    /**
     * This callback is fired when the control is released.
	 */
    protected virtual void OnReleaseEvent(PropControl sender, PropGestureTouch touch)
    {
        if (this.ResetOnRelease) // Reset the joystick back to the middle
            this.Offset = Vector2.zero;
    }

    #endregion
}
