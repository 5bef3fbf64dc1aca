/*
 * A dictionary keyed by T1 whose values are inner dictionaries keyed by T2.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
	public new Dictionary<T2, T3> this[T1 key]
	{
		get
		{
			// A read of a missing outer key inserts an empty inner dictionary, so it never throws
			// but grows the map.
			if (!ContainsKey(key))
			{
				base.Add(key, new Dictionary<T2, T3>());
			}
			Dictionary<T2, T3> value;
			base.TryGetValue(key, out value);
			return value;
		}
	}

	/// <summary>
	/// Checks both keys without creating entries.
	/// </summary>
	public bool ContainsKey(T1 key1, T2 key2)
	{
		Dictionary<T2, T3> value;
		base.TryGetValue(key1, out value);
		if (value == null)
		{
			return false;
		}
		return value.ContainsKey(key2);
	}
}
