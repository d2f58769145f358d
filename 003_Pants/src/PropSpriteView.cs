using UnityEngine;
using Propulsion;

[ExecuteInEditMode]
[AddComponentMenu("Propulsion/GUI/Compound/Sprite View")]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class PropSpriteView : MonoBehaviour
{
    #region Public Properties

    /** The callbacks sent by this sprite view */
    public System.Action<PropSpriteView> viewDidLayout;
    public System.Action<PropSpriteView> spriteAnchorChanged;
    public System.Action<PropSpriteView> spriteIndexChanged;
    public System.Action<PropSpriteView> generatedMesh;

    #endregion

    #region Protected Properties

    /** The view this script is applied to. Assigned in the inspector */
    protected PropView _view;
    
    /** The sprite that provides the uv information for the mesh */
    protected PropSprite _sprite;
    
    /** The generator that builds the mesh for this view */
    protected PropSpriteMeshGenerator _meshGenerator = null;

    private PropClampMeshModifier _clampMeshModifier = null;

    #endregion

    #region Getters & Setters

    /** The view this script is applied to. Assigned in the inspector */
    public virtual PropView View
    {
        get
        {
            if (_view != null)
                return _view;

            // Try to set the view in the inspector. If its null, find it or add it.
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

    /** The sprite that provides the uv information for the mesh. */
    public virtual PropSprite Sprite
    {
        get
        {
            if (_sprite != null)
                return _sprite;

            // Try to set the sprite in the inspector. If its null, find it or add it.
            this.Sprite = gameObject.FindOrAddComponent<PropSprite>();

            return _sprite;
        }
        set
        {
            if (_sprite == value)
                return;

            if (_sprite != null)
                this.DisconnectSprite();

            _sprite = value;

            if (_sprite != null)
                this.ConnectSprite();
        }
    }

    /** A pass through property for the mesh generator */
    public virtual PropSpriteMeshGenerator MeshGenerator
    {
        get
        {
            if (_meshGenerator != null)
                return _meshGenerator;

            // Try to set it in the inspector
            this.MeshGenerator = gameObject.GetComponent<PropSpriteMeshGenerator>();
            if (_meshGenerator == null)
                this.MeshGenerator = gameObject.AddComponent<PropRectSpriteMeshGenerator>();

            return _meshGenerator;
        }
        set
        {
            if (_meshGenerator == value) 
                return;
            if (_meshGenerator != null) 
            {
                this.DisconnectMeshGenerator();
                // The old generator component is destroyed, not just detached, so only one
                // generator stays on the object. Edit mode, where Destroy is not allowed, destroys
                // it at once.
                if (Application.isPlaying) Destroy(_meshGenerator); else DestroyImmediate(_meshGenerator);
            }
            _meshGenerator = value;
            if (_meshGenerator != null)
                this.ConnectMeshGenerator();
        }
    }

    /** Pass through for the clamp mesh modifier. */
    public virtual PropClampMeshModifier ClampMeshModifier
    {
        get
        {
            if (_clampMeshModifier != null)
                return _clampMeshModifier;

            // Try to set the clamp mesh modifier in the inspector. If its null, find it or add it.
            this.ClampMeshModifier = gameObject.FindOrAddComponent<PropClampMeshModifier>();

            return _clampMeshModifier;
        }
        set
        {
            if (_clampMeshModifier == value)
                return;

            _clampMeshModifier = value;
        }
    }
  
    #endregion

    #region Unity Interface

    protected virtual void OnEnable()
    {
        this.ConnectComponents();
        // Generates once on enable so the mesh and the frame are current before anything reads
        // them.
        this.MeshGenerator.GenerateMesh();
    }

    protected virtual void OnDisable()
    {
        this.DisconnectComponents();
    }

    #endregion

    #region Connection Management
    
    protected virtual void ConnectComponents()
    {
        this.ConnectView();
        this.ConnectSprite();
        this.ConnectMeshGenerator();
    }

    protected virtual void DisconnectComponents()
    {
        this.DisconnectView();
        this.DisconnectSprite();
        this.DisconnectMeshGenerator();
    }

    protected virtual void ConnectView()
    {
        this.View.viewDidLayout                 = this.OnViewDidLayout;
    }

    protected virtual void DisconnectView()
    {
        this.View.viewDidLayout                 = null;
    }

    protected virtual void ConnectSprite()
    {
        this.Sprite.anchorPointChanged          = this.OnSpriteAnchorPointChanged;
        this.Sprite.indexChanged                = this.OnSpriteIndexChanged;
    }

    protected virtual void DisconnectSprite()
    {
        this.Sprite.anchorPointChanged          = null;
        this.Sprite.indexChanged                = null;
    }

    protected virtual void ConnectMeshGenerator()
    {
        this.MeshGenerator.generatedMesh        = this.OnGeneratedMesh;
    }

    protected virtual void DisconnectMeshGenerator()
    {
        this.MeshGenerator.generatedMesh        = null;
    }
    #endregion

	#region Callbacks
    
    /**
     * This callback is sent every time the view has been laid out
	 */
    protected virtual void OnViewDidLayout(PropView sender)
    {
        // Layout pushes the view frame into the generator without regenerating; GenerateMesh must
        // be called separately.
        this.MeshGenerator.Frame = View.Frame;
        if (viewDidLayout != null)
            viewDidLayout(this);
    }
	
    protected virtual void OnSpriteAnchorPointChanged(PropSprite sender)
    {
		this.MeshGenerator.GenerateMesh();

        if (spriteAnchorChanged != null)
            this.spriteAnchorChanged(this);
    }
	
    protected virtual void OnSpriteIndexChanged(PropSprite sender)
    {
		this.MeshGenerator.GenerateMesh();

        if (spriteIndexChanged != null)
            this.spriteIndexChanged(this);
    }
	
    /** 
     * This callback is fired when the mesh has been generated 
     */
    protected virtual void OnGeneratedMesh(PropMeshGenerator sender)
    {    
        // Update our view's frame to match the new meshes frame.
        if (View.Frame != MeshGenerator.Frame)
        {
            View.Frame = MeshGenerator.Frame;
            View.Layout();
        }
        
        if (generatedMesh != null)
            generatedMesh(this);
    }    

    #endregion
}
