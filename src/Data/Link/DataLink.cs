/*
 * Connects an object graph to two stores: fields marked with DataLink are read from and written to
 * the resource file system under a link name, and each IDataLink object gets a dotted key that
 * ContextHolder uses to store its record. Key building, loading and saving all walk instance
 * fields and collection elements the same way. They skip JsonIgnore fields, stop at primitives,
 * value types and strings, and descend into each element of a collection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;
using JsonFx.Json;

namespace Data.Link {
	public class DataLink
	{
		// Constructor --------------------
		
		public DataLink() {
		}


		// Public Functions ----------------------

		protected string _key {
			get {
				IDataLink dataLink = this as IDataLink;
				if( dataLink == null ) {
					Debug.LogWarning("DataLink Context class is derived from IDataLink");
					return string.Empty;
				}
				
				return dataLink.key;
			}
			set {
				IDataLink dataLink = this as IDataLink;
				if( dataLink == null ) {
					return;
				}
				dataLink.key = value;
			}
		}
		
		// Static Functions ----------------------

		public static void BuildKeyRecursively(object value, string key) {
			BuildKeyRecursively(value, key, "");
		}
		
		/// <summary>
		/// Example from a Root whose key is empty: its _packages field gives the member name
		/// "packages", a Package whose name is "basic" gets the key "packages.basic", and the
		/// options field gets "options". The key is assigned before the fields are visited, so
		/// children extend the new key.
		/// </summary>
		public static void BuildKeyRecursively(object value, string key, string memberName) {
			if (value == null) {
				return;
			}
			
			Type type = value.GetType();
			// Strings are stopped here because they are enumerable and would otherwise be walked
			// as characters.
			if (type.IsPrimitive || type.IsValueType || type == typeof(string)) {
				return;
			}
			
			// Drops one leading underscore so a backing field such as "_packages" produces the
			// segment "packages".
			if (!string.IsNullOrEmpty(memberName) && memberName[0] == '_') {
				memberName = memberName.Substring(1);
			}

			string newKey = string.Empty;
			
			// Collection Type
			System.Collections.IEnumerable collection = value as System.Collections.IEnumerable;
			// A collection gets no key of its own; each element is keyed with the collection's
			// member name plus its ContextKey value or position, then walked with an empty member
			// name.
			if (collection != null) {
				int index = -1;
				foreach (object iter in collection) {
					index++;
					newKey = BuildKeyString(iter, key, memberName, index);
					BuildKeyRecursively(iter, newKey);
				}
				return;
			}
			
			// Member Type
			newKey = BuildKeyString(value, key, memberName);
			IDataLink dataLink = value as IDataLink;
			if (dataLink != null) {
				dataLink.key = newKey;
			}
			
			bool isClassIgnore = ContextKeyIgnoreAttribute.IsContextKeyIgnore( type );
			FieldInfo[] fields = type.GetFields(BindingFlags.NonPublic|BindingFlags.Public|BindingFlags.Instance);
			
			foreach (FieldInfo fieldInfo in fields) {
				// Fields marked JsonIgnore, such as cached dictionaries and Root's current
				// selections, are left out of the walk.
				if ( JsonIgnoreAttribute.IsJsonIgnore(fieldInfo) ) {
					continue;
				}

				object member = fieldInfo.GetValue(value);
				if (member == null) {
					continue;
				}
				
				string keyMemberName = "";
				// The field name is dropped only when both the containing class and the field
				// carry ContextKeyIgnore; the child then adds no member-name segment to the
				// parent's key.
				if (isClassIgnore == false ||
				    ContextKeyIgnoreAttribute.IsContextKeyIgnore (fieldInfo) == false ) {
					keyMemberName = fieldInfo.Name;
				}

				BuildKeyRecursively(member, newKey, keyMemberName );
			}
		}
		
		private static string BuildKeyString(object value, string key, string memberName) {
			return BuildKeyString(value, key, memberName, -1);
		}
		
		/// <summary>
		/// Builds one segment and joins it to the parent key with a dot. Outside a collection, a
		/// ContextKey value replaces the member name; inside one, it follows the member name, with
		/// the index used when there is no ContextKey. Example: parent "packages.basic", member
		/// "levels", index 3 and no ContextKey give "packages.basic.levels.3".
		/// </summary>
		private static string BuildKeyString(object value, string key, string memberName, int idx) {
			if (value == null) {
				return string.Empty;
			}
			
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsValueType || type == typeof(string)) {
				return string.Empty;
			}

			// find ContextKey
			object contextkey = ContextKeyAttribute.GetContextKeyFieldValue( value );
			string finalMemberkey = "";
			if (!string.IsNullOrEmpty(memberName)) {
				if (idx < 0) {	//array에서 호출된게 아니면.
					finalMemberkey = contextkey != null ? contextkey.ToString() : memberName;
				}else{
					finalMemberkey = contextkey != null ?
						memberName + "." + contextkey.ToString() :
						memberName + "." + idx.ToString();
				}
			} else if (idx >= 0) {
				finalMemberkey = contextkey != null ? contextkey.ToString() : idx.ToString();
			}
			
			if (!string.IsNullOrEmpty(key)) {
				finalMemberkey = string.IsNullOrEmpty(finalMemberkey) ? key : key + "." + finalMemberkey;
			}
			
			return finalMemberkey;
		}
		
		
		// Datalink File I/O Functions ------------------
		
		public static object LoadDataLink(object value, string fieldName) {
			return LoadDataLink(value, fieldName, false);
		}
		
		public static object LoadDataLink(object value, string fieldName, bool recursive) {
			
			return LoadDataLink(value, value.GetType().GetField(fieldName,
			                                                    BindingFlags.NonPublic|BindingFlags.Public|BindingFlags.Instance),
			                    recursive);
		}
		
		public static object LoadDataLink(string linkName, Type type) {
			return LoadDataLink(linkName, type, false);
		}
		
		/// <summary>
		/// An empty name returns null without logging; a failed read, including one made before any
		/// file system is set, logs an error and returns null.
		/// </summary>
		public static object LoadDataLink(string linkName, Type type, bool recursive) {
			if (string.IsNullOrEmpty(linkName)) {
				return null;
			}
			
			object result = DataLinkResourceFileSystem.Read(linkName, type);
			if (result == null) {
				Debug.LogError("Fail to load file : " + linkName );
				return result;
			}
			
			if (recursive) {
				LoadDataLinkInChild(result);
			}
			return result;
		}
		
		private static object LoadDataLink(object value, FieldInfo fieldInfo) {
			return LoadDataLink(value, fieldInfo, false);
		}
		
		/// <summary>
		/// The field is assigned only after a successful read, so a failed load leaves it null and
		/// the next lazy getter tries again.
		/// </summary>
		private static object LoadDataLink(object value, FieldInfo fieldInfo, bool recursive) {
			
			string linkName = DataLinkAttribute.GetDataLinkName( value, fieldInfo );
			if (string.IsNullOrEmpty(linkName)) {
				return null;
			}
			
			object v = LoadDataLink(linkName, fieldInfo.FieldType, recursive);
			if (v == null) {
				return null;
			}
			
			fieldInfo.SetValue(value, v);
			return v;
		}
		
		/// <summary>
		/// Fills each null field that has a DataLink attribute, then descends into every field
		/// value; a null field without the attribute gets no name and stays null.
		/// </summary>
		private static void LoadDataLinkInChild(object value) {
			if (value == null) {
				return;
			}
			
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsValueType || type == typeof(string)) {
				return;
			}
			
			// Collection Type
			System.Collections.IEnumerable collection = value as System.Collections.IEnumerable;
			if (collection != null) {
				foreach (object iter in collection) {
					LoadDataLinkInChild(iter);
				}
				return;
			}
			
			// Member Type
			FieldInfo[] fields = type.GetFields(BindingFlags.NonPublic|BindingFlags.Public|BindingFlags.Instance);
			foreach (FieldInfo fieldInfo in fields) {
				if ( JsonIgnoreAttribute.IsJsonIgnore(fieldInfo) ) {
					continue;
				}
				
				object member = fieldInfo.GetValue(value);
				if (member == null) {
					member = LoadDataLink(value, fieldInfo);
				}
				
				LoadDataLinkInChild(member);
			}
		}
		
		public static void SaveDataLink(object value, string linkName) {
			SaveDataLink(value, linkName, false);
		}
		
		/// <summary>
		/// The value itself is written only when a link name is given; with recursive set, each
		/// linked member below it is also written to its own resource.
		/// </summary>
		public static void SaveDataLink(object value, string linkName, bool recursive) {
			if (value == null) {
				return;
			}
			
			if (!string.IsNullOrEmpty(linkName)) {
				Debug.Log("==> SaveDataLink : " + linkName);
				DataLinkResourceFileSystem.Write(linkName, value);
			}
			
			if (recursive) {
				SaveDataLinkInChild(value);
			}
		}
		
		private static object SaveDataLink(object value, MemberInfo info /*= fieldinfo or propertyinfo*/ ) {
			return SaveDataLink(value, info, false);
		}
		
		/// <summary>
		/// A member without a DataLink attribute gets a null name and is not written here, but its
		/// value is still returned so SaveDataLinkInChild can descend into it.
		/// </summary>
		private static object SaveDataLink(object value, MemberInfo info /*= fieldinfo or propertyinfo*/, bool recursive) {
			object memberValue = null;
			
			FieldInfo fieldInfo = info as FieldInfo;
			PropertyInfo propertyInfo = info as PropertyInfo;
			if (fieldInfo != null) {
				memberValue = fieldInfo.GetValue(value);
			} else if (propertyInfo != null) {
				memberValue = propertyInfo.GetValue(value, null);
			}
			if (memberValue == null) {
				return null;
			}
			
			string linkName = DataLinkAttribute.GetDataLinkName( value, info );
			
			SaveDataLink( memberValue, linkName, recursive );
			
			return memberValue;
		}
		
		private static void SaveDataLinkInChild(object value) {
			if (value == null) {
				return;
			}
			
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsValueType || type == typeof(string)) {
				return;
			}
			
			// Collection Type
			System.Collections.IEnumerable collection = value as System.Collections.IEnumerable;
			if (collection != null) {
				foreach (object iter in collection) {
					SaveDataLinkInChild(iter);
				}
				return;
			}
			
			// Member Type
			FieldInfo[] fields = type.GetFields(BindingFlags.NonPublic|BindingFlags.Public|BindingFlags.Instance);
			foreach (FieldInfo fieldInfo in fields) {
				if ( JsonIgnoreAttribute.IsJsonIgnore(fieldInfo) ) {
					continue;
				}
				
				object member = SaveDataLink(value, fieldInfo);
				SaveDataLinkInChild(member);
			}
		}
	}
}
