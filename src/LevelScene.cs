/*
 * Shows the levels of the current package as horizontally scrolled pages, each a 5 by 6 grid, with
 * one dot per page as an indicator. DataBinding rebuilds everything through CreatePage, which
 * makes an empty page object and a dot for each page, restores the saved page and calls
 * RefreshScrollPage. Level widgets are built only for the current page and its two neighbours. A
 * finished scroll saves the page to the package record.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;
using Data.Link;


public class LevelScene : ScenePanel, ISceneHandler, IDataBinding, IAutoConnecting
{
	[System.Serializable]
	public class Form_
	{
		
		public GameObject gameObject;
			
		[System.Serializable]
		public class StageName_
		{
			
			public GameObject gameObject;
			
			private tk2dTextMesh _textMesh;
			private tk2dUIAnchor _uIAnchor;
			
			
			
			public tk2dTextMesh textMesh
			{
				get
				{
					if (null == _textMesh)
						_textMesh = gameObject.GetComponent<tk2dTextMesh>();
					return _textMesh;
				}
			}
			public tk2dUIAnchor uIAnchor
			{
				get
				{
					if (null == _uIAnchor)
						_uIAnchor = gameObject.GetComponent<tk2dUIAnchor>();
					return _uIAnchor;
				}
			}
		}
		
		[System.Serializable]
		public class ParentScrollPages_
		{
			
			public GameObject gameObject;
		}
		
		[System.Serializable]
		public class ScrollView_
		{
			
			public GameObject gameObject;
			
			private ScrollView _scrollView;
			private tk2dUIItem _uIItem;
			
			
			
			public ScrollView scrollView
			{
				get
				{
					if (null == _scrollView)
						_scrollView = gameObject.GetComponent<ScrollView>();
					return _scrollView;
				}
			}
			public tk2dUIItem uIItem
			{
				get
				{
					if (null == _uIItem)
						_uIItem = gameObject.GetComponent<tk2dUIItem>();
					return _uIItem;
				}
			}
		}
		
		public StageName_ stageName;
		public ParentScrollPages_ parentScrollPages;
		public ScrollView_ scrollView;
	}
	
	[System.Serializable]
	public class Prefabs
	{
		[System.Serializable]
		public class LevelWidgetHandlerRecycler : MonoBehaviourRecycler<LevelWidget>
		{
		}
		
		public LevelWidgetHandlerRecycler recyleLevel;
	}

	public Form_ form;
	public Prefabs prefabs;
	
	/// <summary>
	/// One widget list per page index. An empty list means that page is not built, and CreateWidget
	/// checks this before building.
	/// </summary>
	private List<List<LevelWidget>> listWidgets = new List<List<LevelWidget>>();
	private List<DotWidget> listDot = new List<DotWidget>();
	
	/// <summary>
	/// Grid of one page: 5 columns by 6 rows, so group is 30 levels per page.
	/// </summary>
	public const int width = 5;
	public const int height = 6;
	public const int group = width * height;

	public void DataBinding(object param)
	{
		CreatePage();
	}
	public void OnEnter()
	{
		Scene.ShowOverlay("TopMenu", this);
	}
	public void OnLeave()
	{
		Scene.CloseOverlay("TopMenu");
	}
	private void CreatePage()
	{
		Data.Package currentPackage = DataContainer<Data.Root>.Data.currentPackage;
		
		// Tears down the previous build. Dots and page objects are destroyed, level widgets are
		// only hidden, and the per-page lists are emptied but kept for reuse.
		foreach (DotWidget dotWidget in listDot)
		{
			GameObject.Destroy(dotWidget.gameObject);
		}
		listDot.Clear();
		
		ScrollView scrollView = form.scrollView.scrollView;
		
		foreach (GameObject page in scrollView.pages)
		{
			GameObject.Destroy(page);
		}
		scrollView.pages.Clear();
		
		foreach (List<LevelWidget> widgets in listWidgets)
		{
			foreach (LevelWidget widget in widgets)
			{
				widget.gameObject.SetActive(false);
			}
			widgets.Clear();
		}
		
		// The package color holds four byte components, read in order as RGBA.
		form.stageName.textMesh.color = new Color32(currentPackage.color[0], currentPackage.color[1], currentPackage.color[2], currentPackage.color[3]);
		form.stageName.textMesh.text = currentPackage.display;
		form.stageName.textMesh.Commit();
		
		const float diff = 15f;
		// Page count rounds up: 45 levels give 45 / 30 = 1 with remainder 15, so 2 pages, while 60
		// levels give exactly 2.
		int numPages = currentPackage.levels.Length / group;
		if (currentPackage.levels.Length % group != 0)
			numPages ++;
		for (int page = 0; page < numPages; page++)
		{
			GameObject gameObjectPage = new GameObject("scroll_page" + page);
			gameObjectPage.transform.parent = scrollView.itemRoot.transform;
			// Pages sit 15 units apart on x, the same offset CreateWidget adds per page, so
			// widgets line up with their page.
			gameObjectPage.transform.localPosition = Vector3.right * page * diff;
			
			scrollView.pages.Add(gameObjectPage);
			
			List<LevelWidget> widgets = null;
			
			if (listWidgets.Count > page)
			{
				widgets = listWidgets[page];
			}
			else
			{
				widgets = new List<LevelWidget>();
				listWidgets.Add(widgets);
			}
			
			DotWidget dotWidget = Scene.CreateWidget("DotWidget", true).GetComponent<DotWidget>();
			dotWidget.transform.parent = form.parentScrollPages.gameObject.transform;
			// Centers the dots around x = 0 with a spacing of 1.25. For 3 pages the offset is (1 -
			// page) * 1.25 to the left, which puts the dots at -1.25, 0 and 1.25.
			Vector3 pos = Vector3.left * ((numPages - 1)/2f - page%numPages) * 1.25f;
			dotWidget.SetData(pos, page, viewCamera.GetComponent<Camera>());
			dotWidget.uIItem.sendMessageTarget = gameObject;
			dotWidget.uIItem.SendMessageOnClickMethodName = "OnClick_DotWidget";
			listDot.Add(dotWidget);
		}
		
		// Jumps instantly to the saved page and then builds it and its neighbours. This must come
		// after all pages are added.
		scrollView.SetScrollIndex(DataContainer<Data.Root>.Data.currentPackage.record.page, 0f);
		RefreshScrollPage(scrollView);
	}
	void CreateWidget(int page)
	{
		// Out-of-range indexes are ignored, so callers can pass page - 1 and page + 1 at the
		// edges.
		if (page < 0 || page >= listWidgets.Count)
			return;
		
		Data.Package currentPackage = DataContainer<Data.Root>.Data.currentPackage;
		ScrollView scrollView = form.scrollView.scrollView;
		Camera viewCamera = this.viewCamera.GetComponent<Camera>();
		
		List<LevelWidget> widgets = listWidgets[page];
		if (widgets.Count > 0)
			return;
		
		const float diff = 15f;
		LevelWidget widget = null;
		// Starts at the page's first level and stops when i reaches the next page or the levels
		// run out.
		for (int i = page * group; i < currentPackage.levels.Length; i++)
		{	
			Data.Level level = currentPackage.levels[i];
			level.num = i;
			
			if (i / group != page)
				break;
			
			widget = prefabs.recyleLevel.nextFree;
			widgets.Add(widget);
			widget.transform.parent = scrollView.itemRoot.transform;
			Vector3 pos = Vector3.zero;
			// Column i % 5 gives x from -4.4 to 4.4 in steps of 2.2, shifted by 15 per page. Row
			// (i % 30) / 5 gives y from 5.5 down to -5.5. Level 37 is on page 1, column 2, row 1,
			// so it lands at x = 15, y = 3.3.
			pos.x = 2.2f * (i % width - 2f) + diff * (i / group);
			pos.y = - 2.2f * ((i % group) / width - 2.5f);
			widget.transform.localPosition = pos;
			
			widget.SetData(level, viewCamera, gameObject);
			
			widget.uIItem.sendMessageTarget = gameObject;
			widget.uIItem.SendMessageOnClickMethodName = "OnClick_LevelWidget";
		}
	}
	/// <summary>
	/// While scrolling, only the dots follow the index; widgets are built when the scroll ends.
	/// </summary>
	private void OnMsgScroll(GameObject obj)
	{
		ScrollView scrollView = form.scrollView.scrollView;
		
		RefreshScrollPage(scrollView, false);
	}
	private void OnMsgScrollEnd(GameObject obj)
	{
		ScrollView scrollView = form.scrollView.scrollView;
		
		RefreshScrollPage(scrollView);
		
		// Saves only when the page changed, so ending on the same page skips SaveContext.
		int page = scrollView.GetScrollIndex();
		if (page != DataContainer<Data.Root>.Data.currentPackage.record.page)
		{
			DataContainer<Data.Root>.Data.currentPackage.record.page = page;
			DataContainer<Data.Root>.Data.currentPackage.SaveContext();
		}
	}
	/// <summary>
	/// With updatePage, widgets are kept only for the current page and one page on either side; all
	/// others are hidden and emptied. On page 4, pages 0 to 2 and 6 onward are cleared. The dots
	/// update either way.
	/// </summary>
	void RefreshScrollPage(ScrollView scrollView, bool updatePage = true)
	{
		int page = scrollView.GetScrollIndex();
		
		if (updatePage)
		{
			for (int i = 0; i < listWidgets.Count; i++)
			{
				List<LevelWidget> widgets = listWidgets[i];
				if (i < page - 1 || i > page + 1)
				{
					foreach (LevelWidget widget in widgets)
						widget.gameObject.SetActive(false);
					widgets.Clear();
				}
			}
			CreateWidget(page - 1);
			CreateWidget(page);
			CreateWidget(page + 1);
		}
		
		for (int i = 0; i < listDot.Count; i++)
		{
			DotWidget dotWidget = listDot[i];
			// The current page's dot gets full scale, a visible label, the full circle sprite and
			// z -0.1. The other dots get half scale, a hidden label, the half circle sprite and z
			// 0.
			dotWidget.textLabel.gameObject.transform.localScale = i == page ? Vector3.one * 1f : Vector3.one * 0.5f;
			dotWidget.textLabel.gameObject.GetComponent<Renderer>().enabled = i == page;
			dotWidget.textLabel.boundSprite.slicedSprite.SetSprite(i == page ? "button_circle_32_full" : "button_circle_32_half");
			
			Vector3 pos = dotWidget.transform.localPosition;
			pos.z = i == page ? -0.1f : 0f;
			dotWidget.transform.localPosition = pos;
		}
	}
	



	//
	// Widget Event Handlers
	//
	private void OnClick_ScrollView(tk2dUIItem uiItem)
	{
	}
	private void OnClick_LevelWidget(tk2dUIItem uiItem)
	{
		Debug.Log("OnClick_LevelWidget : " + uiItem.name);
		
		// Ignores items without a LevelWidget; otherwise the widget's level becomes the current
		// level.
		LevelWidget handler = uiItem.GetComponent<LevelWidget>();
		if (null == handler)
			return;
		
		DataContainer<Data.Root>.Data.currentLevel = handler.data;
		
		Scene.ChangeScene("PuzzlePlayScene");
	}
	private void OnClick_DotWidget(tk2dUIItem uiItem)
	{
		Debug.Log("OnClick_DotWidget : " + uiItem.name);
		
		DotWidget handler = uiItem.GetComponent<DotWidget>();
		if (null == handler)
			return;
		
		ScrollView scrollView = form.scrollView.scrollView;
		// Scrolls to the dot's page over 0.2 seconds and refreshes immediately. The saved page is
		// written only in OnMsgScrollEnd.
		scrollView.SetScrollIndex(handler.index, 0.2f);
		RefreshScrollPage(scrollView);
	}
}
