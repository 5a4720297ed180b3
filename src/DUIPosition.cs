using UnityEngine;

/// <summary>
/// Places an object inside another one's rectangle (or the screen's, when that is null).
/// </summary>
public static class DUIPosition {

	public enum Position { Top, Bottom, Left, Right, TopLeft, TopRight, BottomLeft, BottomRight, Center, FromCenter }

	/// <summary>
	/// Puts obj against the named edge or corner of relativeTo's rectangle, or in its middle for
	/// Center and FromCenter. offsetY and offsetX, fractions of relativeTo's height and width, move
	/// obj inwards from the named edge (a negative one outwards); on an axis with no edge named they
	/// move it down and right.
	/// </summary>
	public static void RelativePosition (this GameObject obj, GameObject relativeTo, Position p, float offsetY = 0, float offsetX = 0) {
		Vector2 area;
		Vector2 centre;
		if (relativeTo == null) {
			area = new Vector2(UIRoot.width, UIRoot.height);
			centre = Vector2.zero;
		} else {
			area = DUILayout.SizeOf(relativeTo);
			Vector2 offset = DUILayout.CenterOffset(relativeTo, area);
			Vector3 origin = relativeTo.transform.position;
			centre = new Vector2(origin.x + offset.x, origin.y + offset.y);
		}

		// -1, 0 or 1: the left, middle or right; the bottom, middle or top.
		int sx = 0, sy = 0;
		switch (p) {
		case Position.Top: sy = 1; break;
		case Position.Bottom: sy = -1; break;
		case Position.Left: sx = -1; break;
		case Position.Right: sx = 1; break;
		case Position.TopLeft: sx = -1; sy = 1; break;
		case Position.TopRight: sx = 1; sy = 1; break;
		case Position.BottomLeft: sx = -1; sy = -1; break;
		case Position.BottomRight: sx = 1; sy = -1; break;
		}

		Vector2 size = DUILayout.SizeOf(obj);
		float x = centre.x + sx * (area.x - size.x) / 2 + (sx == 0 ? 1 : -sx) * offsetX * area.x;
		float y = centre.y + sy * (area.y - size.y) / 2 - (sy == 0 ? 1 : sy) * offsetY * area.y;

		Vector2 own = DUILayout.CenterOffset(obj, size);
		obj.transform.position = new Vector3(x - own.x, y - own.y, obj.transform.position.z);
	}

	public static void RelativePosition (this Component obj, Component relativeTo, Position p, float offsetY = 0, float offsetX = 0) {
		RelativePosition(obj.gameObject, relativeTo != null ? relativeTo.gameObject : null, p, offsetY, offsetX);
	}
}
