/*
 * Pairs a data item with the recycled panel currently showing it, pushes the stored focus flag
 * onto each assigned panel, and tests whether the item sits near a scroll area's visible span.
 */
using UnityEngine;

public class ObjectPanelWrapper : MonoBehaviour
{
	private ObjectPanel _objectPanel;
	private bool _focus;
	public MonoBehaviourRecycler<ObjectPanel> recycleObjectPanel
	{
		get;
		set;
	}

	public object data
	{
		get;
		set;
	}

	public ObjectPanel objectPanel
	{
		get
		{
			return _objectPanel;
		}
		set
		{
			_objectPanel = value;
			if (null != _objectPanel)
			{
				// A newly assigned panel takes this item's focus state.
				_objectPanel.OnFocus(_focus);
			}
		}
	}

	public bool focus
	{
		get
		{
			return _focus;
		}
		set
		{
			_focus = value;
			if (null != objectPanel)
			{
				objectPanel.OnFocus(_focus);
			}
		}
	}

	public bool IsVisible(tk2dUIScrollableArea scrollableArea)
	{
		if (recycleObjectPanel.objectToRecycle.showAlways)
		{
			return true;
		}
		Vector2 bounds = recycleObjectPanel.objectToRecycle.bounds;
		Vector3 offset = scrollableArea.transform.position - transform.position;
		// With bounds.y 100, this is visible while offset.y lies between -150 and
		// VisibleAreaLength + 150.
		if (offset.y < -bounds.y * 1.5f)
		{
			return false;
		}
		if (offset.y > scrollableArea.VisibleAreaLength + bounds.y * 1.5f)
		{
			return false;
		}
		return true;
	}
}
