/*
 * Shows a spinning wait indicator as a popup. Static Show and Hide keep a count, so the popup
 * closes only when each Show has been matched by a Hide, or when Hide is forced. OnEnter and
 * OnLeave start and stop the spin coroutine. OnDestroy clears the static count and reference, so
 * the next Show starts fresh.
 */
using UnityEngine;
using System.Collections;

// for string format debug
using System;

public class WaitIndicatorPopup : ScenePanel
    , ISceneHandler, IDataBinding
    , IAutoConnecting
{
    [System.Serializable]
    public class Form_
    {
        public GameObject gameObject;
        [System.Serializable]
        public class Indicator_
        {
			public GameObject gameObject;
			tk2dSprite         _sprite;
			public tk2dSprite  sprite { get {if(null == _sprite)	_sprite = gameObject.GetComponent<tk2dSprite>();	return _sprite;} }
        }
        public Indicator_ indicator;
    }
    public Form_ form;
    protected override void Awake()
    {
		base.Awake();
		// Puts the popup at (-40000, -40000, 0).
		gameObject.transform.position = new Vector3(1.0f, 1.0f, 0.0f) * -40000.0f;
    }

    protected override void OnDestroy()
    {
        waitIndicatorCount = 0;
        waitIndicatorPopup = null;
        base.OnDestroy();
    }
    #region ISceneHandler implementation
    public void DataBinding(object param)
    {
	}
    public void OnEnter ()
    {
		StartCoroutine("CoIndicatorRotate");
    }
    public void OnLeave ()
    {
		StopCoroutine("CoIndicatorRotate");
    }
	#endregion
	System.Collections.IEnumerator CoIndicatorRotate()
	{
		var STEP_TIME = 0.12f;
		var wait = new WaitForSeconds(STEP_TIME);
		while(true)
		{
			// Turns 30 degrees every 0.12 s: 12 steps make a full turn in about 1.44 s.
			form.indicator.gameObject.transform.eulerAngles += Vector3.back*30f;
			yield return wait;
		}
	}
	static int waitIndicatorCount = 0;
	static WaitIndicatorPopup waitIndicatorPopup = null;
	public static void Show()
	{
		// Every Show stores whatever ShowPopup returns and adds one to the count.
		waitIndicatorPopup = Scene.ShowPopup<WaitIndicatorPopup>();
		waitIndicatorCount++;
	}
	/// <summary>
	/// Example: two Shows and one Hide leave the count at 1, so the popup stays. A second Hide
	/// reaches 0 and closes it. Hide(true) closes it at once and resets the count.
	/// </summary>
	public static void Hide(bool force = false)
	{
		if(0 < waitIndicatorCount)
			waitIndicatorCount--;

		if(false == force)
		{
			if(0 < waitIndicatorCount)
				return;
		}
		else
		{
			waitIndicatorCount = 0;
		}


		// Unity's null check also treats a destroyed popup as null.
		if(null != waitIndicatorPopup)
		{
			Scene.ClosePopup(waitIndicatorPopup);
		}

		waitIndicatorPopup = null;
	}
} // public class WaitIndicatorPopup : ScenePanel
