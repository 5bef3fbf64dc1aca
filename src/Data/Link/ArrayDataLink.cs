/*
 * Holds an array of VALUE records that is read lazily from the resource file system and finds
 * records by a key field located through reflection. The DataLink attribute on _datas resolves
 * "$linkName$" to the linkName field, so the constructor's name chooses the resource. The key
 * field is the first public ContextKey field of VALUE when there is one, else the field named
 * keyFieldName, matched without regard to case.
 */
using UnityEngine;
using System;
using System.Reflection;

using JsonFx.Json;
using ProtoBuf;

namespace Data.Link {
	public class ArrayDataLink<KEY, VALUE> where VALUE : class, new() {
		// Variables ------------
		
		[JsonIgnore]
		protected string linkName;
		
		[JsonIgnore]
		protected string keyFieldName;
		
		[ContextKeyIgnore]
		[DataLink("$linkName$")]
		[ProtoMember(1)]
		protected VALUE[] _datas;
		
		
		// Constructor --------------------
		
		public ArrayDataLink(string linkName, string keyFieldName = "") {
			this.linkName = linkName;
			this.keyFieldName = keyFieldName;
		}
		
		
		// Public Functions ------------------
		
		[JsonIgnore]
		private FieldInfo _keyFieldInfo = null;
		/// <summary>
		/// A null result is not cached, so the lookup runs again on every access.
		/// </summary>
		protected FieldInfo keyFieldInfo {
			get {
				if (_keyFieldInfo != null) {
					return _keyFieldInfo;
				}
				Type type = typeof(VALUE);
				_keyFieldInfo = ContextKeyAttribute.GetContextKeyFieldInfo( type );
				if( _keyFieldInfo != null ) {
					return _keyFieldInfo;
				}
				if (!string.IsNullOrEmpty(keyFieldName)) {
					_keyFieldInfo = type.GetField( keyFieldName,
					                              BindingFlags.NonPublic|BindingFlags.Public|BindingFlags.Instance|
					                              BindingFlags.IgnoreCase);
				}
				
				return _keyFieldInfo;
			}
		}
		
		public VALUE[] datas {
			get {
				if (_datas != null) {
					return _datas;
				}
				 
				DataLink.LoadDataLink(this, "_datas");
				
				return _datas;
			}
		}
		
		private object GetID(VALUE value) {
			
			FieldInfo keyFieldInfo = this.keyFieldInfo;
			if( keyFieldInfo == null ) {
				return null;
			}
			
			return keyFieldInfo.GetValue(value);
		}
		
		/// <summary>
		/// Returns an empty array when nothing is loaded or no key field exists, because GetID then
		/// yields null and no record matches.
		/// </summary>
		public virtual VALUE[] FindValues(KEY key) {
			return Array.FindAll(datas ?? new VALUE[0], iter => key.Equals(GetID(iter)));
		}
	}
}
