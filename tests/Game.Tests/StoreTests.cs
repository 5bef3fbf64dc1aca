/*
 * Exercises the store flow against the running engine: buying free, coin and cash items through
 * StoreService, restoring purchases, the alert and wait-indicator popups, offer texts and wallet
 * persistence. Each test drives the real scene and advances time with Host. It then checks three
 * things: the flags passed to purchase callbacks, captured log lines, and the popup keys the scene
 * reports. Wallet, Platform and Scene keep static state, so the constructor resets their hooks
 * before every test. Every test ends by requiring the inherited errors list to be empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using Common.Store;
using Xunit;

// Each test starts in its own empty persistentDataPath: the wallet holds PlatformInfo's starting
// counts (3 hints, no coins), and billing answers unpaid until a test sets UncleBill itself.
public class StoreTests : EngineFixture
{
	/// <summary>
	/// Static because the log handler is registered once in the static constructor. Registering it
	/// per instance would add another handler for every test and record each line several times.
	/// </summary>
	static readonly List<string> logs = new List<string>();
	static StoreTests() { Application.logMessageReceived += (text, stack, type) => logs.Add(text); }

	/// <summary>
	/// Success flags from purchase and restore callbacks, in the order they arrive.
	/// </summary>
	readonly List<bool> results = new List<bool>();
	readonly List<string> shown = new List<string>();

	public StoreTests()
	{
		logs.Clear();
		Locale.current = LocaleType.EN;
		// Cleared because a test may add a handler with +=, as the wallet test does. Otherwise
		// that handler would keep firing in later tests.
		Wallet.itemChangedCallback = null;
		Platform.onSystemAlert = AlertPopup.ShowAlert;
		Platform.Init();
		Scene.onShowPopup = panel => shown.Add(panel.key);
	}

	/// <summary>
	/// Throws NullReferenceException if the path does not exist below the panel, since Find returns
	/// null.
	/// </summary>
	static void Click(ScenePanel panel, string path) { panel.transform.Find(path).GetComponent<tk2dUIItem>().SimulateClick(); }
	/// <summary>
	/// Null when no popup is open or when the open popup is not an AlertPopup.
	/// </summary>
	static AlertPopup Alert { get { return Scene.activePopup as AlertPopup; } }
	/// <summary>
	/// Matches on a prefix, so a test can check a log line without spelling out its trailing
	/// details.
	/// </summary>
	static bool Logged(string start) { return logs.Exists(l => l.StartsWith(start)); }

	[Fact]
	public void FreeItemIsGrantedSavedAndReportedNextFrame()
	{
		// The hint is granted at once (3 + 1 = 4), but the callback waits for the next frame.
		StoreService.ProcessBuyItem("reward_ad", results.Add);
		Assert.Equal(4, Wallet.GetItemCount("hint"));
		Assert.Empty(results);

		Host.RunFrame();
		Assert.Equal(new[] { true }, results);
		Assert.Contains("FlurryHelper.logEvent: store {id=reward_ad, action=purchase}", logs);
		// Re-initialising reads the wallet back, so still seeing 4 proves the grant was saved.
		Platform.Init();
		Assert.Equal(4, Wallet.GetItemCount("hint"));
		Assert.Empty(errors);
	}

	[Fact]
	public void CoinItemTakesThePriceOrAlertsWhenShort()
	{
		// With 150 coins, hint_5 costs 100, leaving 50 coins and 3 + 5 = 8 hints.
		Wallet.GainGameMoney(150);
		StoreService.ProcessBuyItem("hint_5", results.Add);
		Host.RunFrame();
		Assert.Equal(new[] { true }, results);
		Assert.Equal(50, Wallet.balance);
		Assert.Equal(8, Wallet.GetItemCount("hint"));

		logs.Clear();
		// Now 50 < 100. The alert opens, false arrives a frame later, nothing is taken and no
		// analytics event is logged.
		StoreService.ProcessBuyItem("hint_5", results.Add);
		Assert.Equal("Not enough coins.", Alert.form.ui.message.textMesh.text);
		Host.RunFrame();
		Assert.Equal(new[] { true, false }, results);
		Assert.Equal(50, Wallet.balance);
		Assert.Equal(8, Wallet.GetItemCount("hint"));
		Assert.False(Logged("FlurryHelper"));
		Assert.Empty(errors);
	}

	[Fact]
	public void CashItemAsksBillingBehindTheWaitIndicator()
	{
		// The unpaid answer comes back synchronously. So the indicator is already closed and false
		// is reported without running a frame.
		StoreService.ProcessBuyItem("hint_20", results.Add);
		Assert.Equal(new[] { "WaitIndicatorPopup" }, shown);
		Assert.True(Logged("UncleBill.AskForBuy: hint_20 unpaid"));
		Assert.Null(Scene.activePopup);
		Assert.Equal(new[] { false }, results);
		Assert.Equal(3, Wallet.GetItemCount("hint"));
		Assert.False(Logged("FlurryHelper"));

		// Once paid, the result and the 3 + 20 = 23 hints arrive in the same call.
		UncleBill.paid = true;
		StoreService.ProcessBuyItem("hint_20", results.Add);
		Assert.Equal(new[] { false, true }, results);
		Assert.Equal(23, Wallet.GetItemCount("hint"));
		Assert.True(Logged("FlurryHelper.logEvent: store {id=hint_20"));
		Assert.Null(Scene.activePopup);
		Assert.Empty(errors);
	}

	[Fact]
	public void RestoreConfirmsFirstAndGrantsEachNonConsumableOnce()
	{
		StoreService.ProcessRestoreAllPurchases(results.Add);
		Assert.Equal("Restore your purchases?", Alert.form.ui.message.textMesh.text);
		// Declining still reports false, but only on the next frame.
		Click(Alert, "form/ui/negativeButton");
		Assert.Empty(results);
		Host.RunFrame();
		Assert.Equal(new[] { false }, results);

		// Restoring twice grants all_packages only once. hint_20 is consumable and is not
		// restored, so hints stay at 3. The unknown id is ignored and still yields success.
		UncleBill.purchases = new[] { "all_packages", "hint_20", "unknown" };
		for (int i = 0; i < 2; i++)
		{
			StoreService.ProcessRestoreAllPurchases(results.Add);
			Click(Alert, "form/ui/positiveButton");
		}
		Assert.Equal(new[] { false, true, true }, results);
		Assert.Equal(1, Wallet.GetItemCount(Data.Const.iapAllPackages));
		Assert.Equal(3, Wallet.GetItemCount("hint"));
		Assert.Null(Scene.activePopup);
		Assert.Empty(errors);
	}

	[Fact]
	public void SystemAlertShowsLocalizedTextsAndReportsTheButton()
	{
		bool? answer = null;
		Platform.SystemAlert("IDM_QUIT", "IDM_QUIT_CONFIRM", "IDM_YES", "IDM_NO", ok => answer = ok);
		var ui = Alert.form.ui;
		Assert.Equal(new[] { "Quit", "Are you sure you want to quit?", "Yes", "No" },
			new[] { ui.title.textMesh.text, ui.message.textMesh.text, ui.positiveButton.text.textMesh.text, ui.negativeButton.text.textMesh.text });
		Assert.True(ui.negativeButton.gameObject.activeSelf);
		// Escape does not dismiss this alert; only a button answers it.
		Host.PressKey(KeyCode.Escape);
		Host.RunFrame();
		Assert.NotNull(Alert);
		Click(Alert, "form/ui/negativeButton");
		Assert.False(answer);
		Assert.Null(Scene.activePopup);

		// A null negative label hides that button. The same ui object is reused, which shows the
		// popup instance is shared.
		Platform.SystemAlert("IDM_STORE", "IDM_NO_COIN", "IDM_OK", null, ok => answer = ok);
		Assert.False(ui.negativeButton.gameObject.activeSelf);
		Click(Alert, "form/ui/positiveButton");
		Assert.True(answer);
		Assert.Empty(errors);
	}

	[Fact]
	public void WaitIndicatorClosesOnTheBalancingHideAndTurnsWhileShown()
	{
		// Shows are counted, so two Shows need two Hides before the popup closes.
		WaitIndicatorPopup.Show();
		WaitIndicatorPopup.Show();
		var popup = (WaitIndicatorPopup)Scene.activePopup;
		Transform indicator = popup.form.indicator.gameObject.transform;
		float angle = indicator.eulerAngles.z;
		// The indicator turns only while shown; after closing, its angle stays fixed.
		Host.RunSeconds(0.5f);
		Assert.NotEqual(angle, indicator.eulerAngles.z);

		WaitIndicatorPopup.Hide();
		Assert.Same(popup, Scene.activePopup);
		WaitIndicatorPopup.Hide();
		Assert.Null(Scene.activePopup);
		angle = indicator.eulerAngles.z;
		Host.RunSeconds(0.5f);
		Assert.Equal(angle, indicator.eulerAngles.z);

		WaitIndicatorPopup.Show();
		WaitIndicatorPopup.Show();
		// Hide(true) closes the popup regardless of the remaining count.
		WaitIndicatorPopup.Hide(true);
		Assert.Null(Scene.activePopup);
		Assert.Empty(errors);
	}

	[Fact]
	public void StorePopupCountsHintsAndFindsNoRewardAd()
	{
		var store = (StorePopup)Scene.ShowPopup("StorePopup");
		Assert.Equal("x3", store.form.ui.spriteHint.textHints.textMesh.text);

		// The first offer is the reward ad. With no video available, it alerts and grants nothing,
		// and the store stays open.
		store.form.ui.purchaseItems[0].uiItem.SimulateClick();
		Assert.Equal("No video is available now. Please try again later.", Alert.form.ui.message.textMesh.text);
		Click(Alert, "form/ui/positiveButton");
		Assert.Equal(3, Wallet.GetItemCount("hint"));
		Assert.Same(store, Scene.activePopup);

		// The top menu's back button closes the store and deactivates its object.
		Click(Scene.ShowOverlay("PopupTopMenu"), "back");
		Assert.Null(Scene.activePopup);
		Assert.False(store.gameObject.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void OfferTextsShowTheFirstRewardAndTheStorePrice()
	{
		var store = (StorePopup)Scene.ShowPopup("StorePopup");
		PurchaseShopItemWidget coinOffer = store.form.ui.purchaseItems[1].purchaseShopItemWidget;
		Assert.Equal("5 hints", coinOffer.label.textMesh.text);
		Assert.Equal("(100)", coinOffer.price.textMesh.text);

		// For GooglePlay the widget reads price entry 2. After that entry is edited, SetData
		// redraws the widget with "$1.09".
		Platform.Info.storeType = PlatformInfo.StoreType.GooglePlay;
		Platform.Info.GetShopItemByID("hint_20").prices[2].name = "$1.09";
		PurchaseShopItemWidget cashOffer = store.form.ui.purchaseItems[2].purchaseShopItemWidget;
		cashOffer.SetData("hint_20", store.gameObject);
		Assert.Equal("20 hints", cashOffer.label.textMesh.text);
		Assert.Equal("($1.09)", cashOffer.price.textMesh.text);

		var info = new GameObject("IAPInfo").AddComponent<IAPInfo>();
		info.textLabel = new GameObject("label").AddComponent<tk2dTextMesh>();
		info.textPrice = new GameObject("price").AddComponent<tk2dTextMesh>();
		info.shopId = "hint_5";
		info.Refresh();
		// IAPInfo uses its own wording ("Get"/"Buy", "Coin"). It still shows $0.99 for hint_20, so
		// it reads a price other than the edited entry.
		Assert.Equal(new[] { "Get 5 hints", "(Coin 100)" }, new[] { info.textLabel.text, info.textPrice.text });
		info.shopId = "hint_20";
		info.Refresh();
		Assert.Equal(new[] { "Buy 20 hints", "($0.99)" }, new[] { info.textLabel.text, info.textPrice.text });
		Assert.Empty(errors);
	}

	[Fact]
	public void WalletReportsGainsAndIsReadBackAtAFreshStart()
	{
		var changes = new List<string>();
		// Reports each change as the item id and the amount added.
		Wallet.itemChangedCallback += (item, offset) => changes.Add(item.id + " " + offset);
		Assert.False(Wallet.hasNonConsumable);
		Wallet.Gain(Platform.Info.GetShopItemByID("package_expert"));
		Wallet.GainGameMoney(30);
		Assert.Equal(new[] { "expert 1", "coin 30" }, changes);
		Assert.True(Wallet.hasNonConsumable);
		// The later 5 coins are not saved. After a reset and a fresh Director, the balance reads
		// back as 30, not 35.
		Wallet.Save();
		Wallet.GainGameMoney(5);

		Host.Reset();
		new GameObject("Director").AddComponent<Director>();
		Assert.Equal(30, Wallet.balance);
		Assert.Equal(1, Wallet.GetItemCount("expert"));
		Assert.Equal(3, Wallet.GetItemCount("hint"));
		Assert.True(Wallet.hasNonConsumable);
		Assert.Empty(errors);
	}
}
