/*
 * Top bar with a back button and a store button. Start makes the store button's sliced sprite and
 * icon transparent white, then calls Util.DOColor toward opaque white over two seconds.
 * DataBinding shows the back button only when the active scene has a parent. The click handlers go
 * back a scene or open the popup named "StorePopup".
 */
using System.Collections.Generic;
using UnityEngine;

public class TopMenu : ScenePanel, ISceneHandler, IDataBinding, IAutoConnecting
{
    /// <summary>
    /// Back button parts, each fetched with GetComponent on first access and cached.
    /// </summary>
    [System.Serializable]
    public class Back_
    {
        [HierarchyPath]
        public GameObject gameObject = null;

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

        private GUIAnchor _gUIAnchor;
        public GUIAnchor gUIAnchor
        {
            get
            {
                if (null == _gUIAnchor)
                {
                    _gUIAnchor = gameObject.GetComponent<GUIAnchor>();
                }

                return _gUIAnchor;
            }
        }

        private tk2dUIItem _uIItem;
        public tk2dUIItem uIItem
        {
            get
            {
                if (null == _uIItem)
                {
                    _uIItem = gameObject.GetComponent<tk2dUIItem>();
                }

                return _uIItem;
            }
        }
    }

    /// <summary>
    /// Store button. The icon is a child object with its own sprite, while the other components sit
    /// on the button's own gameObject.
    /// </summary>
    [System.Serializable]
    public class Store_
    {
        [System.Serializable]
        public class Icon_
        {
            [HierarchyPath]
            public GameObject gameObject = null;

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
        public GameObject gameObject = null;

        public Icon_ icon;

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

        private GUIAnchor _gUIAnchor;
        public GUIAnchor gUIAnchor
        {
            get
            {
                if (null == _gUIAnchor)
                {
                    _gUIAnchor = gameObject.GetComponent<GUIAnchor>();
                }

                return _gUIAnchor;
            }
        }

        private tk2dUIItem _uIItem;
        public tk2dUIItem uIItem
        {
            get
            {
                if (null == _uIItem)
                {
                    _uIItem = gameObject.GetComponent<tk2dUIItem>();
                }

                return _uIItem;
            }
        }
    }

    public Back_ back;
    public Store_ store;

    private void Start()
    {
        // Both sprites derive from tk2dBaseSprite, so one loop handles the sliced frame and the
        // icon.
        List<tk2dBaseSprite> list = new List<tk2dBaseSprite>();
        list.Add(store.slicedSprite);
        list.Add(store.icon.sprite);
        foreach (tk2dBaseSprite sprite in list)
        {
            // Starting at (1,1,1,0) means the white target (1,1,1,1) differs only in alpha, so
            // only the transparency changes over the 2 seconds.
            sprite.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            Util.DOColor(sprite, UnityEngine.Color.white, 2f);
        }
    }

    #region Event Handler
    public void DataBinding(object param)
    {
        // A scene with no parent has nothing to go back to, so the button is hidden there; any
        // scene with a parent shows it.
        back.gameObject.SetActive(null != Scene.activeScene.parent);
    }

    public void OnEnter()
    {
    }

    public void OnLeave()
    {
    }
    private void SetCamera(Camera camera)
    {
    }
    #endregion

    #region Unity UI Event Handler
    private void OnClick_Back(tk2dUIItem uiItem)
    {
        // Navigates through Scene.Back, unlike PopupTopMenu's back button, which closes a popup.
        Scene.Back();
    }
    private void OnClick_Store(tk2dUIItem uiItem)
    {
        // Opens the popup by name, so this string has to match the name Scene looks the popup up
        // by.
        Scene.ShowPopup("StorePopup");
    }
    #endregion
}
