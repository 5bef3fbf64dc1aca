/*
 * Converts between CSV text, lists of string rows and object arrays by reflecting over instance
 * fields. Export builds a header row plus one row per object and writes it through ReadWriteCsv
 * into a memory stream decoded as UTF-8; import reads rows back, treats the first as the header
 * and fills a new object per row. Header entries name fields directly or, with memberNameMap, map
 * to dotted paths such as a.b that reach into nested objects; unmapped columns are left empty on
 * export and skipped on import.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using UnityEngine;
using System.IO;

public static class CsvTools
{
	public static string CsvRowsToCsvText( List<List<string>> rows )
	{
		string resultString = string.Empty;
		
		using (ReadWriteCsv.CsvFileWriter writer = new ReadWriteCsv.CsvFileWriter(new MemoryStream()))
		{
			writer.WriteAll( rows );
			resultString = Encoding.UTF8.GetString((writer.BaseStream as MemoryStream).ToArray());
		}

		return resultString;
	}

	public static List<List<string>> CsvTextToCsvRows( string textCSV )
	{
		List<List<string>> rows = null;
		using (ReadWriteCsv.CsvFileReader reader = new ReadWriteCsv.CsvFileReader(new MemoryStream(Encoding.UTF8.GetBytes(textCSV))))
		{
			rows = reader.ReadAll();
		}

		return rows;
	}

	public static string ArrayToCsvText<T>( T[] objs ) where T : class, new()
	{
		return ArrayToCsvText( objs, null );
	}

	public static string ArrayToCsvText<T>( T[] objs, List<string> header ) where T : class, new()
	{
		return ArrayToCsvText( objs, header, null );
	}

	public static string ArrayToCsvText<T>( T[] objs, List<string> header, Dictionary<string,string> memberNameMap ) where T : class, new()
	{
		var rows = ArrayToCsvRows(objs, header, memberNameMap);
		if( null == rows )
			return string.Empty;

		return CsvRowsToCsvText(rows);
	}

	public static List<List<string>> ArrayToCsvRows<T>( T[] objs ) where T : class, new()
	{
		return ArrayToCsvRows( objs, null, null );
	}

	public static List<List<string>> ArrayToCsvRows<T>( T[] objs, List<string> header ) where T : class, new()
	{
		return ArrayToCsvRows( objs, header, null );
	}

	/// <summary>
	/// The first row copies the header; without one, the header lists every field of the array's
	/// element type.
	/// </summary>
	public static List<List<string>> ArrayToCsvRows<T>( T[] objs, List<string> header, Dictionary<string, string> memberNameMap ) where T : class, new()
	{
		var arrayType = objs.GetType();
		var type = GetItemType(arrayType);

		if (null == header)
			header = BuildCsvHeader(type);

		var rows = new List<List<string>>();
		rows.Add( new List<string>( header) );
		foreach (var obj in objs)
		{
			var row = GetCsvRow( obj, header, memberNameMap );
			rows.Add( row );
		}

		return rows;
	}

	public static T[] CsvTextToArray<T>( string textCSV ) where T : class, new()
	{
		return CsvTextToArray<T>( textCSV, null );
	}

	public static T[] CsvTextToArray<T>( string textCSV, Dictionary<string,string> memberNameMap ) where T : class, new()
	{
		return CsvRowsToArray<T>( CsvTextToCsvRows(textCSV), memberNameMap );
	}

	public static T[] CsvRowsToArray<T>( List<List<string>> rows ) where T : class, new()
	{
		return CsvRowsToArray<T>( rows, null );
	}
	
	/// <summary>
	/// A header-only table gives an empty array, and no rows at all gives null.
	/// </summary>
	public static T[] CsvRowsToArray<T>( List<List<string>> rows, Dictionary<string,string> memberNameMap ) where T : class, new()
	{
		if( rows.Count < 1 )
			return null;
		
		var type = typeof(T);
		var retObjs = new List<T>();
		List<string> header = null;
		foreach( List<string> row in rows )
		{
			if( null == header )
			{
				header = row;
				continue;
			}

			// If the constructor throws, the null result is still added and SetCsvRow skips all
			// its columns, keeping one slot per data row.
			T inst = InstantiateObject(type) as T;

			retObjs.Add(inst);

			SetCsvRow(inst, header, row, memberNameMap);
		}

		return retObjs.ToArray();
	}

	public static List<string> GetCsvRow( object obj )
	{
		return GetCsvRow( obj, null, null );
	}

	public static List<string> GetCsvRow( object obj, List<string> header )
	{
		return GetCsvRow( obj, header, null );
	}

	/// <summary>
	/// Always one cell per header entry: unmapped names, unresolved paths and null values become
	/// empty strings, others use ToString().
	/// </summary>
	public static List<string> GetCsvRow( object obj, List<string> header, Dictionary<string, string> memberNameMap )
	{
		if (null == header)
			header = BuildCsvHeader(obj.GetType());

		var row = new List<string>();
		for(int i=0; i<header.Count; i++)
		{
			string fieldName = header[i];
			string resultString = string.Empty;

			if( null != memberNameMap && !memberNameMap.ContainsKey(fieldName) )
			{
				row.Add( resultString );
				continue;
			}

			object _obj = obj;
			// _obj is passed by reference so a dotted path can move it to the nested object that
			// owns the final field.
			FieldInfo fieldInfo = GetFieldInfoInHierachy(null == memberNameMap ? fieldName : memberNameMap[fieldName], ref _obj);
			if (null == fieldInfo)
			{
				row.Add( resultString );
				continue;
			}

			object fieldValue = fieldInfo.GetValue(_obj);
			resultString = null == fieldValue ? string.Empty : fieldValue.ToString();

			row.Add( resultString );
		}

		return row;
	}

	public static void SetCsvRow( object obj, List<string> header, List<string> row)
	{
		SetCsvRow( obj, header, row, null );
	}

	public static void SetCsvRow( object obj, List<string> header, List<string> row, Dictionary<string,string> memberNameMap)
	{
		for (int i = 0; i < header.Count; i++)
		{
			string fieldName = header[i];
			if ((null != memberNameMap) && !memberNameMap.ContainsKey(fieldName))
				continue;

			var _fieldName = null == memberNameMap ? fieldName : memberNameMap[fieldName];
			var _obj = obj;
			FieldInfo fieldInfo = GetFieldInfoInHierachy(_fieldName, ref _obj);
			if (null == fieldInfo)
				continue;
			// Cells are matched by header position, so a row shorter than the header throws here,
			// outside the try.
			string rowString = row[i];

			try
			{
				if (!fieldInfo.FieldType.IsEnum)
				{
					// Convert.ChangeType uses the field's TypeCode, so "12" fills an int field as
					// 12; enums go through Enum.Parse, which takes a member name or numeric text.
					fieldInfo.SetValue(_obj, System.Convert.ChangeType(rowString, System.Type.GetTypeCode(fieldInfo.FieldType)));
				}
				else
				{
					fieldInfo.SetValue(_obj, Enum.Parse(fieldInfo.FieldType, rowString));
				}
			}
			catch (Exception e)
			{
				// A failed cell is logged and leaves the field unchanged; the remaining columns
				// are still set.
				Debug.LogError(e.ToString() + "\nConvert Error in csv : " + rowString + "  " + _fieldName + "  " + _obj.ToString() + "  " + fieldInfo.Name + "  " + System.Type.GetTypeCode(fieldInfo.FieldType));
			}
		}
	}

	/// <summary>
	/// Lists public and non-public instance fields, including auto-property backing fields, in
	/// reflection order, which is not guaranteed to be declaration order.
	/// </summary>
	public static List<string> BuildCsvHeader( Type type )
	{
		var header = new List<string>();
		var fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		foreach (var field in fields)
		{
			header.Add(field.Name);
		}

		return header;
	}

	/// <summary>
	/// For "a.b.c" it reads field a from obj, makes that value the new obj, then resolves "b.c";
	/// returns null when a segment is missing or an intermediate value is null.
	/// </summary>
	private static FieldInfo GetFieldInfoInHierachy(string memberName, ref object obj)
	{
		if(null == obj)
			return null;

		int dotIndex = memberName.IndexOf( '.' );
		if( dotIndex < 0 )
			return obj.GetType().GetField(memberName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

		string nextMemberName = memberName.Substring(0, dotIndex);
		memberName = memberName.Substring(dotIndex+1, memberName.Length - dotIndex - 1);
		FieldInfo nextFieldInfo = obj.GetType().GetField(nextMemberName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

		if( null == nextFieldInfo )
			return null;

		obj = nextFieldInfo.GetValue(obj);

		return GetFieldInfoInHierachy(memberName, ref obj);
	}


	/// <summary>
	/// Returns the array's element type, or the sole type argument of a one-parameter generic type;
	/// otherwise null.
	/// </summary>
	private static Type GetItemType( Type arrayType )
	{
		Type elementType = null;
		if (arrayType.HasElementType)
		{
			elementType = arrayType.GetElementType();
		}
		else if (arrayType.IsGenericType)
		{
			Type[] genericArguments = arrayType.GetGenericArguments();
			if (genericArguments.Length == 1)
				elementType = genericArguments[0];
		}

		return elementType;
	}

	/// <summary>
	/// Returns null instead of throwing for interfaces, abstract or value types, types lacking a
	/// public parameterless constructor, and constructors that throw.
	/// </summary>
	private static object InstantiateObject( Type objectType )
	{
		if (objectType.IsInterface || objectType.IsAbstract || objectType.IsValueType)
			return null;

		ConstructorInfo constructor = objectType.GetConstructor(Type.EmptyTypes);
		if (constructor == null)
			return null;
		object instance = null;
		try
		{
			instance = constructor.Invoke(null);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogError(e.ToString());
			return null;
		}

		return instance;
	}
}
