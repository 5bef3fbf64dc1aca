/*
 * Drives the Scene manager through its three panel stacks: scenes with history, popups and
 * overlays. It uses six empty panels that log each DataBinding, OnEnter and OnLeave call into one
 * shared list. Host runs frames and presses keys, and the inherited errors list must stay empty in
 * most tests. The constructor clears the log, and tests clear it again between steps so each
 * assertion sees one step's calls. The log order, leave before bind before enter, is part of what
 * the tests prove.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The test's own panels; their prefabs are in Resources/ under the same names.
public abstract class TestPanel : ScenePanel, ISceneHandler
{
	/// <summary>
	/// Static and shared by all six panel types, so calls across panels appear in one ordered list.
	/// Entries read key.bind param, key.enter or key.leave.
	/// </summary>
	public static readonly List<string> log = new List<string>();
	public void DataBinding(object param) { log.Add(key + ".bind " + param); }
	public void OnEnter() { log.Add(key + ".enter"); }
	public void OnLeave() { log.Add(key + ".leave"); }
	/// <summary>
	/// Reads the Camera on the panel's viewCamera object, so tests can check its depth and whether
	/// it is active.
	/// </summary>
	public Camera cam { get { return viewCamera.GetComponent<Camera>(); } }
}
public class SceneA : TestPanel { }
public class SceneB : TestPanel { }
public class PopupA : TestPanel { }
public class PopupB : TestPanel { }
public class OverlayA : TestPanel { }
public class OverlayB : TestPanel { }

public class SceneTests : EngineFixture
{
	public SceneTests() { TestPanel.log.Clear(); }

	/// <summary>
	/// The press is handled when a frame runs, so one frame follows it.
	/// </summary>
	static void Escape() { Host.PressKey(KeyCode.Escape); Host.RunFrame(); }

	[Fact]
	public void ChangeSceneLoadsEntersAndWalksHistory()
	{
		// Loading by name registers the panel type, then binds the parameter, then enters, in that
		// order.
		var a = Scene.ChangeScene("SceneA", 1);
		Assert.True(Scene.IsRegisted<SceneA>());
		Assert.Same(a, Scene.activeScene);
		Assert.True(a.gameObject.activeSelf);
		Assert.Equal(new[] { "SceneA.bind 1", "SceneA.enter" }, TestPanel.log);

		TestPanel.log.Clear();
		// Changing scene leaves the old scene before binding and entering the new one. The old
		// scene is hidden and becomes the new scene's parent, which is the history Back walks.
		var b = Scene.ChangeScene<SceneB>(2);
		Assert.Equal(new[] { "SceneA.leave", "SceneB.bind 2", "SceneB.enter" }, TestPanel.log);
		Assert.False(a.gameObject.activeSelf);
		Assert.Same(a, b.parent);

		Scene.Back();
		Assert.Same(a, Scene.activeScene);
		Assert.False(b.gameObject.activeSelf);

		Scene.ChangeScene("SceneB");
		// After ResetSceneHistory there is nothing to go back to, so Back keeps SceneB active.
		Scene.ResetSceneHistory();
		Scene.Back();
		Assert.Same(b, Scene.activeScene);
		Assert.Empty(errors);
	}

	[Fact]
	public void PopupsStackAndHandOnTheirCallback()
	{
		var scene = Scene.ChangeScene("SceneA");
		object closed = null;
		// Each popup stacks on the last one, with the earlier popup as its parent. The popup below
		// gets a BoxCollider, while the scene has none.
		var a = Scene.ShowPopup("PopupA", "x", r => closed = r);
		var b = Scene.ShowPopup<PopupB>();
		Assert.Same(b, Scene.activePopup);
		Assert.Same(a, b.parent);
		Assert.NotNull(a.GetComponent<BoxCollider>());
		Assert.Null(scene.GetComponent<Collider>());

		// Showing a visible popup again only binds it.
		TestPanel.log.Clear();
		// Reshowing PopupA keeps PopupB on top instead of raising PopupA.
		Assert.Same(a, Scene.ShowPopup("PopupA", "y"));
		Assert.Equal(new[] { "PopupA.bind y" }, TestPanel.log);
		Assert.Same(b, Scene.activePopup);

		Scene.ClosePopup();
		Assert.Same(a, Scene.activePopup);
		Assert.False(b.gameObject.activeSelf);

		// The replacement takes over PopupA's onClose.
		Assert.Same(b, Scene.SwitchPopup("PopupB"));
		Assert.False(a.gameObject.activeSelf);
		Assert.Null(closed);
		// ClosePopup's second argument goes to the callback taken over from PopupA, so closed
		// becomes 7 and the stack empties.
		Scene.ClosePopup(null, 7);
		Assert.Equal(7, closed);
		Assert.Null(Scene.activePopup);

		Scene.ShowPopup("PopupA");
		Scene.ShowPopup("PopupB");
		// ClosePopupAll hides every stacked popup at once.
		Scene.ClosePopupAll();
		Assert.Null(Scene.activePopup);
		Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void OverlaysShowAndClose()
	{
		Scene.ChangeScene("SceneA");
		var a = Scene.ShowOverlay("OverlayA", 3);
		var b = Scene.ShowOverlay<OverlayB>();
		Assert.Same(b, Scene.activeOverlay);
		Assert.Same(a, b.parent);
		Assert.Contains("OverlayA.bind 3", TestPanel.log);

		// Closing a lower overlay by name returns true. The top overlay stays active, and its
		// parent link is cleared.
		Assert.True(Scene.CloseOverlay("OverlayA"));
		Assert.False(a.gameObject.activeSelf);
		Assert.Same(b, Scene.activeOverlay);
		Assert.Null(b.parent);

		Scene.ShowOverlay("OverlayA");
		Scene.CloseOverlayAll();
		Assert.Null(Scene.activeOverlay);
		Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void EscapeClosesPopupThenGoesBack()
	{
		var a = Scene.ChangeScene("SceneA");
		var b = Scene.ChangeScene("SceneB");
		var p = Scene.ShowPopup("PopupA");
		Host.RunFrame();

		// The first Escape closes the popup and leaves the scene; the second goes back in history.
		Escape();
		Assert.Null(Scene.activePopup);
		Assert.Same(b, Scene.activeScene);
		Escape();
		Assert.Same(a, Scene.activeScene);

		// A handler that answers true takes the key.
		Scene.ChangeScene("SceneB");
		Scene.onEscapeKeyDown = () => true;
		Escape();
		Assert.Same(b, Scene.activeScene);
		Scene.onEscapeKeyDown = null;

		// Panels with supportEscapeKey off keep it.
		p.supportEscapeKey = false;
		Scene.ShowPopup("PopupA");
		Escape();
		Assert.Same(p, Scene.activePopup);
		Scene.ClosePopup();
		// With SceneB's flag off too, Escape leaves the scene where it is.
		b.supportEscapeKey = false;
		Escape();
		Assert.Same(b, Scene.activeScene);
		Assert.Empty(errors);
	}

	[Fact]
	public void CamerasStackAndFullScreenHidesBelow()
	{
		var a = (TestPanel)Scene.ChangeScene("SceneA");
		// Scene cameras start at depth 10 and rise by one per stacked scene. Popups start at 20
		// and overlays at 50.
		Assert.Equal(10f, a.cam.depth);
		Assert.True(a.cam.gameObject.activeSelf);

		// SceneB is full-screen.
		var b = (TestPanel)Scene.ChangeScene("SceneB");
		Assert.Equal(11f, b.cam.depth);
		Assert.True(b.cam.gameObject.activeSelf);
		// The camera under a full-screen scene is switched off and comes back on once that scene
		// is left.
		Assert.False(a.cam.gameObject.activeSelf);

		var p = (TestPanel)Scene.ShowPopup("PopupA");
		var q = (TestPanel)Scene.ShowPopup("PopupB");
		Assert.Equal(20f, p.cam.depth);
		Assert.Equal(21f, q.cam.depth);
		Assert.Equal(50f, ((TestPanel)Scene.ShowOverlay("OverlayA")).cam.depth);

		Scene.ClosePopupAll();
		Scene.Back();
		Assert.True(a.cam.gameObject.activeSelf);
	}

	[Fact]
	public void LoadLevelReleasesPanelsAndCallsBack()
	{
		Scene.ChangeScene("SceneA");
		Scene.ShowPopup("PopupA");
		Scene.ShowOverlay("OverlayA");
		bool loaded = false;
		// LoadLevel finishes over later frames, not within the call, so the callback runs only
		// once frames are pumped. By then every panel has been left and all three stacks are
		// empty.
		Scene.LoadLevel("Next", () => loaded = true);
		Assert.False(loaded);
		for (int i = 0; i < 5 && !loaded; i++)
			Host.RunFrame();

		Assert.True(loaded);
		Assert.Null(Scene.activeScene);
		Assert.Null(Scene.activePopup);
		Assert.Null(Scene.activeOverlay);
		Assert.Contains("SceneA.leave", TestPanel.log);
		Assert.Contains("PopupA.leave", TestPanel.log);
		Assert.Contains("OverlayA.leave", TestPanel.log);
	}

	[Fact]
	public void LoadLevelAsyncReportsProgressUpToOne()
	{
		Scene.ChangeScene("SceneA");
		var progress = new List<float>();
		bool loaded = false;
		// Progress is reported per frame. It starts at exactly 0, never falls, and ends between
		// 0.99 and 1 before the done callback.
		Scene.LoadLevelAsync("Next", progress.Add, () => loaded = true);
		for (int i = 0; i < 100 && !loaded; i++)
			Host.RunFrame();

		Assert.True(loaded);
		Assert.Null(Scene.activeScene);
		Assert.Equal(0f, progress[0]);
		Assert.InRange(progress[progress.Count - 1], 0.99f, 1f);
		for (int i = 1; i < progress.Count; i++)
			Assert.True(progress[i] >= progress[i - 1]);
	}

	[Fact]
	public void UnknownNameLogsErrorAndGivesNull()
	{
		var a = Scene.ChangeScene("SceneA");
		// An unregistered name logs an error naming it and returns null. The popup stack and the
		// active scene are left untouched.
		Assert.Null(Scene.ShowPopup("NoSuchPanel"));
		Assert.Contains(errors, e => e.Contains("NoSuchPanel"));
		Assert.Null(Scene.activePopup);
		Assert.Same(a, Scene.activeScene);
	}
}
