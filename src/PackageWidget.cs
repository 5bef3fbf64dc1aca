using UnityEngine;

/// <summary>
/// One package row: the package name in the package colour, its description, and, while the
/// package is sold by an IAP id and not owned, its price for the current store type.
/// </summary>
public class PackageWidget : MonoBehaviour, IAutoConnecting
{
	[System.Serializable]
	public class TextName_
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
	
	[System.Serializable]
	public class TextDescription_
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
	
	[System.Serializable]
	public class Price_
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
	
	public TextName_ textName;
	public TextDescription_ textDescription;
	public Price_ price;
	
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
	
	// EXTERNAL BINDINGS
	[System.NonSerialized]
	public Data.Package data;
	
	/// <summary>
	/// Locked is the rule of MorePackageScene.OnClick_PackageWidget: an IAP package owned neither
	/// by itself nor through the all-packages unlock.
	/// </summary>
	public static bool IsLocked(Data.Package package)
	{
		return !string.IsNullOrEmpty(package.iap) && Common.Wallet.GetItemCount(Data.Const.iapAllPackages) <= 0
			&& Common.Wallet.GetItemCount(package.name) <= 0;
	}
	
	public void SetData(Data.Package _data, GameObject parent)
	{
		data = _data;
		DataBinding(null);
	}
	
	public void DataBinding(object param)
	{
		textName.textMesh.text = data.display;
		textName.textMesh.color = new Color32(data.color[0], data.color[1], data.color[2], data.color[3]);
		textName.textMesh.Commit();
		
		textDescription.textMesh.text = data.description;
		textDescription.textMesh.Commit();
		
		Common.ShopItem shopItem = IsLocked(data) ? Common.Platform.Info.GetShopItemByID(data.iap) : null;
		price.gameObject.SetActive(null != shopItem);
		if(null != shopItem)
		{
			// Priced as PackageHintWidget does: the store type's value indexes prices.
			price.textMesh.text = string.Format("({0})", shopItem.prices[(int) Common.Platform.Info.storeType].name);
			price.textMesh.Commit();
		}
	}
}
