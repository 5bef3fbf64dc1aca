/*
 * Shows a modal alert with a title, a message, a positive button and an optional negative button,
 * and reports which button closed it. ShowAlert passes the four strings through Locale.GetString
 * into a dictionary and opens the popup with Scene.ShowPopup. DataBinding receives that dictionary
 * and writes the texts into the bound text meshes, hiding the negative button when its entry is
 * null. The button handlers close the popup with true or false, and the lambda registered in
 * ShowAlert casts that close value to bool and hands it to the caller's callback. The nested Form_
 * classes mirror the object hierarchy, and each one fetches its components lazily from its own
 * GameObject.
 */
using System.Collections.Generic;

public class AlertPopup : ScenePanel, ISceneHandler, IDataBinding, IAutoConnecting
{
    /// <summary>
    /// Serializable tree of references that follows the popup's hierarchy (form, then ui, then one
    /// class per child), so code reaches a widget as form.ui.title.textMesh.
    /// </summary>
    [System.Serializable]
    public class Form_
    {
        [System.Serializable]
        public class Ui_
        {
            [System.Serializable]
            public class Title_
            {
                [HierarchyPath]
                public UnityEngine.GameObject gameObject = null;

                private tk2dTextMesh _textMesh;
                /// <summary>
                /// Looks the component up on first access and keeps it. The null test uses Unity's
                /// overloaded equality, so a destroyed component reads as null and is fetched
                /// again. gameObject must be assigned before the first read, or the GetComponent
                /// call throws.
                /// </summary>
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

            #region Connect
            [System.Serializable]
            public class Message_
            {
                [HierarchyPath]
                public UnityEngine.GameObject gameObject = null;

                private tk2dTextMesh _textMesh;
                /// <summary>
                /// Same lazy lookup as the title: resolved once from the message object and then
                /// cached.
                /// </summary>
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
            #endregion

            #region Connect
            /// <summary>
            /// Groups the negative button's sprite, color button, UI item and sound item, each
            /// resolved lazily from the same gameObject. DataBinding toggles this gameObject to
            /// show or hide the whole button.
            /// </summary>
            [System.Serializable]
            public class NegativeButton_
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

                /// <summary>
                /// Label child of the negative button. DataBinding writes the negative caption here
                /// only when the button is shown.
                /// </summary>
                [System.Serializable]
                public class Text_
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
                public Text_ text;
            }
            #endregion

            #region Connect
            /// <summary>
            /// Same layout as NegativeButton_, but DataBinding never hides it; only its label text
            /// changes from one alert to the next.
            /// </summary>
            [System.Serializable]
            public class PositiveButton_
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

                [System.Serializable]
                public class Text_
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
                public Text_ text;
            }
            #endregion

            [HierarchyPath]
            public UnityEngine.GameObject gameObject = null;
            public Title_ title;
            public Message_ message;
            public NegativeButton_ negativeButton;
            public PositiveButton_ positiveButton;
        }
        [HierarchyPath]
        public UnityEngine.GameObject gameObject = null;
        public Ui_ ui;
    }
    public Form_ form;

    #region Event Handler
    /// <summary>
    /// Fills the popup from the dictionary built by ShowAlert. A null or non-dictionary parameter
    /// leaves the popup unchanged. All four keys must exist, because indexing a missing key throws
    /// KeyNotFoundException, but a present key may still hold null.
    /// </summary>
    public void DataBinding(object param)
    {
        if (null == param)
        {
            return;
        }

        Dictionary<string, string> dict = param as Dictionary<string, string>;
        if (null == dict)
        {
            return;
        }

        string title = dict["title"];
        string message = dict["message"];
        string positiveButton = dict["positiveButton"];
        string negativeButton = dict["negativeButton"];

        form.ui.title.textMesh.text = title;
        form.ui.message.textMesh.text = message;
        form.ui.positiveButton.text.textMesh.text = positiveButton;

        // Negative가 지정되지 않으면, 버튼 감춤
        if (null == negativeButton)
        {
            // Hides the button and returns early, so the negative label keeps whatever text it had
            // from an earlier binding.
            form.ui.negativeButton.gameObject.SetActive(false);
            return;
        }
        else
        {
            // Reactivates explicitly, because an earlier binding with no negative text may have
            // deactivated this object.
            form.ui.negativeButton.gameObject.SetActive(true);
            form.ui.negativeButton.text.textMesh.text = negativeButton;
        }
    }

    public void OnEnter()
    {
    }

    public void OnLeave()
    {
    }
    #endregion

    #region Public Interface
    /// <summary>
    /// Entry point for callers. Every argument, including a null negativeButton, goes through
    /// Locale.GetString, so the texts shown are whatever that call returns. The negative button is
    /// hidden only when the stored value for negativeButton is null.
    /// </summary>
    public static void ShowAlert(string title, string message, string positiveButton, string negativeButton = null, System.Action<bool> callback = null)
    {
        Dictionary<string, string> dataDict = new Dictionary<string, string>()
        {
            { "title", Locale.GetString(title) },
            { "message", Locale.GetString(message) },
            { "positiveButton", Locale.GetString(positiveButton) },
            { "negativeButton", Locale.GetString(negativeButton) },
        };

        // The close lambda does nothing when no callback was given or when the close value is
        // null. Otherwise it unboxes the value as bool, so a non-bool close value throws
        // InvalidCastException.
        Scene.ShowPopup<AlertPopup>(dataDict, (param) =>
        {
            if (null == callback)
            {
                return;
            }

            if (null == param)
            {
                return;
            }

            bool isOk = (bool)param;
            callback(isOk);
        });
    }
    #endregion
    
    #region Unity UI Event Handler
    /// <summary>
    /// Closes with true as the close value, which the lambda in ShowAlert unboxes to report the
    /// positive choice.
    /// </summary>
    private void OnClick_PositiveButton(tk2dUIItem uiItem)
    {
        Scene.ClosePopup(this, true);
    }

    /// <summary>
    /// Closes with false, which the same lambda reports as the negative choice.
    /// </summary>
    private void OnClick_NegativeButton(tk2dUIItem uiItem)
    {
        Scene.ClosePopup(this, false);
    }
    #endregion
}
