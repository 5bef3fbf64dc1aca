/*
 * DataBinding rebuilds the list from scratch: it destroys the rows it made before, empties the
 * scroll view's pages, creates one PackageWidget per entry of the shared Root data's packages, and
 * then scrolls to the saved page. Each row's click is routed back to this object's
 * OnClick_PackageWidget by its name. OnMsgScrollEnd reads the scroll view's current index and
 * stores it in the record. OnEnter and OnLeave show and close the TopMenu overlay around the
 * screen. The widgets list is the only state of its own, and it is kept in step with the pages so
 * that a page index matches a package.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Package list. One row per package, stacked downward; each row is a scroll page, and the page
/// is kept in Root.Record.packagePage. A button leads to MorePackageScene.
/// </summary>
public class PackageScene : ScenePanel, ISceneHandler, IDataBinding, IAutoConnecting
{
	[System.Serializable]
	public class Form_
	{
		
		public GameObject gameObject;
			
		[System.Serializable]
		public class ScrollView_
		{
			
			public GameObject gameObject;
			
			private ScrollView _scrollView;
			
			
			
			public ScrollView scrollView
			{
				get
				{
					// Looked up once on first use and cached, so later reads reuse the same
					// component.
					if (null == _scrollView)
						_scrollView = gameObject.GetComponent<ScrollView>();
					return _scrollView;
				}
			}
		}
		
		[System.Serializable]
		public class MorePackage_
		{
			
			public GameObject gameObject;
		}
		
		public ScrollView_ scrollView;
		public MorePackage_ morePackage;
	}

	public Form_ form;
	private List<PackageWidget> widgets = new List<PackageWidget>();

	public void DataBinding(object param)
	{
		// Widgets from an earlier binding are destroyed first, so binding again does not stack a
		// second set of rows.
		foreach (PackageWidget widget in widgets)
		{
			GameObject.Destroy(widget.gameObject);
		}
		widgets.Clear();
		
		ScrollView scrollView = form.scrollView.scrollView;
		scrollView.pages.Clear();
		
		// Rows step down by diff from the item root's origin: the first package sits at y 0, the
		// second at -2.2 and the third at -4.4.
		const float diff = 2.2f;
		Vector3 pos = Vector3.zero;
		foreach (Data.Package package in DataContainer<Data.Root>.Data.packages)
		{
			PackageWidget widget = Scene.CreateWidget("PackageWidget", true).GetComponent<PackageWidget>();
			widget.transform.parent = scrollView.itemRoot.transform;
			widget.transform.localPosition = pos;
			widget.SetData(package, gameObject);
			widgets.Add(widget);
			widget.uIItem.sendMessageTarget = gameObject;
			// The handler is named as a string, so renaming OnClick_PackageWidget below breaks
			// clicks without any compile error.
			widget.uIItem.SendMessageOnClickMethodName = "OnClick_PackageWidget";
			pos.y -= diff;
			// Pages are added in package order, so a page index is also that package's position in
			// the list.
			scrollView.pages.Add(widget.gameObject);
		}
		
		scrollView.SetScrollIndex(DataContainer<Data.Root>.Data.record.packagePage, 0f);
	}
	public void OnEnter()
	{
		Scene.ShowOverlay("TopMenu", this);
	}
	public void OnLeave()
	{
		Scene.CloseOverlay("TopMenu");
	}

	private void OnMsgScrollEnd(GameObject obj)
	{
		ScrollView scrollView = form.scrollView.scrollView;
		
		int page = scrollView.GetScrollIndex();
		// The context is saved only when the page has actually changed.
		if (page != DataContainer<Data.Root>.Data.record.packagePage)
		{
			DataContainer<Data.Root>.Data.record.packagePage = page;
			DataContainer<Data.Root>.Data.SaveContext();
		}
	}
	



	//
	// Widget Event Handlers
	//
	/// <summary>
	/// A locked IAP package is bought, and its row shows the result; any other opens LevelScene.
	/// </summary>
	private void OnClick_PackageWidget(tk2dUIItem uiItem)
	{
		PackageWidget handler = uiItem.GetComponent<PackageWidget>();
		if (null == handler)
			return;
		
		if (PackageWidget.IsLocked(handler.data))
		{
			// The row is rebound whether or not the purchase succeeded; the null check skips that
			// when the row has been destroyed, as a later DataBinding does, before the store
			// answers.
			StoreService.ProcessBuyItem(handler.data.iap, success => { if (null != handler) handler.DataBinding(null); });
		}
		else
		{
			// The chosen package is put in the shared Root data before the scene changes.
			DataContainer<Data.Root>.Data.currentPackage = handler.data;
			Scene.ChangeScene("LevelScene");
		}
	}
	private void OnClick_MorePackage(tk2dUIItem uiItem)
	{
		Scene.ChangeScene("MorePackageScene");
	}
}
