/*
 * A shop button that shows one item's reward, such as "5 Coins", and its price for the current
 * store. SetData stores the shop id and parent, then calls DataBinding. DataBinding looks the item
 * up through the PlatformInfo singleton and writes both text meshes. The components are fetched on
 * first access and cached.
 */
using System;
using UnityEngine;
using Common;
using Common.Diagnostics;

public class PackageHintWidget : MonoBehaviour, IAutoConnecting
{
	[Serializable]
	public class Label_
	{
		public GameObject gameObject;
		
		tk2dTextMesh _textMesh;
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
	
	[Serializable]
	public class Price_
	{
		public GameObject gameObject;
		
		tk2dTextMesh _textMesh;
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
	
	public Label_ label;
	public Price_ price;

	ColorButton _colorButton;
	public ColorButton colorButton
	{
		get
		{
			if(null == _colorButton)
			{
				_colorButton = gameObject.GetComponent<ColorButton>();
			}
			
			return _colorButton;
		}
	}
	
	tk2dUIItem _uIItem;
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
	
	tk2dUISoundItem _uISoundItem;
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
	GameObject parent;
	public string shopId;

	public void SetData(string shopId, GameObject parent)
	{
		this.parent = parent;
		this.shopId = shopId;

		DataBinding(null);
	}

	public void DataBinding(object param)
	{
		// If no item is found, the null checks below leave both texts unchanged.
		Debugger.Assert(!string.IsNullOrEmpty(shopId));
		
		ShopItem shopItem = AutoActivatorSingleton<PlatformInfo>.Instance.GetShopItemByID(shopId);
		Debugger.Assert(null != shopItem);

		tk2dTextMesh tmText = label.textMesh;
		tk2dTextMesh tmPrice = price.textMesh;

		if(null != shopItem)
		{
			// Only the first reward is shown, with its English wallet name and "s" appended. For
			// example, 5 of "Coin" gives "5 Coins". rewards must have at least one entry.
			tmText.text = string.Format("{0} {1}s", shopItem.rewards[0].count, Wallet.Get(shopItem.rewards[0].itemId).name.EN);
			tmText.Commit();
		}
		
		if(null != shopItem)
		{
			// The store type's integer value picks the price entry, so prices needs an entry at
			// that index, ordered to match the store types.
			int idx = (int) Common.Platform.Info.storeType;
			tmPrice.text = string.Format("({0})", shopItem.prices[idx].name);
			tmPrice.Commit();
		}
	}
}
