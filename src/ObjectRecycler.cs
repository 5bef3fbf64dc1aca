using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out copies of objectToRecycle under parent. A copy that was switched off is free and is
/// handed out again, switched on; only when none is free is a new copy made.
/// </summary>
[System.Serializable]
public class ObjectRecycler
{
	public GameObject objectToRecycle;
	public GameObject parent;

	[System.NonSerialized]
	private List<GameObject> copies;

	public GameObject nextFree
	{
		get
		{
			if (null == copies)
				copies = new List<GameObject>();
			// Copies destroyed elsewhere compare equal to null and are dropped.
			copies.RemoveAll(copy => null == copy);

			foreach (GameObject copy in copies)
			{
				if (!copy.activeSelf)
				{
					copy.SetActive(true);
					return copy;
				}
			}

			GameObject created = Object.Instantiate(objectToRecycle) as GameObject;
			if (null != parent)
			{
				created.transform.parent = parent.transform;
				created.transform.localPosition = objectToRecycle.transform.localPosition;
				created.transform.localRotation = objectToRecycle.transform.localRotation;
				created.transform.localScale = objectToRecycle.transform.localScale;
			}
			created.SetActive(true);
			copies.Add(created);
			return created;
		}
	}

	/// <summary>
	/// Switches every copy off, so all of them are free again.
	/// </summary>
	public void freeAll()
	{
		if (null == copies)
			return;

		foreach (GameObject copy in copies)
		{
			if (null != copy)
				copy.SetActive(false);
		}
	}
}

/// <summary>
/// An ObjectRecycler for a component: hands out the component on each copy of its object.
/// </summary>
[System.Serializable]
public class MonoBehaviourRecycler<T> where T : MonoBehaviour
{
	public T objectToRecycle;
	public GameObject parent;

	[System.NonSerialized]
	private ObjectRecycler objects;

	public T nextFree
	{
		get
		{
			if (null == objects)
				objects = new ObjectRecycler();
			objects.objectToRecycle = objectToRecycle.gameObject;
			objects.parent = parent;
			return objects.nextFree.GetComponent<T>();
		}
	}

	public void freeAll()
	{
		if (null != objects)
			objects.freeAll();
	}
}
