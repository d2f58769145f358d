using UnityEngine;
using Propulsion;

[ExecuteInEditMode]
[AddComponentMenu("Propulsion/GUI/Compound/Slider Sprite View")]
public class PropSliderSpriteView : MonoBehaviour
{
    #region Public Properties

    /**
     * A callback that will be sent when the value of the slider changes.
	 */
    public System.Action<PropSliderSpriteView> valueChanged;
    public System.Action<PropSliderSpriteView> didLayout;

    [SerializeField]
    public float _minimumValue = 0f;

    [SerializeField]
    private float _sliderValue = 0.5f;

    #endregion

    #region Protected Properties

    /** The view this script is applied to. Assigned in the inspector */
    protected PropView _view = null;

    /** The control that will be used to capture user input. */
    protected PropControl _control = null;

    /** The sprite used to draw the minimum track of a slider. */
    protected PropSpriteView _minimumTrackSprite = null;

    /** The sprite used to draw the maximum track of a slider. */
    protected PropSpriteView _maximumTrackSprite = null;

    /** The sprite used to draw the thumb of the slider. */
    protected PropSpriteView _thumbSprite = null;

    /** The area in which the slider will receive input from the user. */
    protected BoxCollider _triggerArea = null;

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
    
    /** If this value is true, the slider will return to the middle value when the user releases. */
    [SerializeField]
    protected bool _resetOnRelease = true;

    /** If this value is true, the sliders range of motion will be horizontal. 
     * False, its range of motion will be vertical. */
    [SerializeField]
    public bool _isHorizontal = true;

    /** The maximum value that can be set to this slider. */
    [SerializeField]
    public float _maximumValue = 100f;

    private float _maxHit = 1f;
    private float _minHit = -1f;

    #endregion

    #region Getters & Setters

    /**
     * The current normalized value of this slider. This value is 
     * clamped between 0 and 1.
     */
    public float SliderValue
    {
        get { return _sliderValue; }
        set
        {
            float clamped = Mathf.Clamp01(value);
            // Setting an equal value is a no-op, so valueChanged only fires on a real change and
            // no mesh is rebuilt needlessly.
            if (Mathf.Approximately(_sliderValue, clamped))
                return;

            // Set the value internally
            _sliderValue = clamped;

            // Do the required interface work for a new value to be set.
            this.MatchThumb();
            // The thumb and the minimum track both follow the new value; the callback runs last so
            // listeners see the updated visuals.
            this.UpdateClampModifer();

            // Call the value did change callback.
            if (valueChanged != null)
                valueChanged(this);
        }
    }
        public float ReturnValue 
        { 
            get{ 
                    // Scales the 0..1 value into MinimumValue..MaximumValue. With min 0 and max
                    // 100, a value of 0.5 returns 50. Only SliderValue is clamped; the bounds
                    // themselves are not checked.
                    return SliderValue * (this._maximumValue - this._minimumValue) + this._minimumValue;
                }    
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
        
    /** The sprite used to draw the minimum track of a slider. */
    public virtual PropSpriteView MinimumTrackSprite
    {
        get
        {
            if (_minimumTrackSprite != null)
                return _minimumTrackSprite;

            // Try to set the sprite in the inspector. If its null, find it or add it.
            this.MinimumTrackSprite = this.FindOrCreateSliderSprite("MinimumTrackSprite");
            // Pushed forward on z so the filled track draws in front of the maximum track.
            _minimumTrackSprite.transform.localPosition = new Vector3(0, 0, -10);

            return _minimumTrackSprite;
        }
        set
        {
            if (_minimumTrackSprite == value)
                return;

            _minimumTrackSprite = value;
        }
    }

    /** The sprite used to draw the maximum track of a slider. */
    public virtual PropSpriteView MaximumTrackSprite
    {
        get
        {
            if (_maximumTrackSprite != null)
                return _maximumTrackSprite;

            // Try to set the sprite in the inspector. If its null, find it or add it.
            this.MaximumTrackSprite = this.FindOrCreateSliderSprite("MaximumTrackSprite");

            return _maximumTrackSprite;
        }
        set
        {
            if (_maximumTrackSprite == value)
                return;

            _maximumTrackSprite = value;
        }
    }

    /** The sprite used to draw the thumb of the slider. */
    public virtual PropSpriteView ThumbSprite
    {
        get
        {
            if (_thumbSprite != null)
                return _thumbSprite;

            // Try to set the sprite in the inspector. If its null, find it or add it.
            this.ThumbSprite = this.FindOrCreateSliderSprite("ThumbSprite");
            // The thumb sits further forward than the minimum track at -10, so it draws on top of
            // both tracks.
            _thumbSprite.transform.localPosition = new Vector3(0, 0, -20);

            return _thumbSprite;
        }
        set
        {
            if (_thumbSprite == value)
                return;

            _thumbSprite = value;
        }
    }

    /** Pass through for the clamp mesh modifier. */
    public PropClampMeshModifier MinTrackClampModifier
    {
        // Reading this can create the minimum track sprite and its clamp modifier on first access.
        get { return this.MinimumTrackSprite.ClampMeshModifier; }
    }

    /** The area in which the slider will receive input from the user. */
    public virtual BoxCollider TriggerArea
    {
        get
        {
            if (_triggerArea != null)
                return _triggerArea;

            // Try to set the control in the inspector. If its null, find it or add it.
            _triggerArea = gameObject.FindOrAddComponent<BoxCollider>();

            return _triggerArea;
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

    /** The resetOnRelease paramter defines if the slider will return its thumb
     * to the center of the track if the user releases the control. */
    public virtual bool ResetOnRelease
    {
        get { return _resetOnRelease; }
        set { _resetOnRelease = value; }
    }

    /** The horizontal paramter defines whether the slider travels 
     * along the will travel along the X axis. Otherwise its Y axis. */
    public virtual bool IsHorizontal
    {
        get { return _isHorizontal; }
        set { _isHorizontal = value; }
    }    

    /** The maximum value a slider can have. */
    public virtual float MaximumValue
    {
        get { return _maximumValue; }
        set { _maximumValue = value; }
    }

    /** The minimum value a slider can have. */
    public virtual float MinimumValue
    {
        get { return _minimumValue; }
        set { _minimumValue = value; }
    }

    #endregion

    #region Unity Interface

    private void OnEnable()
    {
        this.ConnectComponents();
        // Runs after the callbacks are connected, so the frame, the trigger area and the hit range
        // are set before any input arrives.
        this.UpdateDisplay();
    }

    private void OnDisable()
    {
        this.DisconnectComponents();
    }

    #endregion

    #region Internal Callbacks
    
    /**
     * This callback is fired when the control comes into contact with the trigger area.
	 */
    protected virtual void OnSliderPan(PropControl sender, PropGestureTouch touch)
    {
        // Bail out if this slider is not the object receiving the DragOver
        if (sender.State == PropControlState.Disabled || touch.startHit.transform != this.View.CachedTransform)
            return;

        // Convert the touch to local space. 
        Vector3 worldToLocal = this.transform.InverseTransformPoint(touch.hit.point);
        float value = 0;

        if (_isHorizontal) // Traveling along the X axis
            value = Mathf.Clamp(worldToLocal.x, _minHit, _maxHit); 
        else // Traveling along the Y axis
            value = Mathf.Clamp(worldToLocal.y, _minHit, _maxHit);

        // Maps the clamped hit from [_minHit, _maxHit] onto 0..1. With _maxHit = 2 and _minHit =
        // -2, a hit at x = 1 gives (1 + 2) / (2 + 2) = 0.75.
        this.SliderValue = (value + Mathf.Abs(_minHit)) / (_maxHit + Mathf.Abs(_minHit));
    }

    /**
     * This callback is fired when the control is released while over the object.
	 */
    protected virtual void OnSliderRelease(PropControl sender, PropGestureTouch touch)
    {
        // Bail out if this slider is not the object receiving the DragOver
        if (sender.State == PropControlState.Disabled || touch.startHit.transform != this.View.CachedTransform)
            return;

        if (_resetOnRelease)
            this.SliderValue = 0.5f;
    }
    
    /**
     * This callback is sent every time the view has been laid out
	 */
    protected virtual void OnViewDidLayout(PropView sender)
    {
        if (didLayout != null)
            didLayout(this);
    }

    protected virtual void OnGeneratedMesh(PropSpriteView sender)
    {
        this.UpdateDisplay();
    }

    #endregion

    #region Utilities

    /**
     * Each time a slider is used, we need to generate it's track and thumb
     * sprites. This function trys to find them if they exist, otherwise it
     * creates them. Then adds a sprite component to it.
     */
    protected virtual PropSpriteView FindOrCreateSliderSprite(string spriteName)
    {
        // Searched under the view's transform, while new children are parented to this.transform;
        // the two are the same only when the PropView is on this object.
        Transform child = this.View.CachedTransform.Find(spriteName);
        if (child == null)
        {
            // We could not find the child, so we generate one.
            GameObject go = new GameObject(spriteName);
            child = go.transform;
            child.parent = this.transform;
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
        ConnectChildSprites();
    }

    protected virtual void DisconnectComponents()
    {
        DisconnectView();
        DisconnectControl();
        DisconnectChildSprites();
    }

    protected virtual void ConnectView()
    {
        // A plain assignment, so it replaces any other listener on the view's layout callback, and
        // DisconnectView clears it for everyone.
        View.viewDidLayout = OnViewDidLayout;
    }

    protected virtual void DisconnectView()
    {
        View.viewDidLayout = null;
    }

    /** This function attaches the slider to the control's call backs. */
    protected virtual void ConnectControl()
    {
        // Connect our delegate functions
        Control.dragOver        = OnSliderPan;
        Control.release         = OnSliderRelease;
        // Releasing outside the area resets the slider the same way as releasing over it.
        Control.releaseOutside  = OnSliderRelease;
    }

    protected virtual void DisconnectControl()
    {
        // Disconnect our delegate functions
        Control.dragOver        = null;
        Control.release         = null;
        Control.releaseOutside  = null;
    }

    protected virtual void ConnectChildSprites()
    {
        // Only the maximum track and the thumb trigger UpdateDisplay. The minimum track is
        // regenerated by UpdateDisplay itself, so hooking it up would loop.
        MaximumTrackSprite.generatedMesh = OnGeneratedMesh;
        ThumbSprite.generatedMesh = OnGeneratedMesh;
        MinimumTrackSprite.enabled = true;
    }

    protected virtual void DisconnectChildSprites()
    {
        MaximumTrackSprite.generatedMesh = null;
        ThumbSprite.generatedMesh = null;
    }
    /**
     * This function moves the sprite used as the thumb. This function can be overloaded to
     * position the sprite differently
     */
    protected virtual void MatchThumb()
    {
        Vector3 localLocation = ThumbSprite.View.CachedTransform.localPosition; 
        // Inverse of the mapping in OnSliderPan: a value of 0.75 with hits of -2 and 2 gives 0.75
        // * 4 - 2 = 1, so the thumb sits at local x = 1.
        float interpolatedRange = _sliderValue * (_maxHit + Mathf.Abs(_minHit)) + _minHit;
        if (_isHorizontal) // Traveling along the X axis
            localLocation.x = interpolatedRange;
        else // Traveling along the Y axis
            localLocation.y = interpolatedRange;

        ThumbSprite.View.CachedTransform.localPosition = localLocation;
    }

    /**
     * This function allows the user to update a clamp modifier,
     * which will generate mesh for the track sprites.
     */
    protected virtual void UpdateClampModifer()
    {
        // The filled track spans from the frame's minimum edge to the point given by the value.
        // With a width of 200 and min.x = -100, a value of 0.25 puts max.x at -50.
        Bounds controlBounds = View.Frame;
        Vector3 min = controlBounds.min,
                max = controlBounds.max;

        // Determine the axis of motion and update accordingly
        if (_isHorizontal) // Traveling along the X axis
            max.x = controlBounds.size.x * SliderValue + min.x;
        else // Traveling along the Y axis
            max.y = controlBounds.size.y * SliderValue + min.y;

        // Set the min track clamp modifier to have new frame.
        controlBounds.SetMinMax(min, max);
        MinTrackClampModifier.Frame = controlBounds;
        if (!MinimumTrackSprite.MeshGenerator.MeshModifiers.Contains(MinTrackClampModifier))
            MinimumTrackSprite.MeshGenerator.MeshModifiers.Add(MinTrackClampModifier);

        // Finally have the track sprite generate its mesh
        MinimumTrackSprite.MeshGenerator.GenerateMesh();
    }
    /**
     * This function handles sliders geometry. It's possible for the sliders size to grow when
     * using the thumb sprite. So we generate a union of the frame, thumbbounds
     * and trackbounds to generate the new size of the trigger area.
     */
    protected virtual void UpdateDisplay()
    {
        Mesh max = MaximumTrackSprite.GetComponent<MeshFilter>().sharedMesh;
        Mesh thumb = ThumbSprite.GetComponent<MeshFilter>().sharedMesh;
        
        // Falls back to the view's own center when the maximum track has no mesh yet.
        Vector3 center = View.Frame.center;
        
        // Find the center of the items, and the total area the sprites take up
        Vector3 viewSize = Vector3.zero;
        if (max != null && max.vertexCount > 0)
        {
            center = max.bounds.center;
            viewSize = max.bounds.size;
        }
        
        if (thumb != null && thumb.vertexCount > 0)
            viewSize = new Vector3(Mathf.Max(viewSize.x, thumb.bounds.size.x), Mathf.Max(viewSize.y, thumb.bounds.size.y), 0);

        // Update both the frame and trigger area.
        if (CopyViewArea)
        {
            View.Frame = new Bounds(center + ViewAreaOffset, viewSize + ViewAreaPadding);
            // Layout fires OnViewDidLayout, which relays to didLayout listeners.
            View.Layout();
        }

        if (CopyTriggerArea)
        {
            TriggerArea.center = center + TriggerAreaOffset;
            TriggerArea.size = viewSize + TriggerAreaPadding;
        }

        // Finally update local sprite info - resposition the thumb, and update the min track clamp.
        if (_isHorizontal)
            _maxHit = Mathf.Max(View.Frame.size.x * 0.5f, 1);
        else
            _maxHit = Mathf.Max(View.Frame.size.y * 0.5f, 1);
        // The range is always symmetric around the local origin, so a value of 0.5 puts the thumb
        // at the center.
        _minHit = -_maxHit;

        // Must come after the hit range is recomputed from the new frame, or the thumb uses the
        // old range.
        this.MatchThumb();
        this.UpdateClampModifer();
    }

    #endregion
}
