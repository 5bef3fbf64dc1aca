using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The common library's controls and tk2d helpers, in the layouts a caller would build.
public class ControlsTests : EngineFixture
{
	/// <summary>
	/// Smallest usable ObjectPanel: binding is ignored and OnFocus keeps only the latest flag,
	/// which the focus test reads back.
	/// </summary>
	public class TestPanel : ObjectPanel
	{
		public bool focused;
		public override void DataBinding(object param) { }
		public override void OnFocus(bool focus) { focused = focus; }
	}

	/// <summary>
	/// Counts OnRepeat calls, which reach the private method by name only, and also serves as a
	/// plain host for coroutines.
	/// </summary>
	public class Receiver : MonoBehaviour
	{
		public int repeats;
		void OnRepeat(tk2dUIItem item) { repeats++; }
	}

	/// <summary>
	/// The parent is set before the local position, so position is taken relative to the parent; a
	/// null parent leaves the object at the root.
	/// </summary>
	static GameObject Child(GameObject parent, string name, Vector3 position)
	{
		var go = new GameObject(name);
		if (null != parent) go.transform.parent = parent.transform;
		go.transform.localPosition = position;
		return go;
	}

	static T Add<T>(GameObject parent, string name, Vector3 position) where T : Component
	{
		return Child(parent, name, position).AddComponent<T>();
	}

	/// <summary>
	/// Absolute tolerance, for values that come from division, such as 200 × 200 / 360 ≈ 111.1.
	/// </summary>
	static void Near(float expected, float actual, float tolerance = 0.001f)
	{
		Assert.InRange(actual, expected - tolerance, expected + tolerance);
	}

	// A list as a caller lays it out: a scroll area over 200 units with a content container, a
	// thumb, no masks, and templates (kept inactive) for the slot wrapper and the 100x100 panel.
	ObjectPanelListCtrl list;
	tk2dUIScrollableArea area;
	TestPanel panelTemplate;

	/// <summary>
	/// Scroll messages from the area go to the root as OnScroll, and the thumb holds both a
	/// scrollbar and a sliced sprite, whose height the group test checks.
	/// </summary>
	ObjectPanelListCtrl BuildList(tk2dUIScrollableArea.Axes axes)
	{
		var root = new GameObject("list");
		root.SetActive(false);
		list = root.AddComponent<ObjectPanelListCtrl>();
		area = Add<tk2dUIScrollableArea>(root, "area", Vector3.zero);
		area.scrollAxes = axes;
		area.VisibleAreaLength = 200;
		area.contentContainer = Child(area.gameObject, "content", Vector3.zero);
		area.SendMessageTarget = root;
		area.SendMessageOnScrollMethodName = "OnScroll";
		var thumb = Child(root, "thumb", Vector3.zero);
		thumb.AddComponent<tk2dUIScrollbar>();
		Add<tk2dSlicedSprite>(thumb, "bar", Vector3.zero);
		list.masks = new ObjectPanelListCtrl.Mask_[0];
		list.scrollableArea = new ObjectPanelListCtrl.ScrollableArea_ { gameObject = area.gameObject, content = new ObjectPanelListCtrl.ScrollableArea_.Content_ { gameObject = area.contentContainer } };
		list.thumb = new ObjectPanelListCtrl.Thumb_ { gameObject = thumb };
		var wrapper = Child(null, "wrapper", Vector3.zero);
		wrapper.AddComponent<ObjectPanelWrapper>();
		wrapper.SetActive(false);
		list.recycleObjectPanelWrapper = new ObjectRecycler { objectToRecycle = wrapper, parent = area.contentContainer };
		panelTemplate = Add<TestPanel>(null, "panel", Vector3.zero);
		panelTemplate.gameObject.AddComponent<tk2dUIItem>();
		// These bounds give the 100-unit rows and columns behind every position and length the
		// list tests expect.
		panelTemplate.bounds = new Vector2(100, 100);
		panelTemplate.gameObject.SetActive(false);
		root.SetActive(true);
		return list;
	}

	/// <summary>
	/// Matches wrappers by Equals on their data; First throws when none matches, so naming an item
	/// without a slot fails the test.
	/// </summary>
	ObjectPanelWrapper Slot(object data)
	{
		return area.contentContainer.GetComponentsInChildren<ObjectPanelWrapper>().First(w => Equals(w.data, data));
	}

	/// <summary>
	/// False counts only panels on show; true also counts panels the list keeps hidden.
	/// </summary>
	TestPanel[] Panels(bool includeInactive)
	{
		return area.contentContainer.GetComponentsInChildren<TestPanel>(includeInactive);
	}

	[Fact]
	public void ListLaysOutSlotsInRowsAndBuildsPanelsOnlyInView()
	{
		BuildList(tk2dUIScrollableArea.Axes.YAxis);
		var items = Enumerable.Range(0, 30).Select(i => "item" + i).ToArray();
		list.SetData(items, panelTemplate, 3);
		// 30 items, 3 across: 10 rows of 100, centred across; row 4 (item 13) at y = -400.
		Assert.Equal(1000, area.ContentLength);
		Assert.True(list.thumb.gameObject.activeSelf);
		Assert.Equal(new Vector3(0, -400, 0), Slot("item13").transform.localPosition);
		// Three 100-wide columns centred on 0 sit at -100, 0 and 100, so item0, first in row 0, is
		// at x -100.
		Assert.Equal(new Vector3(-100, 0, 0), Slot("item0").transform.localPosition);
		// In view (200 long, 150 either side): rows 0-3 only.
		Assert.Equal(12, Panels(false).Length);
		// Twelve panels are rows 0-3 at three each; item12 opens row 4, so its slot has a wrapper
		// but no panel.
		Assert.Equal("item11", Slot("item11").objectPanel.data);
		Assert.Null(Slot("item12").objectPanel);
		// Scrolled to the end the content moves up 800: rows 7-9 get panels, rows 0-3 give theirs back.
		area.Value = 1;
		// Nine on show are rows 7-9; twelve in all expects the panels rows 0-3 gave back to be
		// kept hidden and reused rather than new ones made.
		Assert.Equal(9, Panels(false).Length);
		Assert.Equal(12, Panels(true).Length);
		Assert.Null(Slot("item0").objectPanel);
		Assert.Equal("item29", Slot("item29").objectPanel.data);
		Assert.Empty(errors);
	}

	[Fact]
	public void ListAlongXRunsColumnsRightwardAndCountsColumns()
	{
		BuildList(tk2dUIScrollableArea.Axes.XAxis);
		list.showThumb = false;
		list.SetData(new[] { "a", "b", "c", "d", "e" }, panelTemplate, 2);
		// 2 rows across: columns of 100, rows centred at y = 50 and -50.
		Assert.Equal(300, area.ContentLength);
		// Items fill a column before the next: a and b in column 0, c and d in column 1, e alone
		// in column 2, giving 3 columns and 300.
		Assert.Equal(new Vector3(100, -50, 0), Slot("d").transform.localPosition);
		Assert.Equal(new Vector3(200, 50, 0), Slot("e").transform.localPosition);
		Assert.False(list.thumb.gameObject.activeSelf);
	}

	[Fact]
	public void ListStacksGroupsWithLeadingAndMarginAndSizesTheThumb()
	{
		BuildList(tk2dUIScrollableArea.Axes.YAxis);
		list.SetData(new List<ObjectPanelListCtrl.Parameter> {
			new ObjectPanelListCtrl.Parameter { datas = new[] { "a", null, "b", "c", "d" }, prefabObjectPanel = panelTemplate, weight = 2, leading = 10, margin = 20 },
			new ObjectPanelListCtrl.Parameter { datas = new string[] { null }, prefabObjectPanel = panelTemplate, weight = 2 },
			new ObjectPanelListCtrl.Parameter { datas = new[] { "e" }, prefabObjectPanel = panelTemplate, weight = 1, leading = 10, margin = 20 },
		});
		// 10 + 200 + 20, then 10 + 100 + 20; null items take no slot, and a group of none no row.
		Assert.Equal(360, area.ContentLength);
		// Group one starts after its leading of 10, so c and d, its second row, sit at -110 with
		// two columns centred at -50 and 50; group three starts at 230 + 10 = 240.
		Assert.Equal(new Vector3(50, -110, 0), Slot("d").transform.localPosition);
		Assert.Equal(new Vector3(0, -240, 0), Slot("e").transform.localPosition);
		// The thumb shows the visible share: 200 of 360.
		float thumbLength = 200 * 200 / 360f;
		// The share is laid along the 200-unit view: 200 / 360 × 200 ≈ 111.1, checked on the bar
		// sprite's height and on the scrollbar.
		Near(thumbLength, list.thumb.gameObject.GetComponentInChildren<tk2dSlicedSprite>().dimensions.y);
		Near(thumbLength, list.thumb.uIScrollbar.thumbLength);
		Assert.True(list.thumb.gameObject.activeSelf);
	}

	[Fact]
	public void ListFocusesByDataAndByPanelAndPassesClicksNotRightAfterASwipe()
	{
		BuildList(tk2dUIScrollableArea.Axes.YAxis);
		var clicked = new List<object>();
		var items = Enumerable.Range(0, 12).Select(i => "item" + i).ToArray();
		// One item per row, so the 12 items run down 1200 units; the callback records the data of
		// each clicked panel.
		list.SetData(items, panelTemplate, 1, panel => clicked.Add(panel.data));
		Host.RunFrame();
		// The cast picks the overload taking data; the next call passes a panel instead.
		list.SetFoucs((object)items[1]);
		Assert.True(((TestPanel)Slot("item1").objectPanel).focused);
		list.SetFoucs(Slot("item2").objectPanel);
		Assert.False(((TestPanel)Slot("item1").objectPanel).focused);
		Assert.True(((TestPanel)Slot("item2").objectPanel).focused);
		// Focus set while a slot has no panel reaches the panel it gets later.
		list.SetFoucs((object)items[9]);
		// Scrolling to the end brings item9, 900 down, into view, so its slot gets a panel.
		area.Value = 1;
		Assert.True(((TestPanel)Slot("item9").objectPanel).focused);

		Slot("item9").objectPanel.uiItem.SimulateClick();
		Assert.Equal(new object[] { "item9" }, clicked);
		// A click in the frame of a swipe is taken for the end of the swipe and dropped.
		area.SimulateSwipe(0.9f);
		Slot("item9").objectPanel.uiItem.SimulateClick();
		Assert.Single(clicked);
		Host.RunFrame();
		Slot("item9").objectPanel.uiItem.SimulateClick();
		Assert.Equal(2, clicked.Count);
		Assert.Empty(errors);
	}

	// Masks at the view's edges: top and left at the origin, bottom 300 down, right 400 across.
	[Fact]
	public void ScrollableContentsPanelSizesMasksAndScrollsOnlyForContentOutsideTheMiddle()
	{
		var root = new GameObject("scroll");
		root.SetActive(false);
		var panel = root.AddComponent<ScrollableContentsPanel>();
		var contents = Child(root, "contents", Vector3.zero);
		panel.masks = new[] { Vector3.zero, new Vector3(0, -300, 0), Vector3.zero, new Vector3(400, 0, 0) }
			.Select(p => new ScrollableContentsPanel.Mask_ { gameObject = Add<tk2dUIMask>(root, "mask", p).gameObject }).ToArray();
		panel.scrollableArea = new ScrollableContentsPanel.ScrollableArea_ {
			gameObject = root,
			contents = new ScrollableContentsPanel.ScrollableArea_.Contents_ { gameObject = contents },
			scrollAreas = new[] { 400f, 300f }.Select((length, i) => {
				var a = Add<tk2dUIScrollableArea>(root, "area", Vector3.zero);
				// The cast turns 0 and 1 into the first two Axes values; area 0 gets the 400 view
				// and, as checked below, the 1000 width as its content.
				a.scrollAxes = (tk2dUIScrollableArea.Axes)i;
				a.VisibleAreaLength = length;
				return new ScrollableContentsPanel.ScrollableArea_.ScrollArea_ { gameObject = a.gameObject };
			}).ToArray(),
		};
		root.SetActive(true);
		var size = Add<ScrollableContentsSize>(null, "size", Vector3.zero);
		size.size = new Vector2(1000, 800);
		panel.Build(size);

		Assert.Same(contents.transform, size.transform.parent);
		Assert.Equal(1000, panel.scrollableArea.scrollAreas[0].uIScrollableArea.ContentLength);
		// Top/bottom: (2 * 1000 - 400, 800 - 300) * 1.1; left/right swap the axes.
		for (int i = 0; i < 4; ++i)
		{
			// Left and right trace as (2 × 800 − 300, 1000 − 400) × 1.1 = (1300, 600) × 1.1 =
			// (1430, 660).
			Vector2 expected = i < 2 ? new Vector2(1760, 550) : new Vector2(1430, 660);
			Near(expected.x, panel.masks[i].uIMask.size.x);
			Near(expected.y, panel.masks[i].uIMask.size.y);
		}
		// The top mask is centred along the 400 width at x 200, and the right mask along the 300
		// height at y −150, each keeping its edge coordinate.
		Assert.Equal(new Vector3(200, 0, 0), panel.masks[0].gameObject.transform.localPosition);
		Assert.Equal(new Vector3(400, -150, 0), panel.masks[3].gameObject.transform.localPosition);

		tk2dUIScrollableArea x = panel.scrollableArea.scrollAreas[0].uIScrollableArea, y = panel.scrollableArea.scrollAreas[1].uIScrollableArea;
		panel.MakeVisible(Child(contents, "middle", new Vector3(200, -150, 0)));
		Assert.Equal(0, x.Value);
		Assert.Equal(0, y.Value);
		var far = Child(contents, "far", new Vector3(700, -600, 0));
		panel.MakeVisible(far);
		// These work out to 0.78 across and 0.84375 down.
		Near(0.7f + 0.2f * 400 / 1000, x.Value);
		Near(0.75f + 0.25f * 300 / 800, y.Value);
		// It lands inside the middle half of the view.
		Assert.InRange(far.transform.position.x, 100, 300);
		Assert.InRange(far.transform.position.y, -225, -75);
	}

	// A camera beside the anchored object, shown on a screen 80 wider and 320 taller than native.
	tk2dUIAnchor Anchor(Rect screen, Vector3 position, bool left, bool right, bool top, bool bottom)
	{
		var root = new GameObject("ui");
		Add<tk2dCamera>(root, "camera", Vector3.zero).ScreenExtents = screen;
		var go = Child(root, "anchored", position);
		go.SetActive(false);
		var anchor = go.AddComponent<tk2dUIAnchor>();
		anchor.snap = new tk2dUIAnchor.Snap { left = left, right = right, top = top, bottom = bottom };
		go.SetActive(true);
		return anchor;
	}

	[Fact]
	public void AnchorSnapsAndStretchesOnlyWhenTheScreenDiffersFromNative()
	{
		var wide = new Rect(0, 0, 720, 1280);
		var corner = Anchor(wide, new Vector3(100, 100, 0), false, true, true, false);
		// Snapped right and top only, it moves by the whole extra width and height, 80 and 320,
		// and keeps scale 1.
		Assert.Equal(new Vector3(180, 420, 0), corner.transform.position);
		Assert.Equal(Vector3.one, corner.transform.localScale);
		// Snapped to all four sides it stays put and grows by the larger ratio, 1280 / 960, both ways.
		var full = Anchor(wide, new Vector3(100, 100, 0), true, true, true, true);
		Assert.Equal(new Vector3(100, 100, 0), full.transform.position);
		Near(4f / 3, full.transform.localScale.x);
		Near(4f / 3, full.transform.localScale.y);
		var native = Anchor(new Rect(0, 0, 640, 960), new Vector3(100, 100, 0), true, true, true, true);
		Assert.Equal(new Vector3(100, 100, 0), native.transform.position);
		Assert.Equal(Vector3.one, native.transform.localScale);
		// With no camera beside it and none tagged main, it takes any tk2dCamera in the scene.
		foreach (var camera in UnityEngine.Object.FindObjectsOfType<tk2dCamera>())
			camera.ScreenExtents = wide;
		var go = new GameObject("lone");
		go.transform.position = new Vector3(100, 100, 0);
		go.SetActive(false);
		go.AddComponent<tk2dUIAnchor>().snap.right = true;
		go.SetActive(true);
		// Only the right side is snapped, so only x moves, by 80.
		Assert.Equal(new Vector3(180, 100, 0), go.transform.position);
		Assert.Empty(errors);
	}

	[Fact]
	public void CircularProgressBarClampsItsValueAndShowsWholePercent()
	{
		var go = new GameObject("progress");
		go.SetActive(false);
		var bar = go.AddComponent<tk2dCircularProgressBar>();
		bar.bar = Add<tk2dSprite>(go, "bar", Vector3.zero);
		bar.bar.GetComponent<Renderer>().material = new Material(Shader.Find("Progress"));
		bar.text = Add<tk2dTextMesh>(go, "label", Vector3.zero);
		go.SetActive(true);
		Assert.Equal("0%", bar.text.text);
		bar.Value = 0.424f;
		Assert.Equal("42%", bar.text.text);
		Assert.Equal(0.424f, bar.bar.GetComponent<Renderer>().material.GetFloat("_Progress"));
		// 0.996 showing 100% means the percent is rounded, not cut: 42.4 gives 42 and 99.6 gives
		// 100.
		bar.Value = 0.996f;
		Assert.Equal("100%", bar.text.text);
		bar.Value = 1.5f;
		Assert.Equal(1f, bar.Value);
		bar.Value = -1f;
		Assert.Equal(0f, bar.Value);
		Assert.Equal("0%", bar.text.text);
	}

	[Fact]
	public void RepeatButtonRepeatsWhileHeldStopsOnReleaseAndSendsOnceOnAClick()
	{
		var receiver = new GameObject("receiver").AddComponent<Receiver>();
		var go = new GameObject("button");
		go.SetActive(false);
		var button = go.AddComponent<tk2dRepeatButton>();
		button.time = 0.5f;
		button.repeatRate = 0.3f;
		button.SendMessageOnRepeatMethodName = "OnRepeat";
		// The test adds no tk2dUIItem; the one read here is expected to come with
		// tk2dRepeatButton.
		var item = go.GetComponent<tk2dUIItem>();
		item.sendMessageTarget = receiver.gameObject;
		go.SetActive(true);

		// Held for a second: first after 0.5 s, again at 0.8 s.
		item.SimulatePress();
		Host.RunSeconds(1f);
		Assert.Equal(2, receiver.repeats);
		item.SimulateRelease(false);
		Host.RunSeconds(1f);
		Assert.Equal(2, receiver.repeats);
		// A click sends one message and starts no repeating.
		item.SimulateClick();
		Host.RunSeconds(1f);
		Assert.Equal(3, receiver.repeats);
		// Disabled while held, it stops repeating.
		item.SimulatePress();
		Host.RunSeconds(0.6f);
		button.enabled = false;
		Host.RunSeconds(1f);
		// Held for 0.6 s it fires once, at 0.5 s, making four; the one due at 0.8 s never comes
		// after disabling.
		Assert.Equal(4, receiver.repeats);
		Assert.Empty(errors);
	}

	[Fact]
	public void DynamicTextMeshLaysOutThroughTheManagersFont()
	{
		var go = new GameObject("label");
		var textMesh = go.AddComponent<tk2dDynamicTextMesh>();
		// Room for four characters gives 16 vertices, four per character, though only two are
		// used.
		textMesh.maxChars = 4;
		textMesh.anchor = TextAnchor.LowerLeft;
		textMesh.text = "AB";
		textMesh.fontColor = Color.red;
		textMesh.Commit();

		// The default font (size 32, a blank box half as wide) at one pixel a unit.
		tk2dDynamicFont font = tk2dDynamicFontManager.instance.GetDefaultDynamicFont();
		Assert.Same(font, textMesh.dynamicFont);
		MeshFilter filter = go.GetComponent<MeshFilter>();
		Mesh mesh = filter.mesh;
		Assert.Equal(16, mesh.vertices.Length);
		// With glyphs 16 wide and 32 high, B's first vertex is at x 16 and its fourth at (32, 32);
		// vertex 8 opens an unused slot, left at zero.
		Assert.Equal(new Vector3(16, 0, 0), mesh.vertices[4]);
		Assert.Equal(new Vector3(32, 32, 0), mesh.vertices[7]);
		Assert.Equal(Vector3.zero, mesh.vertices[8]);
		Assert.All(mesh.colors, c => Assert.Equal(Color.red, c));
		Assert.Same(font.fontMaterial, go.GetComponent<Renderer>().sharedMaterial);

		// Nothing is pending after Commit: the next frame leaves the mesh alone.
		mesh.bounds = new Bounds(Vector3.one * 99, Vector3.zero);
		Host.RunFrame();
		Assert.Equal(Vector3.one * 99, mesh.bounds.center);
		// A new colour is applied by the next frame, into the same mesh.
		textMesh.fontColor = Color.blue;
		textMesh.anchor = TextAnchor.MiddleCenter;
		Host.RunFrame();
		Assert.Same(mesh, filter.mesh);
		Assert.All(mesh.colors, c => Assert.Equal(Color.blue, c));
		// MiddleCenter centres the 32 × 32 text on the origin, so its first corner is (−16, −16).
		Assert.Equal(new Vector3(-16, -16, 0), mesh.vertices[0]);

		// A font texture rebuild, reported while the manager lays text out, rebuilds the mesh.
		tk2dDynamicFontManager.instance.SetActive(font);
		font.font.textureRebuildCallback();
		tk2dDynamicFontManager.instance.SetDeactive();
		Host.RunFrame();
		Assert.NotSame(mesh, filter.mesh);
		// Comparing a UnityEngine.Object with null is true once it is destroyed, so the old mesh
		// was destroyed, not only replaced.
		Assert.True(mesh == null);
		Assert.Equal(new Vector3(-16, -16, 0), filter.mesh.vertices[0]);

		// Spacing comes between characters and line spacing between lines: lower-right text ends at (0, 0).
		textMesh.spacing = 4;
		textMesh.lineSpacing = 8;
		textMesh.anchor = TextAnchor.LowerRight;
		Host.RunFrame();
		// B spans −16 to 0, so A sits at −36 to −20 with 4 of spacing between them; on one line
		// the line spacing moves nothing.
		Assert.Equal(new Vector3(-16, 0, 0), filter.mesh.vertices[4]);
		Assert.Equal(new Vector3(0, 32, 0), filter.mesh.vertices[7]);
		Assert.Empty(errors);
	}

	[Fact]
	public void GlyphEffectPlacesOneCopyPerOffsetAndFollowsTheText()
	{
		var go = new GameObject("title");
		go.SetActive(false);
		var effect = go.AddComponent<tk2dTextMeshGlyphEffect>();
		effect.offsets = new[] { new Vector2(1, -1), new Vector2(-1, 0) };
		effect.width = 2;
		go.GetComponent<tk2dTextMesh>().text = "Hi";
		go.SetActive(true);
		Host.RunFrame();

		Assert.Equal(2, effect.listChildTextMesh.Count);
		// Each copy sits at its offset times width: (1, −1) × 2 = (2, −2) and (−1, 0) × 2 = (−2,
		// 0), each at z 0.01.
		Assert.Equal(new Vector3(2, -2, 0.01f), effect.listChildTextMesh[0].transform.localPosition);
		Assert.Equal(new Vector3(-2, 0, 0.01f), effect.listChildTextMesh[1].transform.localPosition);
		Assert.All(effect.listChildTextMesh, c => Assert.Equal(Color.black, c.color));
		go.GetComponent<tk2dTextMesh>().text = "Yo";
		go.GetComponent<tk2dTextMesh>().Commit();
		Assert.All(effect.listChildTextMesh, c => Assert.Equal("Yo", c.text));
		// Building again replaces the copies rather than adding to them.
		effect.BuildEffect();
		Host.RunFrame();
		// One less than all text meshes leaves out the main one on go, so only the two rebuilt
		// copies remain.
		Assert.Equal(2, go.GetComponentsInChildren<tk2dTextMesh>().Length - 1);
	}

	[Fact]
	public void RenderSettingsAreCapturedAndApplied()
	{
		RenderSettings.fog = true;
		RenderSettings.fogColor = Color.red;
		RenderSettings.fogDensity = 0.5f;
		var settings = new SceneRenderSettings();
		settings.InitFromScene();
		RenderSettings.fog = false;
		RenderSettings.fogColor = Color.blue;
		RenderSettings.fogDensity = 0.1f;
		settings.ApplyToScene();
		Assert.True(RenderSettings.fog);
		Assert.Equal(Color.red, RenderSettings.fogColor);
		Assert.Equal(0.5f, RenderSettings.fogDensity);
		// RenderSettings is static and shared by every test, so fog is switched back off.
		RenderSettings.fog = false;
	}

	[Fact]
	public void ScaleRunsOnRealTimeAfterItsDelay()
	{
		var runner = new GameObject("runner").AddComponent<Receiver>();
		bool done = false;
		// With time scale 0, scaled time stands still, so the scaling can only advance on real
		// time.
		Time.timeScale = 0;
		runner.StartCoroutine(runner.transform.CoToRealtimeLocalScale(1f, Vector3.one * 2, 0.5f, () => done = true));
		Host.RunSeconds(1f);
		// After 1 s it is 0.5 s past the 0.5 s delay, halfway through its 1 s, so the scale is
		// halfway from 1 to 2.
		Near(1.5f, runner.transform.localScale.x, 0.05f);
		Assert.False(done);
		Host.RunSeconds(1f);
		Assert.Equal(Vector3.one * 2, runner.transform.localScale);
		Assert.True(done);
	}

	[Fact]
	public void WaitPlayingCallsBackOnceTheSourceStops()
	{
		var source = new GameObject("sound").AddComponent<AudioSource>();
		source.clip = AudioClip.Create("beep", 22050, 1, 44100, false);
		source.Play();
		bool done = false;
		source.gameObject.AddComponent<Receiver>().StartCoroutine(source.CoWaitPlaying(() => done = true));
		// 22050 samples at 44100 Hz last half a second, so at 0.3 s the sound still plays and by
		// 0.6 s it has stopped.
		Host.RunSeconds(0.3f);
		Assert.False(done);
		Host.RunSeconds(0.3f);
		Assert.True(done);
	}
}
