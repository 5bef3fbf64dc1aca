using System;
using UnityEngine;

namespace Common
{
	/// <summary>
	/// The game's link to the platform: its settings (Info), its system alert, and the start-up of
	/// the wallet.
	/// </summary>
	public static class Platform
	{
		/// <summary>
		/// Shows an alert with localized texts; Director sets it to AlertPopup.ShowAlert.
		/// </summary>
		public static Action<string, string, string, string, Action<bool>> onSystemAlert;

		public static PlatformInfo Info
		{
			get { return AutoActivatorSingleton<PlatformInfo>.Instance; }
		}

		/// <summary>
		/// Reads the wallet back from PlayerPrefs, so a start sees what the last run saved.
		/// </summary>
		public static void Init()
		{
			Wallet.Load();
		}

		/// <summary>
		/// With no alert set, nothing is shown and the callback is not called.
		/// </summary>
		public static void SystemAlert(string title, string message, string positiveButton, string negativeButton = null, Action<bool> callback = null)
		{
			if(null == onSystemAlert)
			{
				Debug.LogWarning("SystemAlert without onSystemAlert : " + message);
				return;
			}

			onSystemAlert(title, message, positiveButton, negativeButton, callback);
		}

		public static void SafeCallback<T>(Action<T> callback, T value)
		{
			if(null != callback)
				callback(value);
		}
	}
}
