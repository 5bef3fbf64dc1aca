using System;

namespace Common
{
	/// <summary>
	/// How an item is paid for: Action items are given for an action such as watching an ad,
	/// HardGoods are paid with coins from the wallet, Cash items through the store.
	/// </summary>
	public enum ShopItemType
	{
		Action = 0,
		HardGoods,
		Cash,
	}

	[Serializable]
	public class ShopItem
	{
		[Serializable]
		public class Reward
		{
			public string itemId;
			public int count;
		}

		/// <summary>
		/// name is what the store shows: the coin amount for HardGoods, the price text for Cash.
		/// id is the store's product id of a Cash item.
		/// </summary>
		[Serializable]
		public class Price
		{
			public string name;
			public string id;
		}

		public string id;
		public string name;
		public ShopItemType type;
		public bool consumable = true;
		public Reward[] rewards = new Reward[0];
		/// <summary>
		/// One per PlatformInfo.StoreType, in its order.
		/// </summary>
		public Price[] prices = new Price[0];

		/// <summary>
		/// It gives something, and a paid item has a price.
		/// </summary>
		public bool IsSellable
		{
			get { return 0 < rewards.Length && (IsActionPrice() || 0 < prices.Length); }
		}

		public bool IsActionPrice()
		{
			return ShopItemType.Action == type;
		}

		public bool IsCoinPrice()
		{
			return ShopItemType.HardGoods == type;
		}

		public bool IsCashPrice()
		{
			return ShopItemType.Cash == type;
		}

		public string GetPrice()
		{
			return CurrentPrice().name;
		}

		public string GetPriceID()
		{
			return CurrentPrice().id;
		}

		/// <summary>
		/// The price for the current store type; a list shorter than that falls back to the first.
		/// </summary>
		Price CurrentPrice()
		{
			int idx = (int)Platform.Info.storeType;
			return prices[idx < prices.Length ? idx : 0];
		}
	}
}
