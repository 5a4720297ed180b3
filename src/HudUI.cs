/*
 * Runs the in-game heads-up display and turns screen input into player controls. CreateUI builds
 * the HUD once and calls CreateButtons, which sets up the attack button, a radial cooldown circle,
 * a full-screen black overlay and a pause button. CreatePanels adds a column of caption and value
 * labels, and the value labels stay reachable through panels. While enable is true, Update drains
 * the cooldown circle each frame, slowly darkens the overlay and sets or clears PlayerController's
 * jump and attack keys from the first touch or the left mouse button.
 */
using UnityEngine;
using System ;

public class HudUI : MonoBehaviour
{
	public static HudUI instance ;
	
	public UIAtlas atlas1 ;
	public UIFont font1 ;
	public UITexture blackEffect ;
	
	/// <summary>
	/// Value labels from CreatePanels, one per name and in the same order. Each starts at 0 and is
	/// right-pivoted so that callers can update the number.
	/// </summary>
	public UILabel[] panels ;
	
	private UILabel message ;
	private GameObject attackButton ;
	private GameObject pauseButton ;
	private UISprite circle ;
	/// <summary>
	/// Seconds the cooldown circle takes to drain from full to empty; SetAttackTime changes it.
	/// </summary>
	private float attackTime = 3.0f ;
	
	/// <summary>
	/// ButtonVisibility(false) clears this when pausing. While it is false, Update returns at once,
	/// which freezes the cooldown, the overlay and input handling.
	/// </summary>
	public bool enable = true ;
	public static HudUI CreateUI() {
		if(instance == null) {
			GameObject obj = UIObjectInstantiator.CreateObject("Prefabs/UI/Hud");
			instance = obj.GetComponent<HudUI>() ;
			instance.CreateButtons();
		}
		return instance;
	}
	
	public void CreatePanels(string[] names) {
		
		panels = new UILabel[names.Length] ;
		
		DUILayout layoutPanel = DUIComponent.CreateLayout(gameObject,DUILayout.Layout.Vertical) ;
		
		for(int i=0 ; i < names.Length; i++) {
			
			GameObject bpanel = DUIComponent.AddButton(gameObject,atlas1,"button grey","button grey"
					,null,string.Empty,-1);
			bpanel.GetComponent<UIImageButton>().target.color = Color.black ;
			Vector3 scale = bpanel.GetComponent<UIImageButton>().target.transform.localScale ;
			// Each panel background is stretched to 1.4 times its width and 0.7 times its height,
			// and its labels are limited to 95% of that width.
			scale.x *= 1.4f ;
			scale.y *= 0.7f ;
			bpanel.GetComponent<UIImageButton>().target.transform.localScale = scale ;
			
			UIButtonMessage button = bpanel.GetComponent<UIButtonMessage>();
			UILabel label = DUIComponent.AddLabel(gameObject,font1,names[i],GameTextStyles.MAIN_DESCRIPTION,0) ;
			panels[i] = DUIComponent.AddLabel(gameObject,font1,"0",GameTextStyles.MAIN_NUMBER,0) ;
			panels[i].pivot = UIWidget.Pivot.Right ;
			DUILayout layoutLabel = DUIComponent.CreateLayout(gameObject,DUILayout.Layout.Horizontal);
			layoutLabel.AddChild(label);
			layoutLabel.AddChild(panels[i]);
			layoutLabel.maxSize = new Vector2(bpanel.GetComponent<UIImageButton>().target.transform.localScale.x*0.95f
						,bpanel.GetComponent<UIImageButton>().target.transform.localScale.y) ;
			layoutLabel.UpdateChildrenPosition();
			
			layoutLabel.transform.parent = bpanel.transform ;
			DUIPosition.RelativePosition(layoutLabel,button,DUIPosition.Position.FromCenter);
			
			layoutPanel.AddChild(bpanel);
		}
		layoutPanel.UpdateChildrenPosition();
		DUIPosition.RelativePosition(layoutPanel.gameObject,null,DUIPosition.Position.TopLeft);	
	}
	
	public void ShowMessage(string msg) {
		message = DUIComponent.AddLabel(gameObject,font1,msg,GameTextStyles.MAIN_BUTTON,0) ;
		DUIPosition.RelativePosition(message.gameObject,null,DUIPosition.Position.Top,0.2f) ;
		Destroy(message,5.0f);
	}
	
	void OnDestroy() {
		instance = null ;
	}
	
	public void CreateButtons() {
		attackButton = DUIComponent.AddButton(gameObject,atlas1,"attack button","attack button"
							,gameObject,"OnButtonPressed",-1);
		DUIPosition.RelativePosition(attackButton,null,DUIPosition.Position.BottomLeft,0.05f,0.05f);
		
		circle = DUIComponent.AddSprite(gameObject,atlas1,"white circle",-1);
		DUIPosition.RelativePosition(circle.gameObject,null,DUIPosition.Position.Bottom,0.05f);
		
		circle.type = UISprite.Type.Filled ;
		circle.fillAmount = 0.0f ;
		
		// The overlay covers the whole UI root and starts fully transparent.
		blackEffect.transform.localScale = new Vector3(UIRoot.width,UIRoot.height,1.0f) ;
		blackEffect.alpha = 0.0f ;
		
		pauseButton = DUIComponent.AddButton(gameObject,atlas1,"pause","pause",gameObject,"OnPauseButton",-1);
		DUIPosition.RelativePosition(pauseButton,null,DUIPosition.Position.Top,0,0.0f);
	}
	
	public void OnButtonPressed(GameObject sender) {
		PlayerController.instance.attackKey = true ;
		attackButton.gameObject.SetActive(false);
		// Pressing attack hides the attack button and fills the circle, which Update then drains
		// over attackTime seconds.
		circle.fillAmount = 1.0f ;
	}
	
	public void OnPauseButton(GameObject sender) {
		ButtonVisibility(false);
		PauseUI.CreateUI();
	}
	
	public void ButtonVisibility(bool isShow) {
		attackButton.gameObject.SetActive(isShow);
		enable = isShow ;
		pauseButton.gameObject.SetActive(isShow) ;
	}
	
	public static void BlackEffectMinus() {
		if(instance) {
			// Lightens the overlay by 0.3, against the 0.05 per second it gains in Update. It does
			// nothing when no HUD exists.
			instance.blackEffect.alpha -= 0.3f ;
		}
	}
	
	public void SetAttackTime(float attackTime) {
		this.attackTime = attackTime ;
	}
	
	void Update ()
	{		
		if(!enable ) {
			return ;
		}
		
		if(circle.fillAmount > 0) {
			// Example: with attackTime 3, the circle goes from 1 to 0 over 3 seconds of unpaused
			// frames.
			circle.fillAmount -= Time.deltaTime/attackTime ;
		}
		
		blackEffect.alpha += Time.deltaTime*0.05f ;
		// At 0.05 per second, a clear overlay reaches the cap of 1 after 20 seconds.
		blackEffect.alpha = Mathf.Min(blackEffect.alpha,1.0f) ;
		
		if(Input.touchCount > 0) {
			Touch touch = Input.touches[0];
			if(touch.phase == TouchPhase.Began) {
				Vector2 pos = touch.position ;
				RaycastHit hitInfo ;
				// A tap that hits a UI collider, such as the attack button, does not trigger a
				// jump.
				if(!UICamera.Raycast(pos,out hitInfo)) {
					PlayerController.instance.jumpKey = true ;
				}
			}
			else if(touch.phase == TouchPhase.Ended) {
				PlayerController.instance.jumpKey = false ;
				PlayerController.instance.attackKey = false ;
			}
		}
		else {
			// The mouse is read only when there are no touches, so a touch does not also run these
			// branches.
			if(Input.GetMouseButtonDown(0)) {
				Vector2 pos = new Vector2(Input.mousePosition.x,Input.mousePosition.y) ;
				RaycastHit hitInfo ;
				if(!UICamera.Raycast(pos,out hitInfo)) {
					PlayerController.instance.jumpKey = true ;
				}
			}
			else if(Input.GetMouseButtonUp(0)) {
				PlayerController.instance.jumpKey = false ;
				PlayerController.instance.attackKey = false ;
			}
		}
	}
}
