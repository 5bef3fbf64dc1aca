/*
 * Stores context objects as compact JSON strings in PlayerPrefs under their key, and reads them
 * back with JsonFx, accepting unquoted object keys.
 */
using System;
using System.Text;
using UnityEngine;
using JsonFx.Json;

using Data.Link;

public class JsonContextFileSystem : IDataLinkContextFileSystem
{
	public object LoadContext(string key, Type type)
	{
		string str = LoadContext(key);
		// PlayerPrefs.GetString returns an empty string for a missing key, which is reported as
		// null here rather than deserialized.
		if (string.IsNullOrEmpty(str))
		{
			return null;
		}

		var settings = new JsonReaderSettings();
		settings.AllowUnquotedObjectKeys = true;

		JsonReader reader = new JsonReader(str, settings);
		return reader.Deserialize(type);
	}

	public string LoadContext(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	public void SaveContext(string key, object value)
	{
		var settings = new JsonWriterSettings();
		settings.PrettyPrint = false;

		StringBuilder sb = new StringBuilder();
		using (JsonWriter writer = new JsonWriter(sb, settings))
		{
			writer.Write(value);
		}

		SaveContext(key, sb.ToString());
	}

	public void SaveContext(string key, string content)
	{
		PlayerPrefs.SetString(key, content);
	}
}
