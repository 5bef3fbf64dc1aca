/*
 * Marks a class or field so that key building can leave a member's name out of the generated key.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace Data.Link {
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class,
	                AllowMultiple = true)]
	public class ContextKeyIgnoreAttribute : Attribute {

		public ContextKeyIgnoreAttribute()
		: base()
		{
		}

		
		// Public Functions ----------------------

		public static bool IsContextKeyIgnore(object value) {
			if(value == null) {
				return false;
			}

			Type finalType = value.GetType();

			ICustomAttributeProvider target = null;
			if( finalType.IsEnum ) {
				target = finalType.GetField( Enum.GetName( finalType, value ) );
			}else{
				target = value as ICustomAttributeProvider;
			}
			
			if(target == null) {
				throw new System.ArgumentException();
			}
			return target.IsDefined(typeof(ContextKeyIgnoreAttribute), true);
		}
	}
}
