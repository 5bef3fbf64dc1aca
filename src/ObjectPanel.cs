/*
 * Base component for a panel shown by the list control. Subclasses fill themselves from a data
 * object in DataBinding. bounds gives the cell size used for layout, and uiItem caches the sibling
 * tk2dUIItem.
 */
using UnityEngine;

[System.Serializable]
public abstract class ObjectPanel : MonoBehaviour, IDataBinding, IAutoConnecting
{
    public abstract void DataBinding(object param);

    private tk2dUIItem _uiItem;
    public tk2dUIItem uiItem
    {
        get
        {
            // The component is looked up on first access. If it is missing, the field stays null
            // and the lookup repeats on the next access.
            if (null == _uiItem)
            {
                _uiItem = GetComponent<tk2dUIItem>();
            }
            return _uiItem;
        }
    }

    public bool showAlways = false;

    //---------------------------
    // For Sizing
    //---------------------------
    public Vector2 bounds = new Vector2(150f, 180f);
    public Vector2 contextMenuBounds = new Vector2(150f, 180f);

    public object data
    {
        get;
        set;
    }

    public virtual void OnFocus(bool focus) { }
}
