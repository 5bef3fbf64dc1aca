/*
 * Coroutine that scales a transform linearly to a target scale over unscaled real time, after an
 * optional delay, then snaps exactly to the target and fires the optional callback.
 */
using UnityEngine;
using System;
using System.Collections;

public static class AnimationExtention
{
	public static IEnumerator CoToRealtimeLocalScale(this Transform transform, float duration, Vector3 targetScale, float delay = 0.0f, Action callback = null)
	{
		float tick = Time.realtimeSinceStartup;
		if (delay > 0.0F)
		{
			while (Time.realtimeSinceStartup - tick < delay)
			{
				yield return null;
			}
			// Start timing from the end of the delay, so t begins near 0 instead of partway
			// through.
			tick += delay;
		}

		var startScale = transform.localScale;
		while( Time.realtimeSinceStartup - tick < duration )
		{
			float t = (Time.realtimeSinceStartup - tick) / duration;
			transform.localScale = startScale + (targetScale - startScale) * t;
			yield return null;
		}

		transform.localScale = targetScale;
		callback.Fire();
	}
}
