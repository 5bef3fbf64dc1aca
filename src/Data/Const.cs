using UnityEngine;

namespace Data {
	public static class Const {
		/// <summary>
		/// Shop and inventory id of the item that unlocks every package.
		/// </summary>
		public const string iapAllPackages = "all_packages";

		public static class COLOR {
			public static readonly Color darkGray = new Color(0.25f, 0.25f, 0.25f, 1f);
		}
	}
}
