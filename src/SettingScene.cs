/*
 * DataBinding writes a localized label that reflects the saved sfx flag, and OnClick_Sound flips
 * that flag, saves it, applies it to the tk2d UI audio source and then binds again so that the
 * label follows. OnClick_Restore hands off to StoreService and ignores its result. OnEnter and
 * OnLeave show and close the TopMenu overlay.
 */
using UnityEngine;


/// <summary>
/// Settings screen: the sound option, saved in Options.Record.sfx and applied to the UI audio
/// source as Director does at start, and the restore of earlier purchases.
/// </summary>
public class SettingScene : ScenePanel, ISceneHandler, IDataBinding, IAutoConnecting
{
	[System.Serializable]
	public class Form_
	{
		
		public GameObject gameObject;
			
		[System.Serializable]
		public class Btn_
		{
			
			public GameObject gameObject;
			
			[System.Serializable]
			public class Sound_
			{
				
				public GameObject gameObject;
				
				private tk2dTextMesh _textMesh;
				
				
				
				public tk2dTextMesh textMesh
				{
					get
					{
						// Looked up once on first use and cached.
						if (null == _textMesh)
							_textMesh = gameObject.GetComponent<tk2dTextMesh>();
						return _textMesh;
					}
				}
			}
			
			[System.Serializable]
			public class Restore_
			{
				
				public GameObject gameObject;
			}
			
			public Sound_ sound;
			public Restore_ restore;
		}
		
		public Btn_ btn;
	}

	public Form_ form;
	


	public void DataBinding(object param)
	{
		bool sfx = DataContainer<Data.Root>.Data.options.record.sfx;
		// The label shows the current state rather than the action: IDM_SOUND_ON while sfx is
		// true.
		form.btn.sound.textMesh.text = Locale.GetString(sfx ? "IDM_SOUND_ON" : "IDM_SOUND_OFF");
		// Commit pushes the changed text to the tk2d text mesh.
		form.btn.sound.textMesh.Commit();
	}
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
	private void OnClick_Sound(tk2dUIItem uiItem)
	{
		Data.Options options = DataContainer<Data.Root>.Data.options;
		// Flip, save and apply come in that order, then the rebind reads back the saved value:
		// with sfx true before the click, the UI audio source is disabled and the label becomes
		// IDM_SOUND_OFF.
		options.record.sfx = !options.record.sfx;
		options.SaveContext();
		
		// Only the tk2d UI audio source is switched; other audio sources are left as they are.
		tk2dUIAudioManager.Instance.GetComponent<AudioSource>().enabled = options.record.sfx;
		DataBinding(null);
	}
	private void OnClick_Restore(tk2dUIItem uiItem)
	{
		// The result is ignored, so nothing on this screen changes after a restore.
		StoreService.ProcessRestoreAllPurchases(success => {});
	}
}
