/*
 * Provides a base for panels that register with Scene in Awake and unregister in OnDestroy, but
 * only when that registration succeeded. Setting modeType to Modal adds a screen-sized BoxCollider
 * through BuildCollider, while Modaless destroys any collider on the panel. The key lazily falls
 * back to the runtime type name. The child tk2dCamera is looked up on first use and kept once it
 * has been found.
 */
using System;
using UnityEngine;

public abstract class ScenePanel : UnityBehaviour
{
    public bool supportEscapeKey = true;
    public bool fullScreen;
    public bool overlayContainer = true;
    public enum eModeType
    {
        Modaless = 0,
        Modal,
    }
    /// <summary>
    /// Write-only. Choosing Modal when a collider already exists leaves that collider as it is
    /// rather than rebuilding it.
    /// </summary>
    public eModeType modeType
    {
        set
        {
            if (eModeType.Modaless == value)
            {
                if (null != GetComponent<Collider>())
                {
                    Destroy(GetComponent<Collider>());
                    return;
                }
            }
            else if (eModeType.Modal == value && null == GetComponent<Collider>())
            {
                BuildCollider();
            }
        }
    }
    
    public Action<System.Object> callback { get; set; }
    public enum ePanelType
    {
        Scene=0,
        Popup,
        Overlay,
    }
    public ePanelType panelType { get; set; }
    /// <summary>
    /// Stores what Scene.Registe returned, so OnDestroy calls UnRegiste only for panels that were
    /// actually registered.
    /// </summary>
    private bool registed=false;
    private string _key = "";
    public string key
    {
        get 
        {
            if (String.IsNullOrEmpty(_key))
            {
                _key = GetType().Name;               
            }
            return _key;      
        }
    }
    private tk2dCamera _viewCamera = null;
    public tk2dCamera viewCamera
    {
        get
        { 
            // A null result is not kept, so the child search runs again on every get until a
            // camera is found.
            if (null == _viewCamera)
            {
                _viewCamera = GetComponentInChildren<tk2dCamera>();
            }
            return _viewCamera; 
        }
    }
    private ScenePanel _parent=null;
    public ScenePanel parent
    {
        get
        {
            return _parent;
        }
        internal set
        {
            _parent = value;
        }
    }
    protected virtual void Awake()
    {
        registed=Scene.Registe(this);
        callback=null;
    }
    protected virtual void OnDestroy()
    {
        if (!registed)
        {
            return;
        }      
        Scene.UnRegiste(this);
    }
    public void BuildCollider()
    {
        if (null == GetComponent<Collider>())
        {
            gameObject.AddComponent<BoxCollider>();
        }
        
        // If the existing collider is not a BoxCollider, the cast yields null and the method
        // returns without changing it.
        BoxCollider box = GetComponent<Collider>() as BoxCollider;
        if (null == box)
        {
            return;
        }
        box.enabled = true;
        Collider[] colliders = GetComponentsInChildren<Collider>();
        // Starts as a zero-size box at the origin, so the encapsulated bounds always include the
        // origin.
        Bounds colliderBounds = new Bounds();
        foreach (var c in colliders)
        {
            if (c.gameObject != gameObject)
            {
                colliderBounds.Encapsulate(c.bounds);
            }
        }
        
        // Sizes the box to the camera's screen extents, so this throws if no child tk2dCamera
        // exists.
        box.size = new Vector3(viewCamera.ScreenExtents.width, viewCamera.ScreenExtents.height, 1);
        // Places the box one unit past the depth of the children's combined bounds; for example, a
        // bounds size z of 2 gives a center z of 3.
        box.center = new Vector3(0, 0, colliderBounds.size.z+1);
    }
}
