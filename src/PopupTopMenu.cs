/*
 * Overlay panel holding a back button that closes the current popup. Its data binding, enter and
 * leave handlers are all empty, so the back click is its only behaviour.
 */
using UnityEngine;

public class PopupTopMenu : ScenePanel, ISceneHandler, IDataBinding, IAutoConnecting
{
    /// <summary>
    /// Back button's sprite, color button, anchor and UI item, each fetched with GetComponent on
    /// first access and cached.
    /// </summary>
    [System.Serializable]
    public class Back_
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
    }
    public Back_ back;

    #region Event Handler
    public void DataBinding(object param)
    {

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
        // Writes a log line, then closes with null as the only argument, the same call the other
        // popups' close buttons make.
        Debug.Log("ClosePopup");
        Scene.ClosePopup(null);
    }
    #endregion
}
