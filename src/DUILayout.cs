using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lines its children up in a row (Horizontal, left to right) or a column (Vertical, top to
/// bottom), spacing apart, centred on its origin. maxSize is the row's size afterwards; a caller
/// that sets it larger along the row beforehand gets the children spread from end to end.
/// </summary>
public class DUILayout : MonoBehaviour {

	public enum Layout { Horizontal, Vertical }

	public Layout layout;
	public float spacing;
	public Vector2 maxSize;
	/// <summary>
	/// A scrolling layout keeps maxSize (its view) and starts its content at the view's first edge.
	/// </summary>
	public bool scrollable;

	internal List<GameObject> children = new List<GameObject>();

	public void AddChild (GameObject child) {
		children.Add(child);
		child.transform.parent = transform;
	}

	public void AddChild (Component child) {
		AddChild(child.gameObject);
	}

	public void UpdateChildrenPosition () {
		children.RemoveAll(child => child == null);
		bool horizontal = layout == Layout.Horizontal;

		Vector2[] sizes = new Vector2[children.Count];
		float along = 0, across = 0;
		for (int i = 0; i < children.Count; i++) {
			sizes[i] = SizeOf(children[i]);
			along += horizontal ? sizes[i].x : sizes[i].y;
			across = System.Math.Max(across, horizontal ? sizes[i].y : sizes[i].x);
		}
		if (children.Count > 1) {
			along += spacing * (children.Count - 1);
		}

		float gap = spacing;
		float start = -along / 2;
		float wanted = horizontal ? maxSize.x : maxSize.y;
		if (scrollable) {
			start = -(horizontal ? maxSize.x : maxSize.y) / 2;
		} else if (children.Count > 1 && wanted > along) {
			gap += (wanted - along) / (children.Count - 1);
			along = wanted;
			start = -along / 2;
		}

		float position = start;
		for (int i = 0; i < children.Count; i++) {
			float size = horizontal ? sizes[i].x : sizes[i].y;
			float centre = position + size / 2;
			position += size + gap;
			Vector2 offset = CenterOffset(children[i], sizes[i]);
			Transform t = children[i].transform;
			t.localPosition = horizontal
				? new Vector3(centre - offset.x, -offset.y, t.localPosition.z)
				: new Vector3(-offset.x, -centre - offset.y, t.localPosition.z);
		}

		if (!scrollable) {
			maxSize = horizontal ? new Vector2(along, across) : new Vector2(across, along);
		}
	}

	/// <summary>
	/// The size an object takes up: a layout's maxSize, a button's sprite scale, a slider's
	/// background, a widget's relativeSize times its scale (a label's printed size). The own scale
	/// of layouts and buttons is not counted (the screens tween it).
	/// </summary>
	internal static Vector2 SizeOf (GameObject obj) {
		DUILayout layout = obj.GetComponent<DUILayout>();
		if (layout != null) {
			return layout.maxSize;
		}
		UIImageButton button = obj.GetComponent<UIImageButton>();
		if (button != null) {
			return button.target.transform.localScale;
		}
		UISlider slider = obj.GetComponent<UISlider>();
		if (slider != null) {
			return SizeOf(slider.background.gameObject);
		}
		UIWidget widget = obj.GetComponent<UIWidget>();
		if (widget != null) {
			Vector2 relative = widget.relativeSize;
			Vector3 scale = obj.transform.localScale;
			return new Vector2(relative.x * scale.x, relative.y * scale.y);
		}
		return Vector2.zero;
	}

	/// <summary>
	/// From the object's origin to the centre of its rectangle of the given size: zero but for a
	/// widget with a pivot other than Center (NGUI 2: the left edge is at pivotOffset.x * width,
	/// the top edge at pivotOffset.y * height above the origin).
	/// </summary>
	internal static Vector2 CenterOffset (GameObject obj, Vector2 size) {
		UIWidget widget = obj.GetComponent<UIWidget>();
		if (widget == null) {
			return Vector2.zero;
		}
		Vector2 pivot = widget.pivotOffset;
		return new Vector2((pivot.x + 0.5f) * size.x, (pivot.y - 0.5f) * size.y);
	}
}
