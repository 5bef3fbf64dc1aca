/*
 * Keeps one lazily loaded T per closed type and moves it through DataLink, setting the resource
 * file system right before each load or save so the matching format and folder are used. Data
 * loads ProtoBuf binaries from Data/Resources under Application.dataPath without building keys,
 * after installing the PlayerPrefs-backed JSON context store; Load and Reload read JSON from
 * Data/Text and by default build keys. Save writes JSON, SaveBinary writes ProtoBuf.
 */
using UnityEngine;
using Data.Link;

using System.IO;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class DataContainer<T>
{
	protected static T instance;

	public static T Data
	{
		get
		{
			if (null == instance)
			{
				DataLinkContextFileSystem.SetFileSystem(new JsonContextFileSystem());
				instance = LoadBinary(false);
			}
			return instance;
		}
	}

	public static void Reload()
	{
		instance = Load();
	}

	private static T _Load(bool recursive, bool buildKey)
	{
		Stopwatch sw = new Stopwatch();
		sw.Start();

		string typeName = typeof(T).Name;
		T ins = (T)DataLink.LoadDataLink(typeName, typeof(T), recursive);
		if (buildKey)
		{
			// The key prefix is the type name unless the loaded object's type is marked to ignore
			// context keys, in which case keys start from an empty prefix.
			string prefix = "";
			if (!ContextKeyIgnoreAttribute.IsContextKeyIgnore(ins.GetType()))
			{
				prefix = typeName;
			}
			DataLink.BuildKeyRecursively(ins, prefix);
		}
		
		sw.Stop();

		return ins;
	}

	public static T Load()
	{
		return Load(false, true);
	}

	public static T Load(bool recursive)
	{
		return Load(recursive, true);
	}

	public static T Load(bool recursive, bool buildKey)
	{
		DataLinkResourceFileSystem.SetFileSystem(new JsonResourceFileSystem(Application.dataPath + @"/Data/Text/"));
		return _Load(recursive, buildKey);
	}

	public static T LoadBinary()
	{
		return LoadBinary(false);
	}

	public static T LoadBinary(bool recursive)
	{
		DataLinkResourceFileSystem.SetFileSystem(new ProtoBufResourceFileSystem(Application.dataPath + @"/Data/Resources/"));
		return _Load(recursive, false);
	}

	public static void Save(T target, bool recursive)
	{
		Directory.CreateDirectory(Application.dataPath + @"/Data/Text/");
		DataLinkResourceFileSystem.SetFileSystem(new JsonResourceFileSystem(Application.dataPath + @"/Data/Text/"));
		DataLink.SaveDataLink(target, typeof(T).Name, recursive);

		// The second JSON copy is written only when Data/Text/Resources already exists; this
		// method never creates that folder.
		if (Directory.Exists(Application.dataPath + @"/Data/Text/Resources/"))
		{
			DataLinkResourceFileSystem.SetFileSystem(new JsonResourceFileSystem(Application.dataPath + @"/Data/Text/Resources/"));
			DataLink.SaveDataLink(target, typeof(T).Name, recursive);
		}
	}

	public static void SaveBinary(T target, bool recursive)
	{
		Debug.Log(typeof(T).Name + " Saving");
		Directory.CreateDirectory(Application.dataPath + @"/Data/Resources/");
		DataLinkResourceFileSystem.SetFileSystem(new ProtoBufResourceFileSystem(Application.dataPath + @"/Data/Resources/"));
		DataLink.SaveDataLink(target, typeof(T).Name, recursive);
		Debug.Log("Saving Done");
	}
}
