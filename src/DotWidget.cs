/*
 * A numbered dot: SetData stores its zero-based index, moves it to a local position and shows the
 * index as a one-based number in its text mesh. Each nested serializable class holds a GameObject
 * and fetches its tk2d component on first access, then keeps it cached.
 */
using UnityEngine;

public class DotWidget : MonoBehaviour, IAutoConnecting
{
	[System.Serializable]
	public class TextLabel_
	{
		public GameObject gameObject;

		[System.Serializable]
		public class BoundSprite_
		{
			public GameObject gameObject;
			
			private tk2dSlicedSprite _slicedSprite;
			public tk2dSlicedSprite slicedSprite
			{
				get
				{
					if(null == _slicedSprite)
					{
						_slicedSprite = gameObject.GetComponent<tk2dSlicedSprite>();
					}
					
					return _slicedSprite;
				}
			}
		}

		public BoundSprite_ boundSprite;
		
		private tk2dTextMesh _textMesh;
		public tk2dTextMesh textMesh
		{
			get
			{
				if(null == _textMesh)
				{
					_textMesh = gameObject.GetComponent<tk2dTextMesh>();
				}
				
				return _textMesh;
			}
		}
	}

	public TextLabel_	textLabel;

	private tk2dUIItem _uIItem;
	public tk2dUIItem uIItem
	{
		get
		{
			if(null == _uIItem)
			{
				_uIItem = gameObject.GetComponent<tk2dUIItem>();
			}
			
			return _uIItem;
		}
	}
	
	private tk2dUISoundItem _uISoundItem;
	public tk2dUISoundItem uISoundItem
	{
		get
		{
			if(null == _uISoundItem)
			{
				_uISoundItem = gameObject.GetComponent<tk2dUISoundItem>();
			}
			
			return _uISoundItem;
		}
	}

	// EXTERNAL BINDINGS
	public int index;

	public void SetData(Vector3 position, int index, Camera viewCamera)
	{
		this.index = index;

		transform.localPosition = position;
		// The label is one-based, so index 0 displays "1".
		textLabel.textMesh.text = (index + 1).ToString();
		// The tk2d text mesh is only rebuilt on Commit, so without it the new number would not
		// appear.
		textLabel.textMesh.Commit();
	}

	public void DataBinding(object param)
	{

	}
}
