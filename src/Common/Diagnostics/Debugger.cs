using UnityEngine;

namespace Common.Diagnostics
{
	/// <summary>
	/// Checks that the game does not stop on: a failed assertion is logged as an error and the
	/// caller goes on.
	/// </summary>
	public static class Debugger
	{
		public static void Assert(bool condition)
		{
			Assert(condition, null);
		}

		public static void Assert(bool condition, string message)
		{
			if (condition)
				return;

			Debug.LogError(string.IsNullOrEmpty(message) ? "Assertion failed" : "Assertion failed: " + message);
		}
	}
}
