// Stand-in for the NGUI user-interface library, in NGUI 2 conventions: a widget's size is its
// relativeSize times its transform.localScale, and UI units are screen pixels with the origin at
// the screen centre. No art here: the atlas is a blank placeholder, every sprite one default size.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public Vector2 spriteSize = new Vector2(120, 48);
}

public class UIFont : MonoBehaviour
{
}

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Pivot pivot = Pivot.Center;
	public Color color = Color.white;
	public int depth;

	public float alpha { get { return color.a; } set { color.a = value; } }

	// The widget's size in units of its scale.
	public virtual Vector2 relativeSize { get { return new Vector2(1, 1); } }

	// Where the widget's rectangle starts from its origin, in units of its size: x to the left
	// edge (0, -0.5, -1), y down to the top edge (0, 0.5, 1).
	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)pivot;
			return new Vector2(-(p % 3) * 0.5f, (p / 3) * 0.5f);
		}
	}
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }

	public Type type = Type.Simple;
	public FillDirection fillDirection = FillDirection.Radial360;
	public float fillAmount = 1;
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;

	public void MakePixelPerfect()
	{
		transform.localScale = new Vector3(atlas.spriteSize.x, atlas.spriteSize.y, 1);
	}
}

// The printed text: each character half the font size wide, each line the font size high,
// wrapped at lineWidth pixels; the font size is the label's scale.
public class UILabel : UIWidget
{
	public UIFont font;
	public string text = string.Empty;
	public int lineWidth;
	public int lineHeight;

	public override Vector2 relativeSize
	{
		get
		{
			float size = transform.localScale.x;
			int perLine = lineWidth > 0 && size > 0 ? Mathf.Clamp((int)(lineWidth / (size * 0.5f)), 1, int.MaxValue) : int.MaxValue;
			int longest = 0, rows = 0;
			foreach (string line in text.Split('\n'))
			{
				longest = Mathf.Clamp(line.Length, longest, perLine);
				rows += line.Length == 0 ? 1 : (line.Length - 1) / perLine + 1;
			}
			return new Vector2(longest * 0.5f, rows);
		}
	}
}

public class UITexture : UIWidget
{
}

// isEnabled switches the button's collider and its sprite.
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite, hoverSprite, pressedSprite, disabledSprite;

	public bool isEnabled
	{
		get { return GetComponent<Collider>().enabled; }
		set
		{
			GetComponent<Collider>().enabled = value;
			target.spriteName = value ? normalSprite : disabledSprite;
		}
	}
}

// On a click, sends functionName to target with the button as argument.
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	public object userData;

	void OnClick()
	{
		if (target != null && !string.IsNullOrEmpty(functionName))
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UISlider : MonoBehaviour
{
	public UISprite background, foreground, thumb;
	float value = 1;

	// Fills the foreground to the value.
	public float sliderValue
	{
		get { return value; }
		set
		{
			this.value = Mathf.Clamp(value, 0, 1);
			foreground.fillAmount = this.value;
		}
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
}

public class UIRoot : MonoBehaviour
{
	public static int width { get { return Screen.width; } }
	public static int height { get { return Screen.height; } }
}

public class UICamera : MonoBehaviour
{
	// Whether an enabled button collider of an active object covers the screen point.
	public static bool Raycast(Vector3 inPos, out RaycastHit hit)
	{
		hit = new RaycastHit();
		Vector3 p = new Vector3(inPos.x - Screen.width / 2f, inPos.y - Screen.height / 2f, 0);
		foreach (BoxCollider box in FindObjectsOfType<BoxCollider>())
		{
			if (!box.enabled)
				continue;
			Vector3 scale = box.transform.lossyScale;
			Vector3 c = box.transform.position + Vector3.Scale(scale, box.center);
			Vector3 half = Vector3.Scale(scale, box.size) * 0.5f;
			if (Mathf.Abs(p.x - c.x) < Mathf.Abs(half.x) && Mathf.Abs(p.y - c.y) < Mathf.Abs(half.y))
				return true;
		}
		return false;
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab = null)
	{
		GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
}
