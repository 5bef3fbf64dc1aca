using UnityEngine;

/// <summary>
/// One instance of T: the one in the scene, else a copy of the prefab named T in Resources, kept
/// across scene loads.
/// </summary>
public abstract class AutoActivatorSingleton<T> : AutoActivator where T : AutoActivatorSingleton<T>
{
	private static T _instance = null;
	public static T Instance
	{
		get
		{
			if(null == _instance)
			{
				_instance = FindObjectOfType(typeof(T)) as T;
				if(null == _instance)
				{
					GameObject go = GameObject.Instantiate(Resources.Load(typeof(T).Name)) as GameObject;
					go.name = typeof(T).Name;
					_instance = go.GetComponent<T>();
					GameObject.DontDestroyOnLoad(go);
				}
			}
			return _instance;
		}
	}
}
