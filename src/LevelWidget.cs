/*
 * A level-select button that shows a level's number, its earned stars and a background tinted from
 * the current package color. SetData stores the Data.Level and calls DataBinding, which resets the
 * released look, sets text color and whether the button takes input from the locked and best
 * state, then shows stars and the tint. While enabled, the press and release handlers swap between
 * a full white circle with black text and a half circle with the state tint.
 */
using UnityEngine;

public class LevelWidget : MonoBehaviour, IAutoConnecting
{
	[System.Serializable]
	public class BgSprite_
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

	[System.Serializable]
	public class Star_
	{
		public GameObject gameObject;

		private tk2dSprite _sprite;
		public tk2dSprite sprite
		{
			get
			{
				if(null == _sprite)
				{
					_sprite = gameObject.GetComponent<tk2dSprite>();
				}
				
				return _sprite;
			}
		}
	}
	
	[System.Serializable]
	public class TextLevel_
	{
		public GameObject gameObject;
		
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
	
	public BgSprite_ bgSprite;
	public Star_[] stars;
	public TextLevel_ textLevel;
	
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
	
	/// <summary>
	/// White with no data bound. Otherwise it uses the package's RGBA bytes. A positive best keeps
	/// that color, an unplayed locked level gets it halved, and an unplayed unlocked level is
	/// white. For example, package (200,100,50,255) when locked gives about (100,50,25) at full
	/// alpha.
	/// </summary>
	private Color color
	{
		get
		{
			if(null == data)
			{
				return Color.white;
			}

			Data.Package package = DataContainer<Data.Root>.Data.currentPackage;
			Color c = new Color32(package.color[0], package.color[1], package.color[2], package.color[3]);
			if(0 >= data.record.best)
			{
				if(data.record.locked)
				{
					c = c * 0.5f;
					// The multiplication halves alpha too, so alpha is reset to opaque.
					c.a = 1;
				}
				else
				{
					c = Color.white;
				}
			}
			return c;
		}
	}

	// EXTERNAL BINDINGS
	[System.NonSerialized]
	public Data.Level data;
	
	GameObject parent;

	void OnEnable()
	{
		// Adding in OnEnable and removing in OnDisable keeps subscriptions from piling up across
		// enable cycles.
		uIItem.OnDownUIItem+= RecalcButtonDown;
		uIItem.OnUpUIItem+= RecalcButtonUp;
	}
	
	void OnDisable()
	{
		uIItem.OnDownUIItem-= RecalcButtonDown;
		uIItem.OnUpUIItem-= RecalcButtonUp;
	}
	
	public void SetData(Data.Level _data, Camera viewCamera, GameObject parent)
	{
		data = _data;
		this.parent = parent;
		DataBinding(null);
	}
	
	public void DataBinding(object param)
	{
		RecalcButtonUp(null);
		// The first level (num 0) is forced unlocked on its record.
		if(0 == data.num)
		{
			data.record.locked = false;
		}
		// Input is disabled only for a locked level with no best, which also gets gray text.
		if(0 < data.record.best)
		{
			textLevel.textMesh.color = Color.white;
			uIItem.enabled = true;
		}
		else if(!data.record.locked)
		{
			textLevel.textMesh.color = Color.white;
			uIItem.enabled = true;
		}
		else
		{
			textLevel.textMesh.color = Color.gray;
			uIItem.enabled = false;
		}
		
		int starCount = Data.LevelHelper.GetStarCount(data, data.record.best);
		// Star i is shown when i + 1 <= starCount. With starCount 2 and three stars, stars 0 and 1
		// render and star 2 is hidden.
		for(int i = 0; i < stars.Length; ++i)
		{
			if((i + 1) <= starCount)
			{
				stars[i].gameObject.GetComponent<Renderer>().enabled = true;
			}
			else
			{
				stars[i].gameObject.GetComponent<Renderer>().enabled = false;
			}
		}
		
		textLevel.textMesh.text = (data.num + 1).ToString();
		textLevel.textMesh.Commit();
		
		// This is set again because unlocking level 0 above can change the tint that
		// RecalcButtonUp already applied.
		bgSprite.slicedSprite.color = color;
	}
	
	void RecalcButtonDown(tk2dUIItem uiItem)
	{
		// Locked levels other than the first keep the released look when pressed, matching the num
		// 0 unlock in DataBinding.
		if(data.record.locked && 0 != data.num)
		{
			return;
		}
		
		bgSprite.slicedSprite.SetSprite("button_circle_32_full");
		bgSprite.slicedSprite.color = Color.white;
		
		textLevel.textMesh.color = Color.black;
		textLevel.textMesh.Commit();
	}
	
	void RecalcButtonUp(tk2dUIItem uiItem)
	{
		bgSprite.slicedSprite.SetSprite("button_circle_32_half");
		bgSprite.slicedSprite.color = color;
		
		textLevel.textMesh.color = Color.white;
		textLevel.textMesh.Commit();
	}
}
