/*
 * Runs an about screen. DataBinding fills the title with the English app name and bundle version,
 * and the contact button label with the contact address; both come from PlatformInfo. OnEnter
 * opens the "TopMenu" overlay with this panel passed in, and OnLeave closes it again, so the two
 * calls come as a pair. The OnClick handlers respond to the buttons: contact and mail both open
 * the contact mail URL, and review opens the review URL. The nested Form_ classes mirror the
 * object tree, so each button or text is reached by a path such as form.btn.contact.
 */
using UnityEngine;

// for string format debug
using System;

public class AboutScene : ScenePanel
    , ISceneHandler, IDataBinding
    , IAutoConnecting
{
    /// <summary>
    /// Serializable so the inspector can assign each nested gameObject field; all component access
    /// below goes through those assigned objects.
    /// </summary>
    [System.Serializable]
    public class Form_
    {
        public GameObject gameObject;
        [System.Serializable]
        public class Text_
        {
            public GameObject gameObject;
            [System.Serializable]
            public class GameTitle_
            {
                public GameObject gameObject;
                tk2dTextMesh _textMesh;
                /// <summary>
                /// Looks up the component on first access and caches it, so later reads skip
                /// GetComponent. Unity's null check also counts a destroyed component as null, so a
                /// lost component is looked up again. gameObject must be assigned before the first
                /// read.
                /// </summary>
                public tk2dTextMesh textMesh { get {if(null == _textMesh)	_textMesh = gameObject.GetComponent<tk2dTextMesh>();	return _textMesh;} }

            }
            public GameTitle_ gameTitle;
        }
        public Text_ text;
        [System.Serializable]
        public class Btn_
        {
            public GameObject gameObject;
            [System.Serializable]
            public class Achievement_
            {
                public GameObject gameObject;
                tk2dTextMesh                   _textMesh;
                /// <summary>
                /// Every button class repeats the same three cached getters: text mesh for the
                /// label, ColorButton and tk2dUIItem.
                /// </summary>
                public tk2dTextMesh            textMesh   { get {if(null == _textMesh)	_textMesh = gameObject.GetComponent<tk2dTextMesh>();	return _textMesh;} }
                ColorButton                    _colorButton;
                public ColorButton             colorButton    { get {if(null == _colorButton)	_colorButton = gameObject.GetComponent<ColorButton>();	return _colorButton;} }
                tk2dUIItem                     _uIItem;
                public tk2dUIItem              uIItem     { get {if(null == _uIItem)	_uIItem = gameObject.GetComponent<tk2dUIItem>();	return _uIItem;} }
            }
            public Achievement_ achievement;
            [System.Serializable]
            public class Contact_
            {
                public GameObject gameObject;
                tk2dTextMesh         _textMesh;
                public tk2dTextMesh  textMesh { get {if(null == _textMesh)	_textMesh = gameObject.GetComponent<tk2dTextMesh>();	return _textMesh;} }

                ColorButton          _colorButton;
                public ColorButton   colorButton { get {if(null == _colorButton)	_colorButton = gameObject.GetComponent<ColorButton>();	return _colorButton;} }

                tk2dUIItem           _uIItem;
                public tk2dUIItem    uIItem { get {if(null == _uIItem)	_uIItem = gameObject.GetComponent<tk2dUIItem>();	return _uIItem;} }

            }
            public Contact_ contact;
            [System.Serializable]
            public class HowToPlay_
            {
                public GameObject gameObject;
                tk2dTextMesh                   _textMesh;
                public tk2dTextMesh            textMesh   { get {if(null == _textMesh)	_textMesh = gameObject.GetComponent<tk2dTextMesh>();	return _textMesh;} }
                ColorButton                    _colorButton;
                public ColorButton             colorButton    { get {if(null == _colorButton)	_colorButton = gameObject.GetComponent<ColorButton>();	return _colorButton;} }
                tk2dUIItem                     _uIItem;
                public tk2dUIItem              uIItem     { get {if(null == _uIItem)	_uIItem = gameObject.GetComponent<tk2dUIItem>();	return _uIItem;} }
            }
            public HowToPlay_ howToPlay;
            [System.Serializable]
            public class MailToUs_
            {
                public GameObject gameObject;
                tk2dTextMesh         _textMesh;
                public tk2dTextMesh  textMesh { get {if(null == _textMesh)	_textMesh = gameObject.GetComponent<tk2dTextMesh>();	return _textMesh;} }

                ColorButton          _colorButton;
                public ColorButton   colorButton { get {if(null == _colorButton)	_colorButton = gameObject.GetComponent<ColorButton>();	return _colorButton;} }

                tk2dUIItem           _uIItem;
                public tk2dUIItem    uIItem { get {if(null == _uIItem)	_uIItem = gameObject.GetComponent<tk2dUIItem>();	return _uIItem;} }

            }
            public MailToUs_ mailToUs;
            [System.Serializable]
            public class ReviewApp_
            {
                public GameObject gameObject;
                tk2dTextMesh         _textMesh;
                public tk2dTextMesh  textMesh { get {if(null == _textMesh)	_textMesh = gameObject.GetComponent<tk2dTextMesh>();	return _textMesh;} }

                ColorButton          _colorButton;
                public ColorButton   colorButton { get {if(null == _colorButton)	_colorButton = gameObject.GetComponent<ColorButton>();	return _colorButton;} }

                tk2dUIItem           _uIItem;
                public tk2dUIItem    uIItem { get {if(null == _uIItem)	_uIItem = gameObject.GetComponent<tk2dUIItem>();	return _uIItem;} }

            }
            public ReviewApp_ reviewApp;
        }
        public Btn_ btn;
    }
    public Form_ form;

    #region ISceneHandler implementation
    /// <summary>
    /// Param is ignored; the values are re-read from PlatformInfo every time the panel is bound.
    /// </summary>
    public void DataBinding(object param)
    {
		//title
		form.text.gameTitle.textMesh.text = string.Format("{0}, v{1}", AutoActivatorSingleton<PlatformInfo>.Instance.appName.EN, Common.NativeInterface.GetBundleVersion());
		// Commit applies the new text to the mesh right away. For example, app name "Foo" and
		// bundle version "1.0.3" give the title "Foo, v1.0.3".
		form.text.gameTitle.textMesh.Commit();

		//email btn
		form.btn.contact.textMesh.text = AutoActivatorSingleton<PlatformInfo>.Instance.contactAddress;
		// Without Commit the new address would not be pushed to the mesh.
		form.btn.contact.textMesh.Commit();
	}
	
	/// <summary>
	/// Passes this panel to the overlay; OnLeave must close the same key, "TopMenu".
	/// </summary>
	public void OnEnter ()
    {
        Scene.ShowOverlay("TopMenu", this);
    }
	
	public void OnLeave ()
    {
		Scene.CloseOverlay("TopMenu");
    }
	#endregion

	#region Button Events
	void OnClick_Achievement(tk2dUIItem uiItem)
	{
		bool authenticated = UnityEngine.Social.localUser.authenticated;
	}

	/// <summary>
	/// Opens the platform's contact mail URL and logs it to the console.
	/// </summary>
	void OnClick_Contact(tk2dUIItem uiItem)
	{
		string url = AutoActivatorSingleton<PlatformInfo>.Instance.ContactMailURL;
		
		Application.OpenURL(url);
		Debug.Log(url);
	}


	void OnClick_HowToPlay(tk2dUIItem uiItem)
	{
	}

	/// <summary>
	/// Same URL and behaviour as OnClick_Contact; the two buttons lead to the same mail target.
	/// </summary>
	void OnClick_MailToUs(tk2dUIItem uiItem)
	{
		string url = AutoActivatorSingleton<PlatformInfo>.Instance.ContactMailURL;

		Application.OpenURL(url);
		Debug.Log(url);
	}

	/// <summary>
	/// Opens the review URL as PlatformInfo returns it.
	/// </summary>
	void OnClick_ReviewApp(tk2dUIItem uiItem)
	{
		Application.OpenURL(AutoActivatorSingleton<PlatformInfo>.Instance.AskForReviewURL);
	}
	#endregion		
} // public class AboutScene : ScenePanel
