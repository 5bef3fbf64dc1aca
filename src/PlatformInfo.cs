using System;
using UnityEngine;
using Common;

/// <summary>
/// The platform's settings, shipped as the PlatformInfo prefab: app name, contact and review
/// addresses, the store the build sells through, the shop items and the inventory items they give.
/// </summary>
public class PlatformInfo : AutoActivatorSingleton<PlatformInfo>
{
	/// <summary>
	/// The value indexes ShopItem.prices, so every shop item lists one price per store, in this
	/// order.
	/// </summary>
	public enum StoreType
	{
		Default = 0,
		AppStore,
		GooglePlay,
	}

	public LocaleString appName;
	public string contactAddress;
	public string reviewURL;
	public StoreType storeType = StoreType.Default;
	public ShopItem[] shopItems = new ShopItem[0];
	/// <summary>
	/// Every item the wallet holds, with its count at the first start.
	/// </summary>
	public InventoryItem[] inventoryItems = new InventoryItem[0];

	public string ContactMailURL
	{
		get { return string.Format("mailto:{0}?subject={1}", contactAddress, Uri.EscapeDataString(appName.EN)); }
	}

	public string AskForReviewURL
	{
		get { return reviewURL; }
	}

	public ShopItem GetShopItemByID(string id)
	{
		return Array.Find(shopItems, (item) => item.id == id);
	}

	/// <summary>
	/// Finds the cash item that the store sells under this product id for the current store type.
	/// </summary>
	public ShopItem GetShopItemByPriceID(string priceId)
	{
		return Array.Find(shopItems, (item) => item.IsCashPrice() && item.GetPriceID() == priceId);
	}
}
