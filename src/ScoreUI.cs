/*
 * Builds the end-of-level results screen and does the bookkeeping that goes with it. ShowUI first
 * credits the light reward, stores a new best score for the level, submits to the leaderboard and
 * saves preferences, then draws a four-row results table and up to three buttons whose userData
 * index selects the action in OnButtonPressed. Rows are animated in one after another, the buttons
 * bounce in after about three seconds, and an interstitial ad is requested four seconds after the
 * screen is built. Sharing logs in to Facebook only when needed, then posts a feed story with the
 * level and score.
 */
using Facebook;
using UnityEngine;

public class ScoreUI : MonoBehaviour
{
    /// <summary>
    /// Assigned in CreateUI and cleared in OnDestroy, so CreateUI builds at most one results screen
    /// at a time.
    /// </summary>
    public static ScoreUI instance;

    public UIAtlas atlas1;
    public UIFont font1;

    void Start()
    {
        // Sets the revive price back to 1, because ReviveUI doubles its static price after each
        // paid revive.
        ReviveUI.lightsForRevive = 1;
        // Lowers the background music to half volume while results are shown.
        AudioController.BackgroundMusicVolume(.5f);
    }

    void OnDestroy()
    {
        instance = null;
    }

    public static ScoreUI CreateUI()
    {
        if (instance == null)
        {
            var gameObject = UIObjectInstantiator.CreateObject("Prefabs/UI/Score");
            instance = gameObject.GetComponent<ScoreUI>();
            instance.ShowUI();
        }
        return instance;
    }

    public void ShowUI()
    {
        var shineSprite = DUIComponent.AddSprite(gameObject, atlas1, "shine", 0);
        DUIAnimation.ScaleFromTo(shineSprite, 1, new Vector3(Screen.height * .9f, Screen.height * .9f, 1), new Vector3(Screen.height, Screen.height, 1), Easing.Exponential.easeOut);

        var tempSprite = DUIComponent.AddSprite(gameObject, atlas1, "white bg");
        tempSprite.gameObject.SetActive(false);
        // Sizes are multiples of the hidden template sprite's default scale: the panel is 2 by 5
        // units of it, and the rows are slightly narrower.
        var backgroundSize = new Vector2(tempSprite.transform.localScale.x * 2, tempSprite.transform.localScale.y * 5);
        var buttonSize = new Vector2(tempSprite.transform.localScale.x * 1.9f, tempSprite.transform.localScale.y);
        var buttonSize1 = new Vector2(tempSprite.transform.localScale.x * 1.8f, tempSprite.transform.localScale.y);

        var background = DUIComponent.AddButton(gameObject, atlas1, "white bg", "white bg", null, string.Empty, 0, backgroundSize);
        background.GetComponent<UIImageButton>().target.color = Color.black;
        background.GetComponent<Collider>().enabled = false;

        // These labels pair by index with contentCells below, one row each.
        var labelContents = new string[] { "LEVEL " + LevelController.currentLevel, "LIGHTS REWARDED", "SCORE", "BEST SCORE" };
        // A failed level earns 0 lights; a cleared one looks up the reward at currentLevel - 1, so
        // with currentLevel 3 it reads LevelReward(2).
        var lightCount = LevelController.instance.isLevelCleared ? LevelController.LevelReward(LevelController.currentLevel - 1) : 0;
        Global.lightCount += lightCount;
        PlayerPrefs.SetInt("Lights", Global.lightCount);
        // The best score is kept per level under "Score" plus the level number and is only
        // replaced by a higher one: stored 120 and scored 150 gives 150, while scored 90 leaves
        // 120.
        if (PlayerPrefs.GetInt("Score" + LevelController.currentLevel, 0) < LevelController.instance.Score)
        {
            PlayerPrefs.SetInt("Score" + LevelController.currentLevel, LevelController.instance.Score);
        }
        // The fourth cell is read after the update above, so it already shows a new best.
        var contentCells = new string[] { LevelController.instance.isLevelCleared ? "Completed" : "Failed", "" + lightCount, "" + LevelController.instance.Score, "" + PlayerPrefs.GetInt("Score" + LevelController.currentLevel) };
        Global.SaveScoreOnLeaderBoard();
        PlayerPrefs.SetInt("FTP", 1);
        // One Save covers the lights, best score and flag written above.
        PlayerPrefs.Save();

        var stackLayout = DUIComponent.CreateLayout(gameObject, DUILayout.Layout.Vertical, 0f);
        var rows = new GameObject[4];
        for (var i = 0; i < 4; ++i)
        {
            var elementButton = DUIComponent.AddButton(gameObject, atlas1, "white bg", "white bg", null, string.Empty, 0, buttonSize);
            var rowMessage = elementButton.GetComponent<UIButtonMessage>();

            var titleText = DUIComponent.AddLabel(gameObject, font1, labelContents[i], GameTextStyles.MAIN_BLACK);
            var valueText = DUIComponent.AddLabel(gameObject, font1, contentCells[i], GameTextStyles.MAIN_BLACK);
            valueText.pivot = UIWidget.Pivot.Right;

            var layout = DUIComponent.CreateLayout(gameObject, DUILayout.Layout.Horizontal, 0f);
            layout.maxSize = buttonSize1;
            layout.AddChild(titleText);
            layout.AddChild(valueText);
            layout.UpdateChildrenPosition();
            layout.transform.parent = elementButton.transform;
            layout.RelativePosition(rowMessage, DUIPosition.Position.FromCenter);

            stackLayout.AddChild(elementButton);
            rows[i] = elementButton;
        }
        stackLayout.UpdateChildrenPosition();
        stackLayout.transform.parent = background.transform;
        stackLayout.transform.localPosition = Vector3.zero;

        // The index in this array becomes each button's userData: 0 is next or retry, 1 share, 2
        // main menu. A failed level leaves slot 1 empty and skips it, so main menu keeps userData
        // 2.
        var buttonNames = new string[] { LevelController.instance.isLevelCleared ? "NEXT" : "RETRY", LevelController.instance.isLevelCleared ? "SHARE" : string.Empty, "MAIN MENU" };
        var buttonLayout = DUIComponent.CreateLayout(gameObject, DUILayout.Layout.Horizontal, 0f);
        for (var i = 0; i < buttonNames.Length; ++i)
        {
            if(string.IsNullOrEmpty(buttonNames[i]))
                continue;
            var startButton = DUIComponent.AddButton(gameObject, atlas1, "button brown", "button grey", gameObject, "OnButtonPressed", 0);
            var buttonMsg = startButton.GetComponent<UIButtonMessage>();
            buttonMsg.userData = i;
            var startButtonLabel = DUIComponent.AddLabel(gameObject, font1, buttonNames[i], GameTextStyles.MAIN_BUTTON);
            startButtonLabel.transform.parent = startButton.transform;
            startButtonLabel.RelativePosition(buttonMsg, DUIPosition.Position.FromCenter);

            buttonLayout.AddChild(startButton);

            // Delays follow the array index, not the visible position: 3.0, 3.1 and 3.2 seconds
            // for indices 0, 1 and 2.
            DUIAnimation.ScaleFromTo(startButton, 1, Vector3.zero, Vector3.one, Easing.Bounce.easeOut, UITweener.Style.Once, (i * .1f) + 3);
            startButton.transform.localScale = Vector3.zero;
        }
        buttonLayout.UpdateChildrenPosition();

        var mainLayout = DUIComponent.CreateLayout(gameObject, DUILayout.Layout.Vertical, 0f);
        mainLayout.AddChild(background);
        mainLayout.AddChild(buttonLayout);
        mainLayout.UpdateChildrenPosition();

        for (var i = 0; i < rows.Length; ++i)
        {
            var to = rows[i].transform.localPosition;
            // Each row is moved two screen heights down, and that point goes to PositionFrom, with
            // delays of 1, 1.5, 2 and 2.5 seconds for rows 0 to 3.
            to.y -= 2 * Screen.height;
            DUIAnimation.PositionFrom(rows[i], 1, to, Easing.Exponential.easeOut, UITweener.Style.Once, 1 + i * .5f);
            rows[i].transform.localPosition = to;
        }
        DUIAnimation.ScaleFromTo(background, 1, new Vector3(.7f, .7f, 1), Vector3.one, Easing.Bounce.easeOut);
        background.transform.localScale = Vector3.zero;

        // The ad is requested four seconds after the screen is built, close to when the buttons
        // finish appearing.
        Invoke("ShowAd", 4);
    }

    private void OnButtonPressed(GameObject sender)
    {
        switch ((int)sender.GetComponent<UIButtonMessage>().userData)
        {
            case 0:

                // NEXT raises currentLevel before the current scene reloads; RETRY reloads it with
                // the level unchanged.
                if (LevelController.instance.isLevelCleared)
                {
                    LevelController.currentLevel += 1;
                }
                Application.LoadLevel(Application.loadedLevel);
                Destroy(gameObject);
                break;
            case 1:

                if (FB.IsLoggedIn)
                {
                    // FbLoggedIn never reads its argument, so passing null here posts the story
                    // directly.
                    this.FbLoggedIn(null);
                }
                else
                {
                    // Requests these permissions and passes FbLoggedIn as the callback, which
                    // posts the story without reading the login result.
                    FB.Login("email,publish_actions,user_friends", FbLoggedIn);
                }

                break;
            case 2:

                Application.LoadLevel("Menu");
                Destroy(gameObject);
                break;
        }
    }

    void ShowAd()
    {
        DAdController.ShowInterstitial();
    }

    void FbLoggedIn(FBResult result)
    {
        // The story text is built from the current level number and this run's score.
        FB.Feed(string.Empty
                    , "https://play.google.com/store/apps/details?id=com.mineto.DontFear"
                    , "Dont Fear"
                    , "Level Cleared"
                    , "I just cleared level " + LevelController.currentLevel + " with score of " + LevelController.instance.Score + ". Can you do it?"
                    , "https://images.example/icon_256_x_256.png"
                    );
    }
}
