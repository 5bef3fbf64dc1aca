/*
 * Reads protobuf data from Resources text assets and writes it to files. Both typed reads load
 * "path.bin" as a TextAsset and differ in how they deserialize it. Read(path, type) uses
 * DataModelSerializer with a runtime type, and Read<T> uses protobuf-net's generic Serializer.
 * Either one logs and returns null when the asset is missing or decoding fails. The string-based
 * Read and Write do not handle text.
 */
using System;
using System.IO;
using UnityEngine;
using ProtoBuf.Meta;
using Data.Link;

/// <summary>
/// Reads .bin resources with protobuf-net and writes to "&lt;path&gt;.bin.bytes" under the given
/// resource folder.
/// </summary>
public class ProtoBufResourceFileSystem : IDataLinkResourceFileSystem
{
	private string resourcePath = "";

	public ProtoBufResourceFileSystem()
	{
		this.resourcePath = "";
	}

	public ProtoBufResourceFileSystem(string resourcePath)
	{
		this.resourcePath = resourcePath;
	}

	public object Read(string path, Type type)
	{
		// Resources.Load takes a path without the final extension, so "Items" loads the asset
		// stored as Items.bin.bytes, the name Write produces.
		TextAsset textAsset = Resources.Load(path + ".bin") as TextAsset;
		if (null == textAsset)
		{
			Debug.LogError("Not exist binary resource");
			return null;
		}

		object dataObj = null;
		try
		{
			MemoryStream memoryStream = new MemoryStream(textAsset.bytes);
			var typeModel = new DataModelSerializer();

			// Deserialization errors are logged and give null; the asset is still unloaded
			// afterwards.
			dataObj = typeModel.Deserialize(memoryStream, null, type);
		}
		catch (Exception e)
		{
			Debug.LogError(e);
		}

		Resources.UnloadAsset(textAsset);
		return dataObj;
	}

	public T Read<T>(string path) where T : class
	{
		TextAsset textAsset = Resources.Load(path + ".bin") as TextAsset;
		if (null == textAsset)
		{
			Debug.LogError("Not exist binary resource");
			return null;
		}

		object dataObj = null;
		try
		{
			MemoryStream memoryStream = new MemoryStream(textAsset.bytes);

			dataObj = ProtoBuf.Serializer.Deserialize<T>(memoryStream);
		}
		catch (Exception e)
		{
			Debug.LogError(e);
		}

		Resources.UnloadAsset(textAsset);
		// A result that is not a T becomes null through the as cast.
		return dataObj as T;
	}

	public string Read(string path)
	{
		Debug.LogError("Not supported");
		// Returns an empty string rather than null, so callers testing IsNullOrEmpty treat it as
		// no data.
		return string.Empty;
	}

	public void Write(string path, object value)
	{
		Debug.Log("Binary Filesystem write : " + path + "  " + value.GetType().ToString());
		// FileMode.Create truncates an existing file, so each write replaces it. For example,
		// resourcePath "Data/Resources/" with path "Items" gives Data/Resources/Items.bin.bytes.
		using (FileStream file = new FileStream(resourcePath + path + ".bin.bytes", FileMode.Create, FileAccess.Write, FileShare.Write))
		{
			RuntimeTypeModel model = TypeModel.Create();
			// Zero defaults are written explicitly rather than omitted.
			model.UseImplicitZeroDefaults = false;
			model.Serialize(file, value);
		}
	}

	public void Write(string path, string content)
	{
	}
}
