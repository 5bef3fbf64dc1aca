using System;

namespace Common
{
	[Serializable]
	public class InventoryItem
	{
		public string id;
		public LocaleString name;
		public int count;
		/// <summary>
		/// A non-consumable (an unlock, the ad removal) is owned once and restored by the store.
		/// </summary>
		public bool consumable = true;
	}
}
