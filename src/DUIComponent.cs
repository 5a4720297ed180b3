using UnityEngine;

/// <summary>
/// Builds NGUI widgets as children of a parent object (NGUI 2: a widget's size is its scale).
/// </summary>
public static class DUIComponent {

	/// <summary>
	/// A sprite at the given size, or at its pixel size when size is zero.
	/// </summary>
	public static UISprite AddSprite (GameObject parent, UIAtlas atlas, string spriteName, int depth = 0, Vector2 size = default(Vector2)) {
		GameObject obj = NGUITools.AddChild(parent);
		obj.name = spriteName;
		UISprite sprite = obj.AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		sprite.depth = depth;
		if (size.x != 0 || size.y != 0) {
			obj.transform.localScale = new Vector3(size.x, size.y, 1);
		} else {
			sprite.MakePixelPerfect();
		}
		return sprite;
	}

	/// <summary>
	/// A button: its sprite is a child (the button's size is that sprite's scale), so the button's
	/// own scale stays one and can be tweened; the collider covers the sprite. A click sends
	/// functionName to target and plays the button sound.
	/// </summary>
	public static GameObject AddButton (GameObject parent, UIAtlas atlas, string normalSprite, string disabledSprite, GameObject target, string functionName, int depth = 0, Vector2 size = default(Vector2)) {
		GameObject button = NGUITools.AddChild(parent);
		button.name = "button";
		UISprite sprite = AddSprite(button, atlas, normalSprite, depth, size);

		BoxCollider box = button.AddComponent<BoxCollider>();
		box.size = sprite.transform.localScale;

		UIImageButton image = button.AddComponent<UIImageButton>();
		image.target = sprite;
		image.normalSprite = image.hoverSprite = image.pressedSprite = normalSprite;
		image.disabledSprite = disabledSprite;

		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
		button.AddComponent<DUIButtonSound>();
		return button;
	}

	/// <summary>
	/// A label in the style's colour; its scale is the style's font size.
	/// </summary>
	public static UILabel AddLabel (GameObject parent, UIFont font, string text, TextStyle style, int depth = 0) {
		GameObject obj = NGUITools.AddChild(parent);
		obj.name = "label";
		UILabel label = obj.AddComponent<UILabel>();
		label.font = font;
		label.text = text;
		label.depth = depth;
		label.color = style.color;
		obj.transform.localScale = new Vector3(style.size, style.size, 1);
		return label;
	}

	public static DUILayout CreateLayout (GameObject parent, DUILayout.Layout layout, float spacing = 0) {
		GameObject obj = NGUITools.AddChild(parent);
		obj.name = "layout";
		DUILayout l = obj.AddComponent<DUILayout>();
		l.layout = layout;
		l.spacing = spacing;
		return l;
	}

	/// <summary>
	/// A layout that counts as viewSize for the layouts around it, whatever its content, and whose
	/// content a DUIScrollLayout moves.
	/// </summary>
	public static DUILayout CreateScrollableLayout (GameObject parent, DUILayout.Layout layout, Vector2 viewSize, float spacing) {
		DUILayout l = CreateLayout(parent, layout, spacing);
		l.maxSize = viewSize;
		l.scrollable = true;
		l.gameObject.AddComponent<DUIScrollLayout>();
		return l;
	}

	/// <summary>
	/// A slider over the given sprites (the foreground is the part that fills), which become its
	/// children; the thumb may be null. It starts full.
	/// </summary>
	public static GameObject AddSlider (GameObject parent, UISprite background, UISprite foreground, UISprite thumb) {
		GameObject obj = NGUITools.AddChild(parent);
		obj.name = "slider";
		foreach (UISprite sprite in new UISprite[] { background, foreground, thumb }) {
			if (sprite != null) {
				sprite.transform.parent = obj.transform;
				sprite.transform.localPosition = Vector3.zero;
			}
		}
		UISlider slider = obj.AddComponent<UISlider>();
		slider.background = background;
		slider.foreground = foreground;
		slider.thumb = thumb;
		slider.sliderValue = 1;
		return obj;
	}
}
