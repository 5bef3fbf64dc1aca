/*
 * Marks the field whose value identifies an object, both in generated keys and in array and
 * dictionary lookups. Lookup takes the first public instance field that carries the attribute.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace Data.Link {
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property,
	                AllowMultiple = false)]
	public class ContextKeyAttribute : Attribute {

		public ContextKeyAttribute()
		: base()
		{
		}

		/// <summary>
		/// Returns null for a null type or when no public field is marked; properties are never
		/// returned because only fields are searched.
		/// </summary>
		public static FieldInfo GetContextKeyFieldInfo(Type objectType) {

			if(objectType == null) {
				return null;
			}

			FieldInfo[] fieldList =
				objectType.GetFields( BindingFlags.NonPublic|BindingFlags.Public|BindingFlags.Instance );

			foreach(FieldInfo field in fieldList)
			{
				if (field.IsPublic == false ) {
					continue;
				}
				
				MemberInfo member = field as MemberInfo;
				if ( member == null) {
					continue;
				}
				
				if (Attribute.IsDefined( member, typeof(ContextKeyAttribute) ) == false) {
					continue;
				}
				
				return field;
			}
			
			return null;
		}

		public static object GetContextKeyFieldValue(object objectValue) {

			if( objectValue == null ) {
				return null;
			}
			
			FieldInfo contextKeyInfo = GetContextKeyFieldInfo( objectValue.GetType());
			if( contextKeyInfo == null ) {
				return null;
			}
			
			return contextKeyInfo.GetValue( objectValue );
		}
	}
}
