/*
 * Shows a revive offer after the player dies: one panel with a title, a five-second countdown bar
 * and a button priced in lights. CreateUI spawns the prefab once and builds the widgets through
 * ShowUI, and Update drains the timer until it reaches zero, then reports the level as failed and
 * removes the panel. Pressing the button either spends lights, doubles the next price, saves the
 * balance and resumes play, or, when the balance is too low, opens the purchase screen, whose
 * callback reopens this offer.
 */
using System;
using UnityEngine;

public class ReviveUI : MonoBehaviour
{
    /// <summary>
    /// Assigned in CreateUI and cleared in OnDestroy, so CreateUI builds at most one offer at a
    /// time.
    /// </summary>
    public static ReviveUI instance;

    public UIAtlas atlas1;
    public UIFont font1;

    private UISlider bar;

    /// <summary>
    /// Price of the next revive, shared by every offer in a run: it doubles after each paid revive
    /// (1, 2, 4, ...) and ScoreUI.Start sets it back to 1.
    /// </summary>
    public static int lightsForRevive = 1;
    /// <summary>
    /// Seconds left before the offer expires; Update divides it by 5 to fill the bar, so a new
    /// start value needs that divisor changed too.
    /// </summary>
    private float timer = 5;

    void Start()
    {
        // Holds gameplay in the Over state while the offer is up; a paid revive switches it back
        // to Play.
        GameState.state = GameState.States.Over;
    }

    void OnDestroy()
    {
        instance = null;
    }

    public static ReviveUI CreateUI()
    {
        // A second call while an offer exists returns that offer instead of building another.
        if (instance == null)
        {
            var gameObject = UIObjectInstantiator.CreateObject("Prefabs/UI/Revive");
            instance = gameObject.GetComponent<ReviveUI>();
            instance.ShowUI();
        }
        return instance;
    }

    public void ShowUI()
    {
        var shineSprite = DUIComponent.AddSprite(gameObject, atlas1, "shine", 0);
        DUIAnimation.ScaleFromTo(shineSprite, 1, new Vector3(Screen.height * .9f, Screen.height * .9f, 1), new Vector3(Screen.height, Screen.height, 1), Easing.Exponential.easeOut);

        // Hidden template whose default scale is read only to size the panel, button and bar as
        // multiples of it.
        var tempSprite = DUIComponent.AddSprite(gameObject, atlas1, "white bg");
        tempSprite.gameObject.SetActive(false);
        var backgroundSize = new Vector2(tempSprite.transform.localScale.x * 1.3f, tempSprite.transform.localScale.y * 4);
        var buttonSize = new Vector2(tempSprite.transform.localScale.x * 1.1f, tempSprite.transform.localScale.y);

        var background = DUIComponent.AddButton(gameObject, atlas1, "white bg", "white bg", null, string.Empty, 0, backgroundSize);
        background.GetComponent<UIImageButton>().target.color = Color.black;
        // With its collider off, the background button cannot take clicks.
        background.GetComponent<Collider>().enabled = false;

        var title = DUIComponent.AddLabel(gameObject, font1, "REVIVE NOW", GameTextStyles.MAIN_DESCRIPTION);
        title.lineWidth = (int)(backgroundSize.x * .95f);
        title.pivot = UIWidget.Pivot.Top;
        title.transform.parent = background.transform;
        title.gameObject.RelativePosition(background, DUIPosition.Position.Top, .15f);

        var barSize = new Vector2(tempSprite.transform.localScale.x * 1f, tempSprite.transform.localScale.y / 3);
        var bgSprite = DUIComponent.AddSprite(gameObject, atlas1, "white bg", 0, barSize);
        bgSprite.type = UIBasicSprite.Type.Simple;
        bgSprite.color = Color.gray;
        var fgSprite = DUIComponent.AddSprite(gameObject, atlas1, "white bg", 0, barSize);
        fgSprite.type = UIBasicSprite.Type.Filled;
        fgSprite.fillDirection = UIBasicSprite.FillDirection.Horizontal;

        var slider = DUIComponent.AddSlider(gameObject, bgSprite, fgSprite, null);
        slider.transform.parent = background.transform;
        slider.RelativePosition(background, DUIPosition.Position.Bottom, .4f);
        bar = slider.GetComponent<UISlider>();

        var buttonPower = DUIComponent.AddButton(gameObject, atlas1, "button brown", "button grey", gameObject, "OnButtonPressed", 0, buttonSize);
        var button = buttonPower.GetComponent<UIButtonMessage>();
        button.userData = 0;
        buttonPower.transform.parent = background.transform;
        buttonPower.RelativePosition(background, DUIPosition.Position.Bottom, .03f);
        var lightSprite = DUIComponent.AddSprite(gameObject, atlas1, "light", 0);
        var lightsLabel = DUIComponent.AddLabel(gameObject, font1, "" + lightsForRevive, GameTextStyles.MAIN_BUTTON);
        var lightLayout = DUIComponent.CreateLayout(gameObject, DUILayout.Layout.Horizontal, -lightSprite.transform.localScale.x * .0f);
        lightLayout.AddChild(lightSprite);
        lightLayout.AddChild(lightsLabel);
        lightLayout.UpdateChildrenPosition();
        lightLayout.transform.parent = buttonPower.transform;
        lightLayout.gameObject.RelativePosition(background, DUIPosition.Position.FromCenter);
        DUIAnimation.ScaleFromTo(background, 1, Vector3.zero, Vector3.one, Easing.Bounce.easeOut);
        // Zero scale keeps the panel invisible until the bounce tween grows it to full size.
        background.transform.localScale = Vector3.zero;
    }

    private void OnButtonPressed(GameObject sender)
    {
        // Example: with 3 lights and a price of 2, the balance drops to 1 and the next revive
        // costs 4.
        if (Global.lightCount >= lightsForRevive)
        {
            Global.lightCount -= lightsForRevive;
            lightsForRevive *= 2;

            PlayerPrefs.SetInt("Lights", Global.lightCount);
            // DontRequireReceiver keeps SendMessage from raising an error when no component on the
            // player handles Reset.
            PlayerController.instance.gameObject.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
            GameState.state = GameState.States.Play;
            PlayerPrefs.Save();
            Destroy(gameObject);
        }
        else
        {
            // When the purchase screen runs this callback, CreateUI builds a fresh offer with a
            // new five-second timer, because OnDestroy has cleared instance by then.
            InAppPurchaseUI.CreateUI(() => { CreateUI(); });
            Destroy(gameObject);
        }
    }

    void Update()
    {
        // Once the countdown runs out, the level controller records the failure and the panel
        // removes itself.
        if (timer <= 0)
        {
            LevelController.instance.LevelFailed();
            Destroy(gameObject);
        }
        else
        {
            timer -= Time.deltaTime;
            if (bar)
            {
                // Example: with 3 seconds left, the bar shows 3 / 5 = 0.6.
                bar.sliderValue = timer / 5;
            }
        }
    }
}
