/*
 * Store popup that lists purchasable shop items, shows the player's hint count and handles
 * purchase clicks. While the component is enabled it listens to Common.Wallet.itemChangedCallback
 * and refreshes the hint label when the item with id "hint" changes. DataBinding refreshes the
 * same label and hands each purchase widget its shop id. OnEnter grows the ui root from zero scale
 * with DOScale. A purchase click either goes straight to StoreService.ProcessBuyItem or, for the
 * "reward_ad" entry, first plays a rewarded video through AdMobHelper and buys only after a reward
 * comes back.
 */
using DG.Tweening;
using UnityEngine;

public class StorePopup : ScenePanel, ISceneHandler, IDataBinding, IAutoConnecting
{
    [System.Serializable]
    public class Form_
    {
        [System.Serializable]
        public class Ui_
        {
            [System.Serializable]
            public class BtnClose_
            {
                [HierarchyPath]
                public UnityEngine.GameObject gameObject = null;

                private tk2dSlicedSprite _slicedSprite;
                public tk2dSlicedSprite slicedSprite
                {
                    get
                    {
                        if (null == _slicedSprite)
                        {
                            _slicedSprite = gameObject.GetComponent<tk2dSlicedSprite>();
                        }

                        return _slicedSprite;
                    }
                }

                private ColorButton _colorButton;
                public ColorButton colorButton
                {
                    get
                    {
                        if (null == _colorButton)
                        {
                            _colorButton = gameObject.GetComponent<ColorButton>();
                        }

                        return _colorButton;
                    }
                }

                private global::tk2dUIItem _uiItem;
                public global::tk2dUIItem uiItem
                {
                    get
                    {
                        if (null == _uiItem)
                        {
                            _uiItem = gameObject.GetComponent<global::tk2dUIItem>();
                        }

                        return _uiItem;
                    }
                }

                private global::tk2dUISoundItem _uiSoundItem;
                public global::tk2dUISoundItem uiSoundItem
                {
                    get
                    {
                        if (null == _uiSoundItem)
                        {
                            _uiSoundItem = gameObject.GetComponent<global::tk2dUISoundItem>();
                        }

                        return _uiSoundItem;
                    }
                }
            }

            /// <summary>
            /// One store entry. Its PurchaseShopItemWidget holds the shop id that DataBinding and
            /// the click handler read.
            /// </summary>
            [System.Serializable]
            public class PurchaseItem_
            {
                [HierarchyPath]
                public UnityEngine.GameObject gameObject = null;

                private PurchaseShopItemWidget _purchaseShopItemWidget;
                public PurchaseShopItemWidget purchaseShopItemWidget
                {
                    get
                    {
                        if (null == _purchaseShopItemWidget)
                        {
                            _purchaseShopItemWidget = gameObject.GetComponent<PurchaseShopItemWidget>();
                        }

                        return _purchaseShopItemWidget;
                    }
                }

                private ColorButton _colorButton;
                public ColorButton colorButton
                {
                    get
                    {
                        if (null == _colorButton)
                        {
                            _colorButton = gameObject.GetComponent<ColorButton>();
                        }

                        return _colorButton;
                    }
                }

                private global::tk2dUIItem _uiItem;
                public global::tk2dUIItem uiItem
                {
                    get
                    {
                        if (null == _uiItem)
                        {
                            _uiItem = gameObject.GetComponent<global::tk2dUIItem>();
                        }

                        return _uiItem;
                    }
                }

                private global::tk2dUISoundItem _uiSoundItem;
                public global::tk2dUISoundItem uiSoundItem
                {
                    get
                    {
                        if (null == _uiSoundItem)
                        {
                            _uiSoundItem = gameObject.GetComponent<global::tk2dUISoundItem>();
                        }

                        return _uiSoundItem;
                    }
                }
            }

            /// <summary>
            /// Hint counter. Its textHints mesh shows the wallet's hint count as "x" followed by
            /// the number.
            /// </summary>
            [System.Serializable]
            public class SpriteHint_
            {
                [System.Serializable]
                public class TextHints_
                {
                    [HierarchyPath]
                    public UnityEngine.GameObject gameObject = null;

                    private tk2dTextMesh _textMesh;
                    public tk2dTextMesh textMesh
                    {
                        get
                        {
                            if (null == _textMesh)
                            {
                                _textMesh = gameObject.GetComponent<tk2dTextMesh>();
                            }

                            return _textMesh;
                        }
                    }
                }

                [HierarchyPath]
                public UnityEngine.GameObject gameObject = null;
                public TextHints_ textHints;
            }

            [HierarchyPath]
            public UnityEngine.GameObject gameObject = null;
            public BtnClose_ btnClose;
            /// <summary>
            /// Entries bound in DataBinding. The array must be assigned, since its Length is read.
            /// </summary>
            public PurchaseItem_[] purchaseItems = null;
            public SpriteHint_ spriteHint;
            
        }
        [HierarchyPath]
        public UnityEngine.GameObject gameObject = null;
        public Ui_ ui;
    }
    public Form_ form;


    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the handler attached only while the
    /// popup is enabled, so a hidden or destroyed popup is not asked to update its text mesh.
    /// </summary>
    private void OnEnable()
    {
        Common.Wallet.itemChangedCallback += OnChangeInventoryCount;
    }

    private void OnDisable()
    {
        Common.Wallet.itemChangedCallback -= OnChangeInventoryCount;
    }

    #region Event Handler
    /// <summary>
    /// param is not read. The hint label is refreshed first, then each widget is handed its own
    /// shopId back along with this popup's gameObject.
    /// </summary>
    public void DataBinding(object param)
    {
        OnChangeHintCount();

        for (int loop = 0; loop < form.ui.purchaseItems.Length; loop++)
        {
            var item = form.ui.purchaseItems[loop];

            // Passes the widget's existing shopId to SetData, so the item each entry sells is set
            // on the widget itself.
            item.purchaseShopItemWidget.SetData(item.purchaseShopItemWidget.shopId, gameObject);
        }
    }

    public void OnEnter()
    {
        #region DOTween Support
        // A tween left on this transform from an earlier open is finished before the scale is
        // reset to zero and grown back to one over 0.3 seconds.
        DG.Tweening.DOTween.Complete(form.ui.gameObject.transform);

        form.ui.gameObject.transform.localScale = UnityEngine.Vector3.zero;

        form.ui.gameObject.transform.DOScale(UnityEngine.Vector3.one, 0.3f);
        #endregion
    }

    public void OnLeave()
    {
    }

    /// <summary>
    /// Wallet change handler. Null items and any id other than "hint" are ignored, so only hint
    /// changes touch the label. offset is not read.
    /// </summary>
    private void OnChangeInventoryCount(Common.InventoryItem item, int offset = 0)
    {
        if (item == null)
            return;
        if (item.id != "hint")
            return;

        OnChangeHintCount();
    }


    private void OnChangeHintCount()
    {
        // Reads the current total rather than applying a change, so a wallet holding 5 hints shows
        // "x5" whatever the size of the change.
        int hintCount = Common.Wallet.GetItemCount("hint");

        form.ui.spriteHint.textHints.textMesh.text = string.Format("x{0}", hintCount);
        form.ui.spriteHint.textHints.textMesh.Commit();
    }
    #endregion

    #region Unity UI Event Handler
    private void OnClick_BtnClose(tk2dUIItem uiItem)
    {
        Scene.ClosePopup(null);
    }

    /// <summary>
    /// Clicked items without a PurchaseShopItemWidget are ignored.
    /// </summary>
    void OnClick_PurchaseItems(tk2dUIItem uiItem)
    {
        PurchaseShopItemWidget purchaseShopItemWidget = uiItem.GetComponent<PurchaseShopItemWidget>();
        if (null == purchaseShopItemWidget)
        {
            return;
        }

        GameObject[] objs = GameObject.FindGameObjectsWithTag("_UIOverlay");
        Vector3 popupPos = Vector3.zero;
        foreach (GameObject obj in objs)
        {
            if (obj.name == "PopupTopMenu")
            {
                popupPos.x = obj.transform.position.x;
                popupPos.y = obj.transform.position.y;
                popupPos.z = -99f;
            }
        }

        string shopId = purchaseShopItemWidget.shopId;
        // The shop item is looked up once here and captured by the ad callback below.
        Common.ShopItem shopItem = PlatformInfo.Instance.GetShopItemByID(shopId);
        if("reward_ad" == shopId && null != shopItem)
        {
            // For the reward ad, the purchase waits for the video callback, and the return after
            // it keeps ProcessBuyItem from running right away.
            AdMobHelper.ShowRewardBasedVideoAd((reward) =>
            {
                if(null == reward)
                {
                    // A null reward means no reward was granted: a system alert is shown and
                    // nothing is bought.
                    Common.Platform.SystemAlert("IDM_REWARD", "IDM_NO_REWARD_AD", "IDM_OK");
                    return;
                }

                // The first reward's count is overwritten with the ad's amount before buying. The
                // int cast truncates, so an amount of 2.7 becomes 2.
                shopItem.rewards[0].count = (int)reward.Amount;
                StoreService.ProcessBuyItem(purchaseShopItemWidget.shopId);
            });

            return;
        }

        // Every other shop id, and "reward_ad" when no shop item was found, goes straight to
        // ProcessBuyItem.
        StoreService.ProcessBuyItem(purchaseShopItemWidget.shopId);
    }
    #endregion
}
