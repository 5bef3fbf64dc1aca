/*
 * Turns objects into Base64 text using one shared BinaryFormatter, either stored in PlayerPrefs
 * under a key (Save/Load) or returned directly (Encode/Decode). Setting handleNonSerializable
 * changes that shared formatter, so it affects every later call.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.IO;
using System;
using UnityEngine;

public class PlayerPrefsSerializer
{
	public static BinaryFormatter bf = new BinaryFormatter();

	public static bool handleNonSerializable
	{
		// Each assignment installs a fresh selector chain; the assigned value itself is ignored.
		set{
			bf.SurrogateSelector =  new SurrogateSelector();
			bf.SurrogateSelector.ChainSelector (new CloningExtension.NonSerialiazableTypeSurrogateSelector());
		}
	}

	public static void Save(string prefKey , object serializableObject)
	{
		MemoryStream memStream = new MemoryStream();
		bf.Serialize(memStream , serializableObject);
		// Base64 is used because PlayerPrefs holds strings, not raw bytes.
		string serializedObject = Convert.ToBase64String(memStream.ToArray());
		PlayerPrefs.SetString(prefKey , serializedObject);
	}
	
	public static T Load<T>(string prefKey)
	{
		// With no stored key, the default of T is returned.
		T objectReturn = default(T);
		if(PlayerPrefs.HasKey(prefKey))
		{
			MemoryStream memStream = new MemoryStream(Convert.FromBase64String(PlayerPrefs.GetString(prefKey)));
			// The cast throws if the stored object is not a T.
			objectReturn = (T) bf.Deserialize(memStream);
		}
		return objectReturn;
	}
	
	public static string Encode (object serializableObject)
	{
		MemoryStream memStream = new MemoryStream();
		bf.Serialize(memStream , serializableObject);
		string serializedObject = Convert.ToBase64String(memStream.ToArray());
		return serializedObject;
	}	
	
	public static T Decode<T>(string serialized)
	{
		MemoryStream memStream = new MemoryStream(Convert.FromBase64String(serialized));
		T objectReturn = (T) bf.Deserialize(memStream);		
		return objectReturn;
	}
}
