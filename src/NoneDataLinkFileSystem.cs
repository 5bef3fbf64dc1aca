/*
 * No-op implementation of both DataLink file-system interfaces: writes and saves are discarded,
 * string reads return empty, and typed reads return a freshly constructed instance.
 */
using System;
using System.Reflection;
using Data.Link;

public class NoneDataLinkFileSystem : IDataLinkContextFileSystem, IDataLinkResourceFileSystem
{
	public string Read(string name)
	{
		return string.Empty;
	}

	public object Read(string name, Type type)
	{
		return Alloc(type);
	}

	public void Write(string name, string content)
	{

	}

	public void Write(string name, object value)
	{

	}

	public string LoadContext(string key)
	{
		return string.Empty;
	}

	public object LoadContext(string key, Type type)
	{
		return Alloc(type);
	}

	public void SaveContext(string key, string content)
	{
	}

	public void SaveContext(string key, object value)
	{
	}

	/// <summary>
	/// Uses the public parameterless constructor; types without one yield null, so a struct type
	/// gives null rather than its default value.
	/// </summary>
	private object Alloc(Type type)
	{
		ConstructorInfo constructor = type.GetConstructor(System.Type.EmptyTypes);
		if (constructor == null)
			return null;

		return constructor.Invoke(null);
	}
}
