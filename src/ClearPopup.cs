/// <summary>
/// Result panel shown for a finished level: it reports coins earned, lights one star sprite per
/// star scored and offers close, play-again and next-level buttons. DataBinding ignores its
/// parameter and reads the current level and move count from DataContainer&lt;Data.Root&gt;.Data,
/// asking Data.LevelHelper for the coin and star counts. OnEnter resets the ui root scale to zero
/// and tweens it to full size over 0.3 seconds. The click handlers close the popup, either with no
/// close value or with the string "Next" or "Again". The nested Form_ classes follow the object
/// hierarchy and fetch each component lazily from its GameObject.
/// </summary>
public class ClearPopup : ScenePanel, ISceneHandler, IDataBinding, IAutoConnecting
{
    [System.Serializable]
    public class Form_
    {
        [System.Serializable]
        public class Ui_
        {
            /// <summary>
            /// Close button components, each looked up with GetComponent on first access and cached
            /// in its backing field.
            /// </summary>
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

                private global::tk2dUIItem _uIItem;
                public global::tk2dUIItem uIItem
                {
                    get
                    {
                        if (null == _uIItem)
                        {
                            _uIItem = gameObject.GetComponent<global::tk2dUIItem>();
                        }

                        return _uIItem;
                    }
                }

                private global::tk2dUISoundItem _uISoundItem;
                public global::tk2dUISoundItem uISoundItem
                {
                    get
                    {
                        if (null == _uISoundItem)
                        {
                            _uISoundItem = gameObject.GetComponent<global::tk2dUISoundItem>();
                        }

                        return _uISoundItem;
                    }
                }
            }

            /// <summary>
            /// Next-level button, built the same way as BtnClose_.
            /// </summary>
            [System.Serializable]
            public class BtnNextLevel_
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

                private global::tk2dUIItem _uIItem;
                public global::tk2dUIItem uIItem
                {
                    get
                    {
                        if (null == _uIItem)
                        {
                            _uIItem = gameObject.GetComponent<global::tk2dUIItem>();
                        }

                        return _uIItem;
                    }
                }

                private global::tk2dUISoundItem _uISoundItem;
                public global::tk2dUISoundItem uISoundItem
                {
                    get
                    {
                        if (null == _uISoundItem)
                        {
                            _uISoundItem = gameObject.GetComponent<global::tk2dUISoundItem>();
                        }

                        return _uISoundItem;
                    }
                }
            }

            /// <summary>
            /// Play-again button, built the same way as BtnClose_.
            /// </summary>
            [System.Serializable]
            public class BtnPlayAgain_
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

                private global::tk2dUIItem _uIItem;
                public global::tk2dUIItem uIItem
                {
                    get
                    {
                        if (null == _uIItem)
                        {
                            _uIItem = gameObject.GetComponent<global::tk2dUIItem>();
                        }

                        return _uIItem;
                    }
                }

                private global::tk2dUISoundItem _uISoundItem;
                public global::tk2dUISoundItem uISoundItem
                {
                    get
                    {
                        if (null == _uISoundItem)
                        {
                            _uISoundItem = gameObject.GetComponent<global::tk2dUISoundItem>();
                        }

                        return _uISoundItem;
                    }
                }
            }


            /// <summary>
            /// Coin reward label. DataBinding toggles its gameObject and writes its text, so the
            /// object must exist even when no coins are shown.
            /// </summary>
            [System.Serializable]
            public class CoinEarned_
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

            /// <summary>
            /// One star slot. DataBinding recolors its sprite and rescales its transform.
            /// </summary>
            [System.Serializable]
            public class Star_
            {
                [HierarchyPath]
                public UnityEngine.GameObject gameObject = null;

                private tk2dSprite _sprite;
                public tk2dSprite sprite
                {
                    get
                    {
                        if (null == _sprite)
                        {
                            _sprite = gameObject.GetComponent<tk2dSprite>();
                        }

                        return _sprite;
                    }
                }
            }
            [HierarchyPath]
            public UnityEngine.GameObject gameObject = null;
            public BtnClose_ btnClose;
            public BtnNextLevel_ btnNextLevel;
            public BtnPlayAgain_ btnPlayAgain;
            public CoinEarned_ coinEarned;
            /// <summary>
            /// Star slots in display order. Their number sets how many stars can be shown, and the
            /// array must be assigned because DataBinding reads its Length.
            /// </summary>
            public Star_[] stars = null;
        }
        [HierarchyPath]
        public UnityEngine.GameObject gameObject = null;
        public Ui_ ui;
    }
    public Form_ form;

    #region Event Handler
    /// <summary>
    /// Rebuilds the panel from global state, so the param passed in is not read.
    /// </summary>
    public void DataBinding(object param)
    {
        Data.Level level = DataContainer<Data.Root>.Data.currentLevel;

        // 코인 보상에 대한 정보
        if (level.record.earned == false)
        {
            string coinCount = Data.LevelHelper.GetCoinCount(level).ToString();

            form.ui.coinEarned.gameObject.SetActive(true);
            form.ui.coinEarned.textMesh.text = string.Format("{0} coins earned !!", coinCount);
            // Commit pushes the new text into the tk2d mesh right away.
            form.ui.coinEarned.textMesh.Commit();
        }
        else
        {
            form.ui.coinEarned.gameObject.SetActive(false);
        }

        // The star count depends on the level and on currentMove from the same data container.
        int starCount = Data.LevelHelper.GetStarCount(level, DataContainer<Data.Root>.Data.currentMove);

        for (int loop = 0; loop < form.ui.stars.Length; loop++)
        {
            // Slot loop is lit when loop + 1 <= starCount. With three slots and starCount 2, slots
            // 0 and 1 turn white at full scale and slot 2 turns dark gray at 0.4 scale. A
            // starCount of 0 dims every slot, and any count above the slot count lights them all.
            if (loop + 1 <= starCount)
            {
                form.ui.stars[loop].sprite.color = UnityEngine.Color.white;
                form.ui.stars[loop].gameObject.transform.localScale = UnityEngine.Vector3.one;
            }
            else
            {
                form.ui.stars[loop].sprite.color = Data.Const.COLOR.darkGray;
                // Both branches set color and scale, so no look from an earlier binding carries
                // over.
                form.ui.stars[loop].gameObject.transform.localScale = UnityEngine.Vector3.one * 0.4f;
            }
        }
    }

    public void OnEnter()
    {
        // Completes any tween whose target is the ui transform before the scale is reset.
        DG.Tweening.DOTween.Complete(form.ui.gameObject.transform);

        // Starting from zero makes the popup grow in. DOTween.To reads the scale through the
        // getter and writes each step through the setter until it reaches Vector3.one after 0.3
        // seconds.
        form.ui.gameObject.transform.localScale = UnityEngine.Vector3.zero;
        DG.Tweening.DOTween.To(
            () => form.ui.gameObject.transform.localScale,
            (x) => {
                form.ui.gameObject.transform.localScale = x;
            },
            UnityEngine.Vector3.one,
            0.3f);
    }

    public void OnLeave()
    {
    }
    #endregion
    
    #region Unity UI Event Handler
    private void OnClick_BtnClose(tk2dUIItem uiItem)
    {
        // Closes with a single null argument, unlike the other two buttons, which pass this and a
        // result string.
        Scene.ClosePopup(null);
    }

    private void OnClick_BtnNextLevel(tk2dUIItem uiItem)
    {
        // Close value "Next". Any handler reading this popup's result has to match this exact
        // string.
        Scene.ClosePopup(this, "Next");
    }

    private void OnClick_BtnPlayAgain(tk2dUIItem uiItem)
    {
        // Close value "Again", matched by string in the same way.
        Scene.ClosePopup(this, "Again");
    }
    #endregion
}
