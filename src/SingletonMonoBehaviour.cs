using UnityEngine;

/// <summary>
/// One component of type T per game. Instance finds the one in the scene or creates it on a new
/// object. The first copy to wake becomes the instance and survives level loads; IsValid removes
/// any later copy.
/// </summary>
public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (null == Instance__NoCreate)
			{
				// Awake runs inside AddComponent and takes the new component as the instance.
				_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The instance in the scene, or null; never creates one.
	/// </summary>
	public static T Instance__NoCreate
	{
		get
		{
			if (null == _instance)
				_instance = FindObjectOfType(typeof(T)) as T;
			return _instance;
		}
	}

	/// <summary>
	/// Does nothing; calling it through Instance makes sure the instance exists.
	/// </summary>
	public void Idle()
	{
	}

	/// <summary>
	/// True for the instance. Any other copy destroys its object and answers false.
	/// </summary>
	public bool IsValid()
	{
		if (ReferenceEquals(_instance, this))
			return true;

		Destroy(gameObject);
		return false;
	}

	protected virtual void Awake()
	{
		// A destroyed instance compares equal to null, so a new copy may take its place.
		if (null != _instance && !ReferenceEquals(_instance, this))
			return;

		_instance = (T)this;
		if (null == transform.parent)
			DontDestroyOnLoad(gameObject);
	}

	protected virtual void OnDestroy()
	{
		if (ReferenceEquals(_instance, this))
			_instance = null;
	}
}
