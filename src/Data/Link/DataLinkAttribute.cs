/*
 * Names the resource that a field or property is linked to and resolves that name for a given
 * object, so DataLink can read or write the member's data. A name may embed the value of one field
 * of the owning object between dollar signs.
 */
using UnityEngine;
using System;
using System.Reflection;

using System.Text.RegularExpressions;
using Group = System.Text.RegularExpressions.Group;
using Match = System.Text.RegularExpressions.Match;


namespace Data.Link {
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property,
	                AllowMultiple = false)]
	public class DataLinkAttribute : Attribute
	{
		// Variables ---------------------------
		
		private string linkName = null;
		

		// Constructor --------------------
		
		public DataLinkAttribute(string linkName)
		{
			this.linkName = linkName;
		}


		// Public Functions ----------------------

		public static string GetDataLinkName(object value, MemberInfo memberInfo) {
			if (value == null || memberInfo == null) {
				return null;
			}
			
			string result = null;
			if (Attribute.IsDefined(memberInfo, typeof(DataLinkAttribute))) {
				DataLinkAttribute attribute = (DataLinkAttribute)Attribute.GetCustomAttribute(memberInfo, typeof(DataLinkAttribute));
				result = attribute.linkName;
			}
			if (string.IsNullOrEmpty(result)) {
				return null;
			}
			
			// Example: "$file$" on a Package whose file field is "pack1" resolves to "pack1".
			Match match = Regex.Match(result, @"\$(.*)\$");
			if (match.Success) {
				string fieldName = match.Groups[1].Value;
				Type type = value.GetType();
				FieldInfo fieldInfo = type.GetField(fieldName,
				                                    BindingFlags.NonPublic|BindingFlags.Public|BindingFlags.Instance);
				if (fieldInfo == null) {
					throw new System.ArgumentException();
				}

				object fieldValue = fieldInfo.GetValue( value );
				
				result = result.Replace( "$"+fieldName+"$", fieldValue.ToString() );
			}
			return result;
		}
	}
}
