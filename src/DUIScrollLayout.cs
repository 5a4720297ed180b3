using UnityEngine;

/// <summary>
/// Moves the content of the scrollable DUILayout on the same object.
/// </summary>
public class DUIScrollLayout : MonoBehaviour {

	/// <summary>
	/// Shifts the content along the layout so that item index stands in the middle of the view.
	/// </summary>
	public void ScrollToItem (int index) {
		DUILayout layout = GetComponent<DUILayout>();
		layout.children.RemoveAll(child => child == null);
		if (index < 0 || index >= layout.children.Count) {
			return;
		}
		Vector3 item = layout.children[index].transform.localPosition;
		Vector3 shift = layout.layout == DUILayout.Layout.Horizontal ? new Vector3(-item.x, 0, 0) : new Vector3(0, -item.y, 0);
		foreach (GameObject child in layout.children) {
			child.transform.localPosition += shift;
		}
	}
}
