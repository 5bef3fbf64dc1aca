/*
 * Extension helpers that build GameObject hierarchies and search them. The creation helpers make a
 * new object, optionally parent it, and add a component named after its type. The search helpers
 * walk either up through the parents or recursively down through the children, checking each
 * object before its children.
 */
using UnityEngine;

public static class GameObjectExtention
{
	public static T CreateTemporaryGameObjectWithComponent<T> (GameObject parent = null) where T : Component
	{
		var go = new GameObject ();
		go.name = typeof(T).FullName;
		if (null != parent) {
			go.transform.parent = parent.transform;
		}
		return go.AddComponent<T> ();
	}


	public static GameObject CreateChild (this GameObject self, string name)
	{
		var result = new GameObject (name);
		if (self != null) {
			result.transform.parent = self.transform;
		}
		// Setting the local pose after parenting places the child at its parent's origin; with no
		// parent, it lands at the world origin.
		result.transform.localPosition = Vector3.zero;
		result.transform.localRotation = Quaternion.identity;
		return result;
	}

	public static T CreateChild<T> (this GameObject self, string name = "") where T:Component
	{
		if (string.IsNullOrEmpty (name)) {
			// An empty or null name is replaced by the component type's full name.
			name = typeof(T).FullName;
		}
		return self.CreateChild (name).AddComponent<T> ();
	}

	public static string GetNameInHierachy (this GameObject self)
	{
		var current = self.transform;
		var result = current.name;
		// Builds the path by prepending each ancestor's name, e.g. "Root/Arm/Hand".
		while (null != current.parent) {
			result = current.parent.name + "/" + result;
			current = current.parent;
		}
		return result;
	}

	public static MonoBehaviour GetHandlerTyped<T> (this GameObject self)
	{
		var type = typeof(T);
		foreach (var handler in self.GetComponents<MonoBehaviour>()) {
			// IsAssignableFrom lets T be an interface or a base class; the first match in
			// component order wins.
			if (null != handler && type.IsAssignableFrom (handler.GetType ())) {
				return handler;
			}
		}
		return null;
	}

	public static MonoBehaviour GetHandlerTypedInHierachy<T> (this GameObject self)
	{
		// Checks self first and then each ancestor, so the nearest match wins.
		for (var current = self.transform; null != current; current = current.parent) {
			var handler = current.gameObject.GetHandlerTyped<T> ();
			if (null != handler) {
				return handler;
			}
		}
		return null;
	}

	public static T GetComponentInChildrenAll<T> (this GameObject self) where T : Component
	{
		var component = self.GetComponent<T> ();
		// Unity's overloaded null check counts destroyed components as absent.
		if (null != component) {
			return component;
		}
		// Depth-first in child index order, so a grandchild under child 0 is found before child 1.
		for (int i = 0; i < self.transform.childCount; i++) {
			var childComponent = self.transform.GetChild (i).gameObject.GetComponentInChildrenAll<T> ();
			if (null != childComponent) {
				return childComponent;
			}
		}
		return default(T);
	}

	public static T[] GetComponentsInChildrenAll<T> (this GameObject self) where T : Component
	{
		var result = new System.Collections.Generic.List<T> ();
		// Only the first T on each object is collected; the result lists a parent before its
		// descendants.
		var component = self.GetComponent<T> ();
		if (null != component) {
			result.Add (component);
		}
		for (int i = 0; i < self.transform.childCount; i++) {
			var child = self.transform.GetChild (i).gameObject;
			result.AddRange (child.GetComponentsInChildrenAll<T> ());
		}
		return result.ToArray ();
	}
}
