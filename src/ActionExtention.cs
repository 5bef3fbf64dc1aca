using System;
using UnityEngine;

#if UNITY_STANDALONE_WIN
using ProtoBuf.Meta;
#endif

public static class ActionExtention
{
	public static void Fire(this Action act)
	{
		if (null == act)
			return;

		act();
	}

	public static void Fire<T>(this Action<T> act, T param)
	{
		if (null == act)
			return;

		act(param);
	}

	public static void Fire<T1, T2>(this Action<T1, T2> act, T1 param1, T2 param2)
	{
		if (null == act)
			return;

		act(param1, param2);
	}

	public static void Fire<T1, T2, T3>(this Action<T1, T2, T3> act, T1 param1, T2 param2, T3 param3)
	{
		if (null == act)
			return;

		act(param1, param2, param3);
	}

	public static void Fire<T1, T2, T3, T4>(this Action<T1, T2, T3, T4> act, T1 param1, T2 param2, T3 param3, T4 param4)
	{
		if (null == act)
			return;

		act(param1, param2, param3, param4);
	}
}
