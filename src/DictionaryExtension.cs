/*
 * Helpers over Dictionary that skip entries whose value is null, plus a lookup that returns
 * instead of using an out parameter and copies of the key and value collections.
 */
using System;
using System.Collections.Generic;

public static class DictionaryExtension
{
	public static void ForEach<TKey, TValue>(this Dictionary<TKey, TValue> self, Action<KeyValuePair<TKey, TValue>> action)
	{
		foreach (var pair in self)
		{
			if (null != pair.Value)
				action(pair);
		}
	}

	/// <summary>
	/// Returns the first non-null value whose pair matches, in the dictionary's enumeration order,
	/// which is not defined; default(TValue) on no match.
	/// </summary>
	public static TValue Find<TKey, TValue>(this Dictionary<TKey, TValue> self, Predicate<KeyValuePair<TKey, TValue>> match)
	{
		foreach (var pair in self)
		{
			if (null != pair.Value && match(pair))
				return pair.Value;
		}

		return default(TValue);
	}

	/// <summary>
	/// Null-valued entries count as passing; an empty dictionary gives true.
	/// </summary>
	public static bool TrueForAll<TKey, TValue>(this Dictionary<TKey, TValue> self, Predicate<KeyValuePair<TKey, TValue>> match)
	{
		foreach (var pair in self)
		{
			if (null != pair.Value && !match(pair))
				return false;
		}

		return true;
	}

	/// <summary>
	/// A missing key yields default(TValue), so a stored default and an absent key look the same.
	/// </summary>
	public static TValue TryGetValue<TKey, TValue>(this Dictionary<TKey, TValue> self, TKey key)
	{
		TValue ret = default(TValue);
		if (!self.TryGetValue(key, out ret))
		{
			return default(TValue);
		}

		return ret;
	}

	public static List<TKey> ToList<TKey, TValue>(this Dictionary<TKey, TValue>.KeyCollection self)
	{
		var list = new List<TKey>();

		foreach (var key in self)
		{
			list.Add(key);
		}

		return list;
	}

	public static List<TValue> ToList<TKey, TValue>(this Dictionary<TKey, TValue>.ValueCollection self)
	{
		var list = new List<TValue>();

		foreach (var item in self)
		{
			list.Add(item);
		}

		return list;
	}

	/// <summary>
	/// Sized from Count before copying; the collection is live, so the dictionary must not change
	/// during the copy.
	/// </summary>
	public static TValue[] ToArray<TKey, TValue>(this Dictionary<TKey, TValue>.ValueCollection self)
	{
		var array = new TValue[self.Count];

		int index = 0;
		foreach (var value in self)
		{
			array[index++] = value;
		}

		return array;
	}
}
