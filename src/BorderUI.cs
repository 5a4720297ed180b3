/*
 * Builds a screen frame of four black edge sprites plus a top-right panel that shows the player's
 * light count, and keeps that number in step with Global.lightCount. CreateUI is the entry point.
 * It instantiates the prefab and builds the counter panel once, and it rebuilds the four edges
 * whenever top is missing, so DestroyBorder followed by a later CreateUI brings the frame back
 * without a second counter. Update starts CountAnimation whenever the shown value lags the global
 * count, and the isRunning flag keeps only one animation running at a time.
 */
using UnityEngine;
using System.Collections;

public class BorderUI : MonoBehaviour {

	/// <summary>
	/// Singleton that OnDestroy clears, so the next CreateUI after the border is destroyed builds a
	/// new one.
	/// </summary>
	public static BorderUI instance;

	public UIAtlas atlas1;
	public UIFont font1;

	private UILabel light;
	/// <summary>
	/// Value the label is animating toward, not necessarily what it shows now; Update sets it as
	/// soon as an animation starts.
	/// </summary>
	private int currentLight;

	private UISprite top;
	private UISprite bottom;
	private UISprite left;
	private UISprite right;

	public static BorderUI CreateUI () {
		if (instance == null) {
			// Add this panel to Root;
			GameObject container = UIObjectInstantiator.CreateObject("Prefabs/UI/Border");
			instance = container.GetComponent<BorderUI>();
			instance.CreateCoinPanel();
		}

		// Checked separately from instance because DestroyBorder removes only the edges; once
		// Unity has destroyed them, top compares equal to null and the next call rebuilds them.
		if (instance.top == null) {
			instance.CreateBorder();
		}

		return instance;	
	}

	void CreateBorder () {
		top = DUIComponent.AddSprite(gameObject, atlas1, "frame top", -2);
		// Stretched across the full UI root width; the left and right edges below are stretched to
		// its height instead.
		top.transform.localScale = new Vector3(UIRoot.width, top.transform.localScale.y, 1);

		DUIPosition.RelativePosition(top.gameObject, null, DUIPosition.Position.Top, -0.01f, 0);

		top.color = Color.black;

		bottom = DUIComponent.AddSprite(gameObject, atlas1, "frame bottom", -2);
		bottom.transform.localScale = new Vector3(UIRoot.width, bottom.transform.localScale.y, 1);

		DUIPosition.RelativePosition(bottom.gameObject, null, DUIPosition.Position.Bottom, -0.01f, 0);

		bottom.color = Color.black;

		left = DUIComponent.AddSprite(gameObject, atlas1, "frame left", -2);
		left.transform.localScale = new Vector3(left.transform.localScale.x, UIRoot.height, 1);

		DUIPosition.RelativePosition(left.gameObject, null, DUIPosition.Position.Left, 0, -0.01f);

		left.color = Color.black;

		right = DUIComponent.AddSprite(gameObject, atlas1, "frame right", -2);
		right.transform.localScale = new Vector3(right.transform.localScale.x, UIRoot.height, 1);

		DUIPosition.RelativePosition(right.gameObject, null, DUIPosition.Position.Right, 0, -0.01f);

		right.color = Color.black;
	}

	void CreateCoinPanel () {
		GameObject container = DUIComponent.AddButton(gameObject, atlas1, "white bg", "white bg", null, string.Empty, -1);
		container.GetComponent<UIImageButton>().target.color = Color.black;

		UIButtonMessage message = container.GetComponent<UIButtonMessage>();

		DUIPosition.RelativePosition(container, null, DUIPosition.Position.TopRight, 0, 0);

		// The label starts from currentLight, which is 0 on creation, so the first Update animates
		// it up to the current count.
		UILabel label = DUIComponent.AddLabel (gameObject, font1, "" + currentLight, GameTextStyles.MAIN_NUMBER, 0);
		UISprite coin = DUIComponent.AddSprite (gameObject, atlas1, "light", -1);

		label.pivot = UIWidget.Pivot.Right;

		light = label;

		DUILayout layout = DUIComponent.CreateLayout (gameObject, DUILayout.Layout.Horizontal);

		layout.AddChild(label);
		layout.AddChild(coin);

		layout.UpdateChildrenPosition();

		// Reparented after its children are positioned so the label and coin move with the black
		// button background.
		layout.transform.parent = container.transform;

		DUIPosition.RelativePosition (layout, message, DUIPosition.Position.Right, 0, 0);
	}

	public void DestroyBorder () {
		// Destroy everything
		Destroy(top.gameObject);
		Destroy(bottom.gameObject);
		Destroy(left.gameObject);
		Destroy(right.gameObject);
	}

	void OnDestroy () {
		instance = null;
	}

	// Update is called once per frame
	void Update () {
		// Changes are ignored while an animation runs; when it ends, currentLight still differs
		// from any newer count, so the next frame starts another run toward it.
		if ((light) && Global.lightCount != currentLight && !isRunning) {
			StartCoroutine(CountAnimation(light, currentLight, Global.lightCount));
			currentLight = Global.lightCount;
		}
	}

	private bool isRunning;
	private IEnumerator CountAnimation (UILabel label, float start, float final) {
		isRunning = true;
		// Duration is a tenth of a second per unit of change, clamped to 0.1–2 s: 0 to 5 takes 0.5
		// s, while 0 to 50 and 0 to 500 both take 2 s.
		float duration = Mathf.Clamp(Mathf.Abs((final - start) / 10.0f), 0.1f, 2.0f);

		float value = start;
		float dir = (final > start)? 1 : -1;
		// Multiplying by dir makes the test work in both directions; the last frame may overshoot
		// final, so the exact value is written after the loop.
		while ((final - value) * dir > 0) {
			value += (final - start) * Time.deltaTime / duration;
			label.text = "" + (int)value;
			
			yield return 0;
		}
	
		label.text = "" + (int)final;
		isRunning = false;
	}
}
