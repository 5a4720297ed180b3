using UnityEngine;

public static class UIObjectInstantiator {

	/// <summary>
	/// Instantiates the prefab at the Resources path as a child of the UI root, at local position
	/// zero and scale one.
	/// </summary>
	public static GameObject CreateObject (string prefabPath) {
		GameObject prefab = (GameObject)Resources.Load(prefabPath, typeof(GameObject));
		UIRoot root = Object.FindObjectOfType<UIRoot>();
		return NGUITools.AddChild(root.gameObject, prefab);
	}
}
