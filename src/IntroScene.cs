/*
 * Builds the title screen. On Start it fades the four menu button labels and the title prefix from
 * transparent to opaque white over two seconds, and its click handlers switch scenes or open a web
 * page. The serializable Form_ tree mirrors the scene hierarchy: each node holds an
 * inspector-assigned GameObject and fetches its components lazily. OnEnter and OnLeave pair up to
 * show and close the TopMenu overlay while this scene is active.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Data;
using Data.Link;
using Common.Diagnostics;


public class IntroScene : ScenePanel, ISceneHandler, IDataBinding, IAutoConnecting
{
	/// <summary>
	/// Mirrors the scene hierarchy so assigned objects can be reached by path, as in
	/// form.btn.playGame.textMesh. Each gameObject must be assigned in the inspector for the
	/// getters below to find its components.
	/// </summary>
	[System.Serializable]
	public class Form_
	{
		
		public GameObject gameObject;
			
		[System.Serializable]
		public class Btn_
		{
			
			public GameObject gameObject;
			
			[System.Serializable]
			public class PlayGame_
			{
				
				public GameObject gameObject;
				
				/// <summary>
				/// Component caches, filled on first access by the getters below.
				/// </summary>
				private tk2dTextMesh _textMesh;
				private ColorButton _colorButton;
				private tk2dUIItem _uIItem;
				
				
				
				public tk2dTextMesh textMesh
				{
					get
					{
						// Unity's overloaded == also treats a destroyed component as null, so the
						// getter fetches again instead of returning a dead reference. If the
						// component is absent, the cache stays null and GetComponent runs again on
						// every access.
						if (null == _textMesh)
							_textMesh = gameObject.GetComponent<tk2dTextMesh>();
						return _textMesh;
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
			public class Setting_
			{
				
				public GameObject gameObject;
				
				private tk2dTextMesh _textMesh;
				private ColorButton _colorButton;
				private tk2dUIItem _uIItem;
				
				
				
				public tk2dTextMesh textMesh
				{
					get
					{
						if (null == _textMesh)
							_textMesh = gameObject.GetComponent<tk2dTextMesh>();
						return _textMesh;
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
			public class About_
			{
				
				public GameObject gameObject;
				
				private tk2dTextMesh _textMesh;
				private ColorButton _colorButton;
				private tk2dUIItem _uIItem;
				
				
				
				public tk2dTextMesh textMesh
				{
					get
					{
						if (null == _textMesh)
							_textMesh = gameObject.GetComponent<tk2dTextMesh>();
						return _textMesh;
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
			public class MoreGames_
			{
				
				public GameObject gameObject;
				
				private tk2dTextMesh _textMesh;
				private ColorButton _colorButton;
				private tk2dUIItem _uIItem;
				
				
				
				public tk2dTextMesh textMesh
				{
					get
					{
						if (null == _textMesh)
							_textMesh = gameObject.GetComponent<tk2dTextMesh>();
						return _textMesh;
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
			
			public PlayGame_ playGame;
			public Setting_ setting;
			public About_ about;
			public MoreGames_ moreGames;
		}
		
		[System.Serializable]
		public class Title_
		{
			
			public GameObject gameObject;
				
			[System.Serializable]
			public class Title_prefix_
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
			
			public Title_prefix_ title_prefix;
		}
		
		public Btn_ btn;
		public Title_ title;
	}

	public Form_ form;
	


	void Start()
	{
		// Collects the five labels so one loop can apply the same fade to each.
		List<tk2dTextMesh> texts = new List<tk2dTextMesh>();
		texts.Add(form.btn.playGame.textMesh);
		texts.Add(form.btn.setting.textMesh);
		texts.Add(form.btn.about.textMesh);
		texts.Add(form.btn.moreGames.textMesh);
		texts.Add(form.title.title_prefix.textMesh);
		foreach (tk2dTextMesh textMesh in texts)
		{
			// Starts fully transparent so the label is invisible before the tween runs.
			textMesh.color = new Color(1f, 1f, 1f, 0f);
			// tk2dTextMesh rebuilds its mesh only on Commit, so the alpha-0 color has to be
			// committed for the label to start out hidden.
			textMesh.Commit();
			// Tweens to opaque white over 2 seconds. Commit runs on every tween update because
			// changing color alone does not redraw the mesh. The lambda captures the foreach
			// variable, which is a fresh variable per iteration, so each callback commits its own
			// label.
			Util.DOColor(textMesh, Color.white, 2f).OnUpdate(()=>{ textMesh.Commit(); });
		}
	}
	


	/// <summary>
	/// This scene binds no data; the method only satisfies IDataBinding.
	/// </summary>
	public void DataBinding(object param)
	{
	}
	/// <summary>
	/// Shows the shared TopMenu overlay, passing this scene. OnLeave closes it by the same string,
	/// so the two names must match.
	/// </summary>
	public void OnEnter()
	{
		Scene.ShowOverlay("TopMenu", this);
	}
	public void OnLeave()
	{
		Scene.CloseOverlay("TopMenu");
	}
	



	//
	// Widget Event Handlers
	//
	private void OnClick_About(tk2dUIItem uiItem)
	{
		Scene.ChangeScene("AboutScene");
	}
	private void OnClick_MoreGames(tk2dUIItem uiItem)
	{
		// Opens the address through the platform's default handler; the current scene stays as it
		// is.
		Application.OpenURL("http://www.gallerex.com/");
	}
	private void OnClick_PlayGame(tk2dUIItem uiItem)
	{
		Debug.Log("OnClick_PlayGame");
		// Scene names are plain strings, so a misspelt or renamed scene fails only at run time.
		Scene.ChangeScene("PackageScene");
	}
	private void OnClick_Setting(tk2dUIItem uiItem)
	{
		Scene.ChangeScene("SettingScene");
	}
}
