using System;

namespace Data {
	public static class LevelHelper {
		/// <summary>
		/// Stars for clearing a level in the given moves, against its touch figure: within touch
		/// moves 3, within twice that 2, any other clear 1; no moves (an unplayed best) 0.
		/// </summary>
		public static int GetStarCount(Level level, int moves) {
			if (moves <= 0) {
				return 0;
			}
			if (moves <= level.touch) {
				return 3;
			}
			return moves <= level.touch * 2 ? 2 : 1;
		}

		/// <summary>
		/// Coins that the first clear of a level earns: one per level of its depth, at least one.
		/// </summary>
		public static int GetCoinCount(Level level) {
			return Math.Max(1, level.depth);
		}
	}
}
