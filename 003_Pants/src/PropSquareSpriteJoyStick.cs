using UnityEngine;
using Propulsion;

[ExecuteInEditMode]
public class PropSquareSpriteJoyStick : PropSpriteJoyStick
{
    #region Protected Properties

    /** The area in which the joystick will receive input from the user. */
    protected BoxCollider _triggerArea = null;

    /** The range this joystick can travel if its within its trigger area. */
    [SerializeField]
    protected Vector2 _range = Vector2.one;
    #endregion

    #region Getters & Setters
    /**
     * The current offset of the joystick thumb, clamped to the range.
     */
    public override Vector2 Offset
    {
        get { return _offset; }
        set 
        {
            // Each axis is clamped to plus or minus Range. With Range (50, 50), an input of (80,
            // -20) stores (50, -20).
            Vector2 range = new Vector2(Mathf.Clamp(value.x, -Range.x, Range.x), Mathf.Clamp(value.y, -Range.y, Range.y));
            // Equal values are a no-op, so valueChanged fires only on a real change.
            if (_offset == range)
                return;
            _offset = range;
            
            // Keeps the thumb's own z so its draw order is preserved.
            Thumb.View.CachedTransform.localPosition = new Vector3(_offset.x, _offset.y, Thumb.View.CachedTransform.localPosition.z);
            
            // Call the value did change callback.
            if (valueChanged != null)
                valueChanged(this);
        }
    }

    /*  This is the range the joystick can travel using its dimensions and size.*/
    public virtual Vector2 Range
    {
        get { return _range; }
        set 
        {
            // Never below the smallest positive float, so dividing by Range in Value never divides
            // by zero.
            _range = new Vector2(Mathf.Max(value.x, System.Single.Epsilon),
                    Mathf.Max(value.y, System.Single.Epsilon));
        }
        
    }

    /**
     * The current value of this joystick, the offset relative to the range.
     */
    public override Vector2 Value
    {
        get 
        { 
            // Each axis of the offset normalized to -1..1, given the clamp in the Offset setter.
            return new Vector2(Offset.x / Range.x, Offset.y / Range.y); 
        }
    }

    /** The area in which the joystick will receive input from the user. */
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

    #endregion

    #region Utilities
    
    protected override void OnBackgroundMeshUpdate(PropSpriteView sender)
    {
        // The base sizes the view first; the trigger area and range are then taken from the same
        // background mesh.
        base.OnBackgroundMeshUpdate(sender);

        if (CopyTriggerArea)
        {
            Mesh mesh =  Background.GetComponent<MeshFilter>().sharedMesh;
            if (mesh == null || mesh.vertexCount == 0)
            {
                // With no background mesh the trigger area is disabled and Range is left as it
                // was, until a mesh with vertices enables it again below.
                this.TriggerArea.enabled = false;   
                return;
            }
                
            TriggerArea.enabled = true;
            TriggerArea.center = mesh.bounds.center + TriggerAreaOffset;
            TriggerArea.size = mesh.bounds.size + TriggerAreaPadding;
            
            // The range is half the trigger size on each axis, padding included. A 100 by 60 area
            // gives a range of (50, 30).
            Range = new Vector2(TriggerArea.size.x * 0.5f, TriggerArea.size.y * 0.5f);
        }
    }

    #endregion
}
