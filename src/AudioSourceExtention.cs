/*
 * Waits frame by frame until the source stops playing, then runs the optional callback.
 */
using UnityEngine;
using System;
using System.Collections;

public static class AudioSourceExtention
{
	public static IEnumerator CoWaitPlaying(this AudioSource self, Action callback)
	{
		while (self.isPlaying)
		{
			yield return 0;
		}

		if (null != callback)
		{
			callback();
		}
	}
}
