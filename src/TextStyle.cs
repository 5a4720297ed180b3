using UnityEngine;

/// <summary>
/// How a label looks: font name, font size (a label's scale), colour, and the label's pivot and
/// shadow offset. DUIComponent.AddLabel reads the size and the colour.
/// </summary>
public class TextStyle {

	public string font;
	public int size;
	public Color color;
	public Vector2 pivot;
	public Vector2 shadowOffset;

	public TextStyle (string font, int size, Color color, Vector2 pivot, Vector2 shadowOffset) {
		this.font = font;
		this.size = size;
		this.color = color;
		this.pivot = pivot;
		this.shadowOffset = shadowOffset;
	}
}
