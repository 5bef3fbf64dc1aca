using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs work later on its own object, which outlives level loads.
/// </summary>
public class TaskManager : SingletonMonoBehaviour<TaskManager>
{
	/// <summary>
	/// Runs action on the next frame, never inside the caller's own call.
	/// </summary>
	public static void DoNextFrame(Action action)
	{
		Instance.StartCoroutine(CoDoNextFrame(action));
	}

	private static IEnumerator CoDoNextFrame(Action action)
	{
		yield return null;

		action.Fire();
	}
}
