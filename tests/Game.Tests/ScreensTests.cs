/*
 * Boots the real game screens as the Player does and walks them through simulated clicks and key
 * presses, checking text, visibility and the records left behind. The constructor clears saved
 * records, the current package, level and move, and reloads the wallet, so each test starts as a
 * new install. Helpers find a child by path under a panel, read its text mesh, click its UI item
 * and run a frame so the click's effects land, and capture console output, where opened URLs and
 * billing requests are printed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Common.Store;
using Xunit;

// The game's screens, started as the Player starts them and clicked through their buttons.
public class ScreensTests : EngineFixture
{
	/// <summary>
	/// A shortcut to the shared data root, which ResetRecord in the constructor reloads from
	/// PlayerPrefs.
	/// </summary>
	static Data.Root Root { get { return DataContainer<Data.Root>.Data; } }

	public ScreensTests()
	{
		Root.ResetRecord();
		// Nulling options.record makes the next read reload it from saved prefs, which the sound
		// test relies on.
		Root.options.record = null;
		Root.currentPackage = null;
		Root.currentLevel = null;
		Root.currentMove = 0;
		// Cleared here so the start test can tell whether Boot sets a listener.
		Common.Wallet.itemChangedCallback = null;
		Common.Wallet.Load();
	}

	// The boot scene, in the Player's order: Director's Escape check runs before Scene's.
	static void Boot()
	{
		new GameObject("Director").AddComponent<Director>();
		new GameObject("Scene").AddComponent<Scene>();
		// One frame lets both components run their start, which opens the title scene.
		Host.RunFrame();
	}

	static GameObject At(ScenePanel panel, string path) { return panel.transform.Find(path).gameObject; }
	static string Text(ScenePanel panel, string path) { return At(panel, path).GetComponent<tk2dTextMesh>().text; }
	/// <summary>
	/// A frame runs after the click, so handlers that act on the next update have run before the
	/// caller asserts.
	/// </summary>
	static void Click(ScenePanel panel, string path) { At(panel, path).GetComponent<tk2dUIItem>().SimulateClick(); Host.RunFrame(); }
	static void Escape() { Host.PressKey(KeyCode.Escape); Host.RunFrame(); }

	/// <summary>
	/// Swaps Console.Out for a string writer while the action runs and always restores it. Returns
	/// everything printed.
	/// </summary>
	static string Printed(Action action)
	{
		var w = new StringWriter();
		TextWriter old = Console.Out;
		Console.SetOut(w);
		try { action(); } finally { Console.SetOut(old); }
		return w.ToString();
	}

	[Fact]
	public void StartOpensTheTitleWithTheSavedSoundAndAds()
	{
		// Sound is saved off before booting, so the title must start with the UI audio source
		// disabled.
		Root.options.record.sfx = false;
		Root.options.SaveContext();
		Boot();
		Assert.Equal("IntroScene", Scene.activeScene.key);
		Assert.Equal((Action<string, string, string, string, Action<bool>>)AlertPopup.ShowAlert, Common.Platform.onSystemAlert);
		Assert.False(tk2dUIAudioManager.Instance.GetComponent<AudioSource>().enabled);
		// Without a non-consumable the banner is asked for and the director listens for one.
		Assert.NotNull(Common.Wallet.itemChangedCallback);
		// Gaining remove_ads, saving the wallet and rebooting tests the other branch: with the
		// item owned, no item callback is set.
		Common.Wallet.Gain(PlatformInfo.Instance.GetShopItemByID("remove_ads"));

		Common.Wallet.Save();
		Host.Reset();
		Common.Wallet.itemChangedCallback = null;
		Boot();
		Assert.Null(Common.Wallet.itemChangedCallback);
		Assert.Empty(errors);
	}

	[Fact]
	public void TitleFadesInAndOpensEachScreen()
	{
		Boot();
		ScenePanel intro = Scene.activeScene;
		Host.RunFrame();
		tk2dTextMesh play = At(intro, "form/btn/playGame").GetComponent<tk2dTextMesh>();
		// The play label starts transparent and fades in. It is partly visible after one second,
		// and the title is fully white after two.
		Assert.Equal(0f, play.color.a, 1);
		Host.RunSeconds(1f);
		Assert.InRange(play.color.a, 0.1f, 0.9f);
		Host.RunSeconds(1f);
		Assert.Equal(Color.white, At(intro, "form/title/title_prefix").GetComponent<tk2dTextMesh>().color);

		// Each pair names a title button and the scene it opens. Back returns to the title before
		// the next click.
		foreach (var pair in new[] { "playGame:PackageScene", "setting:SettingScene", "about:AboutScene" }.Select(s => s.Split(':')))
		{
			Click(intro, "form/btn/" + pair[0]);
			Assert.Equal(pair[1], Scene.activeScene.key);
			Scene.Back();
		}
		Assert.Contains("OpenURL: http://", Printed(() => Click(intro, "form/btn/moreGames")));
		Assert.Same(intro, Scene.activeScene);
		Assert.Empty(errors);
	}

	[Fact]
	public void EscapeAsksToQuitOnTheTitleAndGoesBackElsewhere()
	{
		Boot();
		// Escape on the title opens the quit alert. A second Escape leaves the alert open, and the
		// negative button closes it without quitting.
		Escape();
		ScenePanel alert = Scene.activePopup;
		Assert.Equal("AlertPopup", alert.key);
		Assert.Equal("Are you sure you want to quit?", Text(alert, "form/ui/message"));
		Escape();
		Assert.Same(alert, Scene.activePopup);
		Click(alert, "form/ui/negativeButton");
		Assert.Null(Scene.activePopup);
		Assert.False(Host.quitRequested);

		// Away from the title, Escape goes back in history instead of asking. Back on the title,
		// the positive button requests a quit.
		Scene.ChangeScene("AboutScene");
		Escape();
		Assert.Equal("IntroScene", Scene.activeScene.key);
		Assert.Null(Scene.activePopup);

		Escape();
		Click(Scene.activePopup, "form/ui/positiveButton");
		Assert.True(Host.quitRequested);
		Assert.Empty(errors);
	}

	[Fact]
	public void AboutShowsTheAppAndOpensItsAddresses()
	{
		Boot();
		ScenePanel about = Scene.ChangeScene("AboutScene");
		PlatformInfo info = PlatformInfo.Instance;
		// The title line joins the game name with the bundle version, and each address button
		// prints the URL it opens.
		Assert.Equal("Puzzle, v" + Common.NativeInterface.GetBundleVersion(), Text(about, "form/text/gameTitle"));
		Assert.Equal(info.contactAddress, Text(about, "form/btn/contact"));
		Assert.Contains("OpenURL: mailto:support@example.com?subject=Puzzle", Printed(() => Click(about, "form/btn/contact")));
		Assert.Contains("OpenURL: mailto:", Printed(() => Click(about, "form/btn/mailToUs")));
		Assert.Contains("OpenURL: " + info.reviewURL, Printed(() => Click(about, "form/btn/reviewApp")));
		Assert.Empty(errors);
	}

	[Fact]
	public void TopMenuGoesBackOnlyWithHistoryAndOpensTheStore()
	{
		Boot();
		ScenePanel menu = Scene.GetVisibleOverlay("TopMenu");
		// The back button is hidden while there is no history and appears once a second scene
		// opens.
		Assert.False(At(menu, "back").activeSelf);
		Click(Scene.activeScene, "form/btn/about");
		Assert.True(At(menu, "back").activeSelf);
		Click(menu, "store");
		Assert.Equal("StorePopup", Scene.activePopup.key);
		Scene.ClosePopup();
		Click(menu, "back");
		Assert.Equal("IntroScene", Scene.activeScene.key);
		Assert.False(At(menu, "back").activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void PackageListOpensFreePackagesAndSellsLockedOnes()
	{
		// The saved page 1 sets the starting scroll index. Scrolling to 0 writes the new page back
		// to the record.
		Root.record.packagePage = 1;
		Boot();
		ScenePanel scene = Scene.ChangeScene("PackageScene");
		ScrollView scroll = At(scene, "form/scrollView").GetComponent<ScrollView>();
		PackageWidget[] rows = scroll.itemRoot.GetComponentsInChildren<PackageWidget>();
		// The free Classic package shows no price, while Expert shows its price in brackets.
		Assert.Equal(new[] { "Classic", "Expert" }, rows.Select(r => r.textName.textMesh.text));
		Assert.Equal(1, scroll.GetScrollIndex());
		Assert.False(rows[0].price.gameObject.activeSelf);
		Assert.Equal("($0.99)", rows[1].price.textMesh.text);

		scroll.SetScrollIndex(0, 0.2f);
		Host.RunSeconds(0.5f);
		Assert.Equal(0, Root.record.packagePage);

		// Billing answers unpaid: the package stays locked and the list stays.
		Assert.Contains("UncleBill.AskForBuy: package_expert unpaid", Printed(() => { rows[1].uIItem.SimulateClick(); Host.RunFrame(); }));
		Assert.Same(scene, Scene.activeScene);
		Assert.True(rows[1].price.gameObject.activeSelf);

		// Clicking the free row sets currentPackage and opens the level picker.
		rows[0].uIItem.SimulateClick();
		Assert.Equal("LevelScene", Scene.activeScene.key);
		Assert.Equal("classic", Root.currentPackage.name);
		Scene.Back();
		Click(scene, "form/morePackage");
		Assert.Equal("MorePackageScene", Scene.activeScene.key);
		Assert.Empty(errors);
	}

	[Fact]
	public void LevelPickerPagesTintsAndOpensALevel()
	{
		// Level 3 is cleared with best equal to its touch count, which shows three stars. The
		// package starts on page 1.
		Data.Package classic = Root.packages[0];
		Data.Level third = classic.levels[2];
		third.record.best = third.touch;
		third.record.locked = false;
		classic.record.page = 1;
		Root.currentPackage = classic;
		Boot();
		ScenePanel scene = Scene.ChangeScene("LevelScene");
		Assert.Equal("Classic", Text(scene, "form/stageName"));
		DotWidget[] dots = At(scene, "form/parentScrollPages").GetComponentsInChildren<DotWidget>();
		// The 36 levels span two page dots. Clicking the first dot scrolls to page 0 and saves it
		// in the package record.
		Assert.Equal(new[] { "1", "2" }, dots.Select(d => d.textLabel.textMesh.text));
		ScrollView scroll = At(scene, "form/scrollView").GetComponent<ScrollView>();
		Assert.Equal(1, scroll.GetScrollIndex());
		LevelWidget[] widgets = scroll.itemRoot.GetComponentsInChildren<LevelWidget>();
		Assert.Equal(classic.levels.Length, widgets.Length);

		// Level 1 is always open, an unplayed locked level is grey and takes no click, a cleared
		// one is tinted with the package colour and starred from its best.
		Assert.True(widgets[0].uIItem.enabled);
		Assert.False(widgets[1].uIItem.enabled);
		Assert.Equal(Color.gray, widgets[1].textLevel.textMesh.color);
		Assert.Equal((Color)new Color32(255, 200, 64, 255), widgets[2].bgSprite.slicedSprite.color);
		Assert.Equal(3, widgets[2].stars.Count(s => s.gameObject.GetComponent<Renderer>().enabled));
		Assert.Equal(0, widgets[0].stars.Count(s => s.gameObject.GetComponent<Renderer>().enabled));

		dots[0].uIItem.SimulateClick();
		Host.RunSeconds(0.5f);
		Assert.Equal(0, scroll.GetScrollIndex());
		Assert.Equal(0, classic.record.page);

		// Clicking the cleared level sets it as currentLevel before the play scene is requested.
		widgets[2].uIItem.SimulateClick();
		Assert.Same(third, Root.currentLevel);
		// The play screen is not written: Scene logs the name it can't load.
		Assert.Contains("Not exist Registed ScenePanel : PuzzlePlayScene", errors);
	}

	[Fact]
	public void MorePackagesSellsWhatIsNotOwned()
	{
		Root.record.morePackagePage = 5;
		Boot();
		ScenePanel scene = Scene.ChangeScene("MorePackageScene");
		const string pages = "form/scrollView/pages/";
		// With nothing owned, the page offers ad removal, all packages and hints, and the two hint
		// widgets carry different shop ids.
		Assert.True(At(scene, pages + "textRemoveAd").activeSelf);
		Assert.Equal("($4.99)", Text(scene, pages + "unlockAllPackages/price"));
		Assert.Equal("3 hints remaining. Get more now!", Text(scene, pages + "purchaseHints/description"));
		PackageHintWidget[] hints = At(scene, pages + "purchaseHints").GetComponentsInChildren<PackageHintWidget>();
		Assert.NotEqual(hints[0].shopId, hints[1].shopId);
		PackageWidget expert = At(scene, "form/scrollView/pages").GetComponentInChildren<PackageWidget>();
		Assert.Equal("expert", expert.data.name);
		// Past the last page: the index ends clamped and is saved.
		Assert.Equal(0, Root.record.morePackagePage);

		// While purchases answer unpaid, clicking the locked Expert package keeps this scene
		// active.
		Assert.Contains("UncleBill.AskForBuy: package_expert unpaid", Printed(() => { expert.uIItem.SimulateClick(); Host.RunFrame(); }));
		Assert.Same(scene, Scene.activeScene);
		// Once billing pays, unlocking all packages adds one item to the wallet, and Expert then
		// opens the level picker directly.
		UncleBill.paid = true;
		Click(scene, pages + "unlockAllPackages");
		Assert.Equal(1, Common.Wallet.GetItemCount(Data.Const.iapAllPackages));
		expert.uIItem.SimulateClick();
		Assert.Equal("LevelScene", Scene.activeScene.key);

		Scene.Back();
		// Back on the page, the offers already owned are hidden.
		Assert.False(At(scene, pages + "textRemoveAd").activeSelf);
		Assert.False(At(scene, pages + "unlockAllPackages").activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void SettingSwitchesSoundAndRestoresPurchases()
	{
		Boot();
		ScenePanel scene = Scene.ChangeScene("SettingScene");
		// Switching sound off changes the label, disables UI audio and saves the option: clearing
		// the record and rereading gives sfx false.
		Assert.Equal("Sound: On", Text(scene, "form/btn/sound"));
		Click(scene, "form/btn/sound");
		Assert.Equal("Sound: Off", Text(scene, "form/btn/sound"));
		Assert.False(tk2dUIAudioManager.Instance.GetComponent<AudioSource>().enabled);
		Root.options.record = null;
		Assert.False(Root.options.record.sfx);

		// Restore asks for confirmation first. On yes, the listed purchase lands in the wallet.
		UncleBill.purchases = new[] { "all_packages" };
		Click(scene, "form/btn/restore");
		Assert.Equal("Restore your purchases?", Text(Scene.activePopup, "form/ui/message"));
		Click(Scene.activePopup, "form/ui/positiveButton");
		Assert.Equal(1, Common.Wallet.GetItemCount(Data.Const.iapAllPackages));
		Assert.Empty(errors);
	}

	[Fact]
	public void ClearPopupShowsCoinsStarsAndCloses()
	{
		Boot();
		Data.Level level = Root.packages[0].levels[0];
		Root.currentLevel = level;
		// A move count of twice the level's touch count gives star scales of 1, 1 and 0.4.
		Root.currentMove = level.touch * 2;
		object result = "none";
		ScenePanel popup = Scene.ShowPopup("ClearPopup", null, r => result = r);
		// The first level's depth is 1.
		Assert.Equal("1 coins earned !!", Text(popup, "form/ui/coinEarned"));
		Assert.Equal(new[] { 1f, 1f, 0.4f }, popup.GetComponentsInChildren<tk2dSprite>().Select(s => s.transform.localScale.x));
		// The close button hands null to the callback.
		Click(popup, "form/ui/btnClose");
		Assert.Null(result);

		// Once the coins are marked earned, the coin line is hidden. The next and again buttons
		// return Next and Again.
		level.record.earned = true;
		foreach (string button in new[] { "Next:btnNextLevel", "Again:btnPlayAgain" })
		{
			Scene.ShowPopup("ClearPopup", null, r => result = r);
			Assert.False(At(popup, "form/ui/coinEarned").activeSelf);
			Click(popup, "form/ui/" + button.Split(':')[1]);
			Assert.Equal(button.Split(':')[0], result);
		}
		Assert.Empty(errors);
	}
}
