/*
 * Shows a spinning loader prefab under root, or under parent when one is given, at the local
 * origin with the given sprite depth and the size from its ObjectRotate. Hide destroys the most
 * recently shown loader.
 */
using UnityEngine;

public class LoaderAnimation : MonoBehaviour {

	private static GameObject loader;

	public static void Show(GameObject root, int depth, GameObject parent = null){
		loader = Instantiate(Resources.Load("Prefabs/UI/Loader", typeof(GameObject))) as GameObject;

		loader.transform.parent = root.transform;
		loader.GetComponent<UISprite>().depth = depth;

		if(parent){
			loader.transform.parent = parent.transform;
		}

		loader.transform.localPosition = Vector3.zero;
		loader.transform.localScale = loader.GetComponent<ObjectRotate>().size;
	}

	public static void Hide(){
		if(loader){
			Destroy(loader);
		}
	}
}
