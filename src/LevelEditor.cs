/*
 * Editor helper driven by inspector checkboxes that act whenever gizmos are drawn. read loads
 * levels from a JSON file under the data path, write saves them to one, and reset empties the
 * list. Each flag clears itself after it acts, and each file name is appended straight to
 * Application.dataPath.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class LevelEditor : MonoBehaviour {

	public string fileRead;
	public string fileWrite;
	public bool read = false, write = false, reset;
	public List<LevelData> levels;

	void Start () {
	
	}

	void OnDrawGizmos () {

		if (read) {
			string data = System.IO.File.ReadAllText(Application.dataPath + fileRead);
			read = false;

			levels = LevelData.JsonToArrayList(data);
		}

		if (write) {
			if(!System.IO.File.Exists(Application.dataPath+fileWrite)){
				System.IO.File.Create(Application.dataPath+fileWrite).Dispose();
			}
			System.IO.File.WriteAllText(Application.dataPath+fileWrite, LevelData.ArrayListToJson(levels));
			write = false;

			Debug.Log ("File Saved.");
		}

		if (reset) {
			levels = new List<LevelData>(0);
			reset = false;
		}
	}
}
