/*
 * Clamps Value to the range 0 to 1 and writes it into the bar material's _Progress float. It also
 * shows Value in the text as a rounded percentage, capped at 100.
 */
using UnityEngine;

public class tk2dCircularProgressBar : MonoBehaviour 
{
	public tk2dSprite bar;
	public tk2dTextMesh text;
	
	private float _value ;
	public float Value
	{
		set 
		{
			_value = Mathf.Clamp(value, 0f, 1f) ;
			SetCircularProgressBar() ;
		}
		get
		{
			return _value;
		}
	}

	void Awake() {
		
		Value = 0 ;
	}

	void SetCircularProgressBar()
	{
		if(bar != null)
		{
			bar.GetComponent<Renderer>().material.SetFloat("_Progress", _value) ;
		}
		
		if(text != null)
		{
			Util.SetText( text, string.Format("{0}%", Mathf.Min(100, Mathf.RoundToInt(_value * 100f))) ) ;
		}
	}
}
