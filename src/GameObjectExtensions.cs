/*
 * Extension helpers for searching a hierarchy by name and finding components by base class. The
 * searches are lazy iterators, and each single-result helper returns the first match or null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GameObjectExtensions {

	public static Transform FindInHierarchy(this Transform transformComponent, string name) {
		return transformComponent.FindAllInHierarchy(name).FirstOrDefault();
	}

	public static IEnumerable<Transform> FindAllInHierarchy (this Transform transformComponent, string name) {
		// Pre-order walk: a node is checked before its children, and children in index order, so
		// the first match is the one nearest the top along the earliest branch.
		if (transformComponent.name == name) {
			yield return transformComponent;
		}
		
		for (int i = 0; i < transformComponent.childCount; i++) {
			foreach (Transform childTransformComponent in FindAllInHierarchy(transformComponent.GetChild(i), name)) {
				yield return childTransformComponent;
			}
		}
	}

	public static IEnumerable<T> FindComponentsByBaseClass<T>(this GameObject gameObject) where T : MonoBehaviour {
		foreach (MonoBehaviour component in gameObject.GetComponents<MonoBehaviour>()) {
			// The as cast keeps any script that is T or derives from it, so abstract bases can be
			// queried.
			T targetComponent = component as T;
			if(targetComponent != null) {
				yield return targetComponent;
			}
		}
	}
	
	public static T FindComponentByBaseClass<T> (this GameObject gameObject) where T : MonoBehaviour {
		return gameObject.FindComponentsByBaseClass<T>().FirstOrDefault();
	}
	
	public static IEnumerable<T> FindComponentsInChildrenByBaseClass<T> (this GameObject gameObject) where T : MonoBehaviour {
		foreach (MonoBehaviour component in gameObject.GetComponentsInChildren<MonoBehaviour>()) {
			T targetComponent = component as T;
			if(targetComponent != null) {
				yield return targetComponent;
			}
		}
	}

	public static T FindComponentInChildrenByBaseClass<T>(this GameObject gameObject) where T : MonoBehaviour {
		return gameObject.FindComponentsInChildrenByBaseClass<T>().FirstOrDefault();
	}
}
