using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
	/// <summary>
	/// The player's items and coins. The items are those of PlatformInfo.inventoryItems; their
	/// counts are kept in PlayerPrefs by Save and read back by Load (Platform.Init at start).
	/// </summary>
	public static class Wallet
	{
		const string PREF_KEY = "Common.Wallet";
		/// <summary>
		/// The inventory id of the coins that balance counts.
		/// </summary>
		public const string COIN = "coin";

		/// <summary>
		/// Called with the changed item and the amount added (negative when taken).
		/// </summary>
		public static Action<InventoryItem, int> itemChangedCallback;

		static Dictionary<string, InventoryItem> _items = null;
		static Dictionary<string, InventoryItem> items
		{
			get
			{
				if(null == _items)
					Load();
				return _items;
			}
		}

		/// <summary>
		/// Saved counts replace the starting counts of the items that were saved.
		/// </summary>
		public static void Load()
		{
			var saved = PlayerPrefsSerializer.Load<Dictionary<string, int>>(PREF_KEY) ?? new Dictionary<string, int>();

			_items = new Dictionary<string, InventoryItem>();
			foreach(InventoryItem info in Platform.Info.inventoryItems)
			{
				int count;
				_items[info.id] = new InventoryItem()
				{
					id = info.id,
					name = info.name,
					consumable = info.consumable,
					count = saved.TryGetValue(info.id, out count) ? count : info.count,
				};
			}
		}

		public static void Save()
		{
			var counts = new Dictionary<string, int>();
			foreach(InventoryItem item in items.Values)
				counts[item.id] = item.count;

			PlayerPrefsSerializer.Save(PREF_KEY, counts);
			PlayerPrefs.Save();
		}

		public static InventoryItem Get(string id)
		{
			InventoryItem item;
			return (null != id && items.TryGetValue(id, out item)) ? item : null;
		}

		public static int GetItemCount(string id)
		{
			InventoryItem item = Get(id);
			return null == item ? 0 : item.count;
		}

		public static int balance
		{
			get { return GetItemCount(COIN); }
		}

		/// <summary>
		/// True when any non-consumable is owned, such as an unlock or the ad removal.
		/// </summary>
		public static bool hasNonConsumable
		{
			get
			{
				foreach(InventoryItem item in items.Values)
				{
					if(false == item.consumable && 0 < item.count)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Adds each reward of the shop item. Not saved until Save.
		/// </summary>
		public static void Gain(ShopItem shopItem)
		{
			foreach(ShopItem.Reward reward in shopItem.rewards)
				Add(reward.itemId, reward.count);
		}

		public static void GainGameMoney(int amount)
		{
			Add(COIN, amount);
		}

		/// <summary>
		/// An id that no inventory item has is logged and dropped.
		/// </summary>
		static void Add(string id, int amount)
		{
			InventoryItem item = Get(id);
			if(null == item)
			{
				Debug.LogError("Wallet: no inventory item " + id);
				return;
			}

			item.count += amount;
			if(null != itemChangedCallback)
				itemChangedCallback(item, amount);
		}
	}
}
