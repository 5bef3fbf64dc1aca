/*
 * Adds a dictionary index over the loaded array, built once on the first access to dataDic, so
 * single-key lookups avoid the linear scan in FindValues.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

using JsonFx.Json;
using ProtoBuf;

namespace Data.Link {
	public class DictionaryDataLink<KEY, VALUE> :
	ArrayDataLink<KEY, VALUE> where VALUE : class, new() {
		
		// Variables ------------
		
		[JsonIgnore]
		protected Dictionary<KEY, VALUE> _dataDic;
		
		
		// Constructor --------------------
		
		public DictionaryDataLink(string linkName, string keyFieldName = "") :
		base(linkName, keyFieldName) {
		}
		
		
		// Public Functions ------------------
		
		public Dictionary<KEY, VALUE> dataDic {
			get {
				if (_dataDic != null) {
					return _dataDic;
				}
				
				_dataDic = new Dictionary<KEY, VALUE>();
				
				FieldInfo keyFieldInfo = this.keyFieldInfo;
				// When records share a key, the first one in the array is kept; with no key field
				// or no data, the dictionary stays empty and FindValue returns null.
				if (keyFieldInfo != null && datas != null) {
					foreach (VALUE data in datas) {
						KEY key = (KEY)keyFieldInfo.GetValue(data);
						
						if (_dataDic.ContainsKey(key)) {
							continue;
						}
						
						_dataDic.Add(key, data);
					}
				}
				
				return _dataDic;
			}
		}
		
		public VALUE FindValue(KEY key) {
			
			VALUE value = null;
			dataDic.TryGetValue(key, out value);
			
			return value;
		}
	}
}
