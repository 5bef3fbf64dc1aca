/*
 * Implements the data link resource file system over JSON text. Read(path, type) gets a string
 * through Read(path) and deserializes it with JsonFx, accepting unquoted object keys, and Read<T>
 * casts that result. Write(path, object) pretty-prints the value to a string and passes it on to
 * Write(path, string).
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using Data.Link;
 
public class JsonResourceFileSystem : IDataLinkResourceFileSystem
{
	private string resourcePath = "";

	public JsonResourceFileSystem()
	{
		this.resourcePath = "";
	}

	public JsonResourceFileSystem(string resourcePath)
	{
		this.resourcePath = resourcePath;
	}

	public object Read(string path, Type type)
	{
		string str = Read(path);
		// Empty or missing text yields null without invoking the reader. This includes the null
		// returned when no asset is found.
		if (string.IsNullOrEmpty(str))
		{
			return null;
		}

		var settings = new JsonReaderSettings();
		settings.AllowUnquotedObjectKeys = true;

		JsonReader reader = new JsonReader(str, settings);
		return reader.Deserialize(type);
	}

	/// <summary>
	/// This cache is static, so every instance shares it, and an entry here wins over both files
	/// and resources for the same path.
	/// </summary>
	public static Dictionary<string, string> cachedContents = new Dictionary<string, string>();

	public T Read<T>(string path) where T : class
	{
		// Returns null when the deserialized object is not a T, since the as cast does not throw.
		return Read(path, typeof(T)) as T;
	}

	/// <summary>
	/// Order of lookup: in-memory cache, then a .json file under the persistent data path, then a
	/// Resources text asset.
	/// </summary>
	public string Read(string path)
	{
		if (cachedContents.ContainsKey(path))
		{
			return cachedContents[path];
		}

		// For path "Items" this checks persistentDataPath/Items.json, so a file there takes
		// precedence over the bundled resource.
		if (File.Exists(Application.persistentDataPath + @"/" + path + ".json"))
		{
			return File.ReadAllText(Application.persistentDataPath + @"/" + path + ".json");
		}

		TextAsset textAsset = Resources.Load(path) as TextAsset;
		if (null == textAsset)
		{
			Debug.LogError("Not exist binary resource");
			return null;
		}

		string str = textAsset.text;
		// The text is taken into a string before the asset is unloaded, so the returned value
		// stays usable.
		Resources.UnloadAsset(textAsset);
		return str;
	}

	public void Write(string path, object value)
	{
		var settings = new JsonWriterSettings();
		settings.PrettyPrint = true;

		StringBuilder sb = new StringBuilder();
		using (JsonWriter writer = new JsonWriter(sb, settings))
		{
			writer.Write(value);
		}

		Write(path, sb.ToString());
	}

	/// <summary>
	/// Only adjusts the extension and logs an error; nothing is written.
	/// </summary>
	public void Write(string path, string content)
	{
		// For example, "Items" becomes "Items.txt", while "Items.TXT" is kept as is because the
		// extension is lowercased before comparing.
		if (Path.GetExtension(path).ToLower() != ".txt")
		{
			path += ".txt";
		}

		Debug.LogErrorFormat("JsonResourceFileSystem.Write is not implemented while writing {0}", path);
	}
}
