/*
 * Index-based helpers for arrays; the search, iteration and projection helpers skip null elements,
 * so their results describe only non-null entries, while the fill, copy, sort, reverse and clear
 * helpers touch every slot.
 */
using System;
using System.Collections.Generic;

public static class ArrayExtension
{
	/// <summary>
	/// Returns the first non-null element the predicate accepts, else default(T), so a null result
	/// means either no match or an all-null array.
	/// </summary>
	public static T Find<T>(this T[] self, Predicate<T> match)
	{
		for (var i = 0; i < self.Length; i++)
		{
			var t = self[i];

			if (null == t)
				continue;

			if (match(t))
				return t;
		}

		return default(T);
	}

	public static List<T> FindAll<T>(this T[] self, Predicate<T> match)
	{
		var list = new List<T>();
		for (var i = 0; i < self.Length; i++)
		{
			var t = self[i];

			if (null == t)
				continue;

			if (match(t))
				list.Add(t);
		}

		return list;
	}

	public static int FindCount<T>(this T[] self, Predicate<T> match)
	{
		var result = 0;

		for (var i = 0; i < self.Length; i++)
		{
			var t = self[i];

			if (null == t)
				continue;

			if (match(t))
				result += 1;
		}

		return result;
	}

	/// <summary>
	/// Returns the position in the original array, nulls included: for [null, a] matching a it
	/// returns 1; -1 on no match.
	/// </summary>
	public static int FindIndex<T>(this T[] self, Predicate<T> match)
	{
		for (var i = 0; i < self.Length; i++)
		{
			var t = self[i];

			if (null == t)
				continue;

			if (match(self[i]))
				return i;
		}

		return -1;
	}

	public static void For<T>(this T[] self, Action<T> action)
	{
		for (int i = 0; i < self.Length; i++)
		{
			if (null != self[i])
				action(self[i]);
		}
	}

	public static void ForEach<T>(this T[] self, Action<T> action)
	{
		for (int i = 0; i < self.Length; i++)
		{
			if (null != self[i])
				action(self[i]);
		}
	}

	/// <summary>
	/// Null elements count as passing, so an empty or all-null array gives true.
	/// </summary>
	public static bool TrueForAll<T>(this T[] self, Predicate<T> match)
	{
		for (int i = 0; i < self.Length; i++)
		{
			if (null != self[i] && !match(self[i]))
				return false;
		}

		return true;
	}

	public static void SetValues<T>(this T[] self, T def = default(T))
	{
		for (int i = 0; i < self.Length; i++)
		{
			self[i] = def;
		}
	}

	public static void SetValues<T>(this T[,] self, T def = default(T))
	{
		for (int i = 0; i < self.GetLength(0); i++)
		{
			for (int j = 0; j < self.GetLength(1); j++)
			{
				self[i, j] = def;
			}
		}
	}

	public static void SetValues<T>(this T[,,] self, T def = default(T))
	{
		for (int i = 0; i < self.GetLength(0); i++)
		{
			for (int j = 0; j < self.GetLength(1); j++)
			{
				for (int k = 0; k < self.GetLength(2); k++)
				{
					self[i, j, k] = def;
				}
			}
		}
	}

	/// <summary>
	/// Copies only the overlapping prefix: self of length 5 and src of length 3 copies indices 0–2
	/// and leaves 3–4 unchanged.
	/// </summary>
	public static void SafeCopy<T>(this T[] self, T[] src)
	{
		for (int i = 0; i < self.Length; ++i)
		{
			if (i >= self.Length)
				return;

			if (i >= src.Length)
				return;

			self[i] = src[i];
		}
	}


	/// <summary>
	/// Nulls are skipped, so the result can be shorter than the array and its indices need not
	/// match the source's.
	/// </summary>
	public static List<TResult> Collection<TParam, TResult>(this TParam[] self, Func<TParam, TResult> func)
	{
		var list = new List<TResult>();

		for (var i = 0; i < self.Length; i++)
		{
			var param = self[i];

			if (null == param)
				continue;

			var result = func(param);

			list.Add(result);
		}

		return list;
	}

	public static void Sort<T>(this T[] self, Comparison<T> comparison)
	{
		Array.Sort(self, comparison);
	}

	public static void Reverse<T>(this T[] self)
	{
		Array.Reverse(self);
	}
	
	/// <summary>
	/// A null array is ignored here, whereas the other helpers read self.Length directly.
	/// </summary>
	public static void Clear<T>(this T[] self)
	{
		if (null == self)
		{
			return;
		}

		for (var i = 0; i < self.Length; ++i)
		{
			self[i] = default(T);
		}
	}
}
