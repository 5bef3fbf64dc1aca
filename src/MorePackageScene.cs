/*
 * Builds the store page as one vertical scroll list: an optional remove-ads line, an optional
 * unlock-all offer, a hint purchase block with two randomly chosen offers, then one PackageWidget
 * per package that has an iap id. DataBinding rebuilds this list from wallet and data state and
 * restores the saved scroll index, which OnMsgScrollEnd writes back. The hint count text is set
 * during binding and then kept current through the wallet's itemChangedCallback while the scene is
 * active. Clicks either start a store purchase or open an owned package's levels.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;
using Data.Link;
using Common.Diagnostics;


public class MorePackageScene : ScenePanel, ISceneHandler, IDataBinding, IAutoConnecting
{
	[System.Serializable]
	public class Form_
	{
		
		public GameObject gameObject;
			
		[System.Serializable]
		public class ScrollView_
		{
			
			public GameObject gameObject;
				
			[System.Serializable]
			public class Pages_
			{
				
				public GameObject gameObject;
					
				[System.Serializable]
				public class TextRemoveAd_
				{
					
					public GameObject gameObject;
					
					private tk2dTextMesh _textMesh;
					
					
					
					public tk2dTextMesh textMesh
					{
						get
						{
							if (null == _textMesh)
								_textMesh = gameObject.GetComponent<tk2dTextMesh>();
							return _textMesh;
						}
					}
				}
				
				[System.Serializable]
				public class UnlockAllPackages_
				{
					
					public GameObject gameObject;
					
					private PackageUnlockWidget _packageUnlockWidget;
					private ColorButton _colorButton;
					private tk2dUIItem _uIItem;
					
					
					
					public PackageUnlockWidget packageUnlockWidget
					{
						get
						{
							if (null == _packageUnlockWidget)
								_packageUnlockWidget = gameObject.GetComponent<PackageUnlockWidget>();
							return _packageUnlockWidget;
						}
					}
					public ColorButton colorButton
					{
						get
						{
							if (null == _colorButton)
								_colorButton = gameObject.GetComponent<ColorButton>();
							return _colorButton;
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
				
				[System.Serializable]
				public class PurchaseHints_
				{
					
					public GameObject gameObject;
						
					[System.Serializable]
					public class Description_
					{
						
						public GameObject gameObject;
						
						private tk2dTextMesh _textMesh;
						
						
						
						public tk2dTextMesh textMesh
						{
							get
							{
								if (null == _textMesh)
									_textMesh = gameObject.GetComponent<tk2dTextMesh>();
								return _textMesh;
							}
						}
					}
						
					[System.Serializable]
					public class HintItem_
					{
						
						public GameObject gameObject;
						
						private PackageHintWidget _packageHintWidget;
						private ColorButton _colorButton;
						private tk2dUIItem _uIItem;
						
						
						
						public PackageHintWidget packageHintWidget
						{
							get
							{
								if (null == _packageHintWidget)
									_packageHintWidget = gameObject.GetComponent<PackageHintWidget>();
								return _packageHintWidget;
							}
						}
						public ColorButton colorButton
						{
							get
							{
								if (null == _colorButton)
									_colorButton = gameObject.GetComponent<ColorButton>();
								return _colorButton;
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
					
					public Description_ description;
					public HintItem_[] hintItems;
				}
				
				public TextRemoveAd_ textRemoveAd;
				public UnlockAllPackages_ unlockAllPackages;
				public PurchaseHints_ purchaseHints;
			}
			
			private ScrollView _scrollView;
			private GUIAnchor _gUIAnchor;
			private tk2dUIItem _uIItem;
			
			public Pages_ pages;
			
			public ScrollView scrollView
			{
				get
				{
					if (null == _scrollView)
						_scrollView = gameObject.GetComponent<ScrollView>();
					return _scrollView;
				}
			}
			public GUIAnchor gUIAnchor
			{
				get
				{
					if (null == _gUIAnchor)
						_gUIAnchor = gameObject.GetComponent<GUIAnchor>();
					return _gUIAnchor;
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
		
		public ScrollView_ scrollView;
	}
	
	public Form_ form;
	/// <summary>
	/// Created per binding and destroyed on each rebind, whereas the fixed form entries are only
	/// shown or hidden.
	/// </summary>
	private List<PackageWidget> widgets = new List<PackageWidget>();

	/// <summary>
	/// Hint offer shop ids; at least two are required.
	/// </summary>
	public string[] shopHintsIds;

	public void DataBinding(object param)
	{
		foreach (PackageWidget widget in widgets)
		{
			GameObject.Destroy(widget.gameObject);
		}
		widgets.Clear();
		
		ScrollView scrollView = form.scrollView.scrollView;
		// Clears only the list of scroll stops. Its entries are form objects reused below or
		// widgets already destroyed above.
		scrollView.pages.Clear();
		
		const float diff = 2.2f;
		// Entries are placed top-down starting at y = 6.6. The remove-ads line takes 0.9 of the
		// 2.2 step, and every other entry takes a full step.
		Vector3 pos = new Vector3(0, diff * 3, 0);
		
		// Remove Ad
		if (Common.Wallet.hasNonConsumable)
		{
			form.scrollView.pages.textRemoveAd.gameObject.SetActive(false);
		}
		else
		{
			form.scrollView.pages.textRemoveAd.gameObject.SetActive(true);
			form.scrollView.pages.textRemoveAd.gameObject.transform.localPosition = pos;
			scrollView.pages.Add(form.scrollView.pages.textRemoveAd.gameObject);
			pos.y -= diff * 0.9f;
		}
		
		// Unlock All Packages
		if (Common.Wallet.GetItemCount(Data.Const.iapAllPackages) > 0)
		{
			form.scrollView.pages.unlockAllPackages.gameObject.SetActive(false);
		}
		else
		{
			form.scrollView.pages.unlockAllPackages.gameObject.SetActive(true);
			form.scrollView.pages.unlockAllPackages.gameObject.transform.localPosition = pos;
			scrollView.pages.Add(form.scrollView.pages.unlockAllPackages.gameObject);
			pos.y -= diff * 1f;
			
			string shopId = form.scrollView.pages.unlockAllPackages.packageUnlockWidget.shopId;
			form.scrollView.pages.unlockAllPackages.packageUnlockWidget.SetData(shopId, gameObject);
		}

		// Purchase Hints
		form.scrollView.pages.purchaseHints.gameObject.transform.localPosition = pos;
		scrollView.pages.Add(form.scrollView.pages.purchaseHints.gameObject);
		pos.y -= diff * 1f;
		
		// Fills the hint text now, since the callback only reports later changes.
		OnChangeInventoryCount(Common.Wallet.Get("hint"));

		Common.Diagnostics.Debugger.Assert(shopHintsIds.Length >= 2);
		// Random.Range with ints excludes its upper bound, so index1 falls in 0..Length-2 and
		// index2 in index1+1..Length-1. With 5 ids, index1 = 3 forces index2 = 4. The two offers
		// always differ, and the second comes later in the array.
		int index1 = Random.Range(0, shopHintsIds.Length - 1);
		int index2 = Random.Range(index1 + 1, shopHintsIds.Length);
		string shopHintsId1 = shopHintsIds[index1];
		string shopHintsId2 = shopHintsIds[index2];

		// hintItems needs at least two entries.
		form.scrollView.pages.purchaseHints.hintItems[0].packageHintWidget.SetData(shopHintsId1, gameObject);
		form.scrollView.pages.purchaseHints.hintItems[1].packageHintWidget.SetData(shopHintsId2, gameObject);




		foreach (Data.Package package in DataContainer<Data.Root>.Data.packages)
		{	// IAP Packages
			if (!string.IsNullOrEmpty(package.iap))
			{
				PackageWidget widget = Scene.CreateWidget("PackageWidget", true).GetComponent<PackageWidget>();
				widget.transform.parent = scrollView.itemRoot.transform;
				widget.transform.localPosition = pos;
				widget.SetData(package, gameObject);
				widgets.Add(widget);
				widget.uIItem.sendMessageTarget = gameObject;
				widget.uIItem.SendMessageOnClickMethodName = "OnClick_PackageWidget";
				pos.y -= diff;
				scrollView.pages.Add(widget.gameObject);
			}
		}	
		
		// Adjust center position
		pos.y += 0.5f;
		
		// Drops the first three and last two scroll stops while leaving their objects in place.
		// With remove-ads, unlock-all, hints and 4 packages, 7 stops become 2. The Count checks
		// stop early when there are fewer entries.
		for (int i = 0; i < 3 && scrollView.pages.Count > 0; i++)
			scrollView.pages.RemoveAt(0);	// move down
		for (int i = 0; i < 2 && scrollView.pages.Count > 0; i++)
			scrollView.pages.RemoveAt(scrollView.pages.Count - 1);	// move up
		
		// The index is stored on the root record, not on a package.
		scrollView.SetScrollIndex(DataContainer<Data.Root>.Data.record.morePackagePage, 0f);
	}
	public void OnEnter()
	{
		Scene.ShowOverlay("TopMenu", this);
		// Subscribed here and removed in OnLeave, so wallet changes reach this scene only while it
		// is active.
		Common.Wallet.itemChangedCallback += OnChangeInventoryCount;
	}
	public void OnLeave()
	{
		Scene.CloseOverlay("TopMenu");
		Common.Wallet.itemChangedCallback -= OnChangeInventoryCount;
	}

	void OnChangeInventoryCount(Common.InventoryItem item, int offset = 0)
	{
		// Only the hint item updates the text; a null item or any other id is ignored.
		if (item == null || item.id != "hint")
			return;

		// A count of 0 reads "No hints remaining", and 3 reads "3 hints remaining".
		int count = item.count;

		// Purchase Hints
		form.scrollView.pages.purchaseHints.description.textMesh.text = 
			string.Format("{0} hints remaining. Get more now!", count == 0 ? "No" : count.ToString());
		form.scrollView.pages.purchaseHints.description.textMesh.Commit();
	}

	private void OnMsgScrollEnd(GameObject obj)
	{
		ScrollView scrollView = form.scrollView.scrollView;
		
		int page = scrollView.GetScrollIndex();
		if (page != DataContainer<Data.Root>.Data.record.morePackagePage)
		{
			DataContainer<Data.Root>.Data.record.morePackagePage = page;
			DataContainer<Data.Root>.Data.SaveContext();
		}
	}
	



	//
	// Widget Event Handlers
	//
	private void OnClick_PackageWidget(tk2dUIItem uiItem)
	{
		PackageWidget handler = uiItem.GetComponent<PackageWidget>();
		if (null == handler)
			return;
		
		// IAP widgets
		if (!string.IsNullOrEmpty(handler.data.iap) && Common.Wallet.GetItemCount(Data.Const.iapAllPackages) <= 0
		    	&& Common.Wallet.GetItemCount(handler.data.name) <= 0)
		{
			StoreService.ProcessBuyItem(handler.data.iap, success => {});
		}
		else
		{
			// change to
			DataContainer<Data.Root>.Data.currentPackage = handler.data;
			Scene.ChangeScene("LevelScene");
		}
	}
	private void OnClick_UnlockAllPackages(tk2dUIItem uiItem)
	{
		PackageUnlockWidget handler = uiItem.GetComponent<PackageUnlockWidget>();
		if (null == handler)
			return;
		
		// The purchase is skipped if the id is empty or the all-packages item is already owned.
		Debugger.Assert(handler.shopId == Data.Const.iapAllPackages);
		
		if (!string.IsNullOrEmpty(handler.shopId) && Common.Wallet.GetItemCount(Data.Const.iapAllPackages) <= 0)
		{	// IAP widgets
			StoreService.ProcessBuyItem(handler.shopId, success => {});
		}
	}
	private void OnClick_ScrollView(tk2dUIItem uiItem)
	{
	}
	private void OnClick_HintItems(tk2dUIItem uiItem)
	{
		PackageHintWidget handler = uiItem.GetComponent<PackageHintWidget>();
		if (null == handler)
			return;
		
		// Starts the purchase without checking the wallet first.
		StoreService.ProcessBuyItem(handler.shopId, success => {});
	}
	

	

}
