/*
 * Builds the two rows of small buttons on the main menu: the right row rates the app and opens two
 * leaderboards, and the left row toggles sound, opens the credits and opens a social page. Every
 * button sends OnButtonPressed with a userData index from 0 to 5, which the switch maps to its
 * action. Each row starts 2000 units off screen to its own side and slides in after a 0.2-second
 * delay. musicIcon keeps the sound sprite so the toggle can swap its image.
 */
using UnityEngine;

public class SocialMenuUI : MonoBehaviour
{
    /// <summary>
    /// Assigned in CreateUI and cleared in OnDestroy, so CreateUI builds at most one menu.
    /// </summary>
    public static SocialMenuUI instance;

    public UIAtlas atlas1;
    public UIFont font1;
    /// <summary>
    /// Set by ShowUI to the first sprite of the left row, which case 3 updates.
    /// </summary>
    private UISprite musicIcon;


    void Start()
    {
    }

    void OnDestroy()
    {
        instance = null;
    }

    public static SocialMenuUI CreateUI()
    {
        if (instance == null)
        {
            var gameObject = UIObjectInstantiator.CreateObject("Prefabs/UI/SocialMenu");
            instance = gameObject.GetComponent<SocialMenuUI>();
            instance.ShowUI();
        }
        return instance;
    }

    public void ShowUI()
    {

        var layout = DUIComponent.CreateLayout(gameObject, DUILayout.Layout.Horizontal, 0f);
        // The two leaderboard buttons share a sprite and are told apart by the badge at the same
        // index; index 0 gets no badge, so its empty name is never used.
        var spriteNames = new string[] { "rateapp", "leaderboard", "leaderboard"};
        var badgeNames = new string[] { "", "fb", "g+"};

        for (var i = 0; i < 3; ++i)
        {
            var button = DUIComponent.AddButton(gameObject, atlas1, "small button brown", "small button grey", gameObject, "OnButtonPressed", 0);
            // The right row uses userData 0 to 2.
            button.GetComponent<UIButtonMessage>().userData = i;

            var sprite = DUIComponent.AddSprite(gameObject, atlas1, spriteNames[i], 1);
            sprite.transform.parent = button.transform;
            sprite.RelativePosition(button.GetComponent<UIButtonMessage>(), DUIPosition.Position.FromCenter);

            if (i > 0)
            {
                var badge = DUIComponent.AddSprite(gameObject, atlas1, badgeNames[i], 1);
                badge.transform.parent = button.transform;
                // The badge sits in the top-left corner, inset by 10 percent each way.
                badge.RelativePosition(button.GetComponent<UIButtonMessage>(), DUIPosition.Position.TopLeft, .1f, .1f);
            }

            layout.AddChild(button);
        }

        layout.UpdateChildrenPosition();
        // Anchors the row to the bottom-right corner with 5 percent margins.
        layout.gameObject.RelativePosition(null, DUIPosition.Position.BottomRight, .05f, .05f);

        DUIAnimation.PositionFrom(layout, 1, layout.transform.localPosition + Vector3.right * 2000, Easing.Exponential.easeOut, UITweener.Style.Once, .2f);
        // Pushing the row 2000 units right hides it until the slide-in starts.
        layout.transform.position += Vector3.right * 2000;

        layout = DUIComponent.CreateLayout(gameObject, DUILayout.Layout.Horizontal, 0f);
        // The first icon reflects the current music setting when the menu is built.
        var secondRowSpriteNames = new string[] { AudioController.IsMusic ? "sound on" : "sound off", "credits", "FB button" };
        for (var i = 0; i < 3; ++i)
        {
            var button = DUIComponent.AddButton(gameObject, atlas1, "small button brown", "small button grey", gameObject, "OnButtonPressed", 0);
            // Offsetting by 3 gives the left row userData 3 to 5, so one switch serves both rows.
            button.GetComponent<UIButtonMessage>().userData = i + 3;

            var sprite = DUIComponent.AddSprite(gameObject, atlas1, secondRowSpriteNames[i], 1);
            sprite.transform.parent = button.transform;
            sprite.RelativePosition(button.GetComponent<UIButtonMessage>(), DUIPosition.Position.FromCenter);

            if (i == 0)
            {
                musicIcon = sprite;
            }

            layout.AddChild(button);
        }

        layout.UpdateChildrenPosition();
        layout.gameObject.RelativePosition(null, DUIPosition.Position.BottomLeft, .05f, .05f);

        DUIAnimation.PositionFrom(layout, 1, layout.transform.localPosition - Vector3.right * 2000, Easing.Exponential.easeOut, UITweener.Style.Once, .2f);
        // Mirrors the right row: this row starts 2000 units to the left and slides in.
        layout.transform.position -= Vector3.right * 2000;
    }

    private void OnButtonPressed(GameObject sender)
    {
        switch ((int)sender.GetComponent<UIButtonMessage>().userData)
        {
            case 0:
                Application.OpenURL("market://details?id=com.mineto.DontFear");
                break;
            case 1:
                Global.ShowLeaderBoard(0);
                break;
            case 2:
                Global.ShowLeaderBoard(1);
                break;
            case 3:
                // Music and sound both take the inverse of the music flag, so music on and sound
                // off turns both off.
                AudioController.IsMusic = AudioController.IsSound = !AudioController.IsMusic;
                musicIcon.spriteName = AudioController.IsMusic ? "sound on" : "sound off";
                // Only the music flag is stored, as 1 or 0 under "IsMusic"; nothing calls
                // PlayerPrefs.Save here.
                PlayerPrefs.SetInt("IsMusic", AudioController.IsMusic ? 1 : 0);
                break;
            case 4:

                CreditsUI.CreateUI();
                break;
            case 5:

                // Opens the page in the installed app when it is present, otherwise in the
                // browser.
                if(GameNewsFeed.IsPackageInstalled("com.facebook.katana"))
                {
                    Application.OpenURL("fb://page/000000000000000");
                }
                else
                {
                    Application.OpenURL("https://www.facebook.com/mineto.dontfear");
                }
                break;
        }
    }
}
