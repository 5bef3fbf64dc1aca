/*
 * Boots the app as a singleton behaviour. Awake routes platform alerts to AlertPopup and
 * initialises the platform. Start moves to IntroScene and applies the saved SFX option. If nothing
 * non-consumable is owned, Start also shows a banner ad and listens for inventory changes so the
 * banner can be hidden. LateUpdate turns Escape on the intro scene into a quit prompt.
 */
using UnityEngine;
using System.Collections;

public class Root			: DataContainer<Data.Root>{ }

public class Director : SingletonMonoBehaviour<Director>
{
	#region UnityCallBack
	protected override void Awake()
	{
		base.Awake();

		// When the base singleton reports this instance invalid, the static setup is skipped.
		if(false == IsValid())
			return;

		//statics
		Common.Platform.onSystemAlert = AlertPopup.ShowAlert; 
		Common.Platform.Init();

		Input.multiTouchEnabled = false;
	}

	// Use this for initialization
	void Start ()
	{
		//임시
		Scene.ChangeScene("IntroScene");

		//SFX on/off
		var audioSrc = tk2dUIAudioManager.Instance.GetComponent<AudioSource>();
		audioSrc.enabled = true == DataContainer<Data.Root>.Data.options.record.sfx;

		// Banner Ads
		if (false == Common.Wallet.hasNonConsumable)
		{
			StartCoroutine(CoDelayShowBannerView());

			Common.Wallet.itemChangedCallback += OnChangeInventoryCount;
		}
	}

	/// <summary>
	/// Waits 0.2 s and then 0.1 s, so the banner is requested about 0.3 s after Start.
	/// </summary>
	IEnumerator CoDelayShowBannerView()
	{
		yield return new WaitForSeconds( 0.2f );

		yield return new WaitForSeconds( 0.1f );

		AdMobHelper.RequestBannerAd( false, "" );
	}

	void OnChangeInventoryCount( Common.InventoryItem item, int offset = 0 )
	{
		// Only a non-consumable gain, once the wallet reports one owned, hides the banner.
		if (null == item || true == item.consumable)
			return;
		
		if (false == Common.Wallet.hasNonConsumable)
			return;

		AdMobHelper.HideBannerView();
	}

	void LateUpdate()
	{
		//뒤로버튼
		if(false == UnityEngine.Input.GetKeyDown(KeyCode.Escape))
			return;

		if(null == Scene.activeScene)
			return;

		// Escape is ignored on every scene except IntroScene.
		if(Scene.activeScene.key != typeof(IntroScene).Name)
			return;

		Common.Platform.SystemAlert
		(
			/*[L] Quit*/"IDM_QUIT", /*[L] Are you sure you want to quit? */ "IDM_QUIT_CONFIRM", /*[L] Yes*/"IDM_YES", /*[L] No*/"IDM_NO", 
			(bool isOK) => 
			{
				if(false == isOK)
					return;

				Application.Quit();
			}
		);
	}
	#endregion UnityCallBack
} // public class Director : SingletonMonoBehaviour<Director>
