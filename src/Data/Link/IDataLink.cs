/*
 * Exposes the string key that DataLink assigns and ContextHolder uses to store each record.
 */
using UnityEngine;

using JsonFx.Json;

namespace Data.Link
{
	public interface IDataLink
	{
		string key
		{
			get;
			set;
		}
	}
}
