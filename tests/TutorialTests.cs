/*
 * Tests walk the tutorial overlay by sending command strings through Run and waiting frames, then
 * checking the overlay's caption, pointer position and pointer angle. Click and Step are shared by
 * all three tests: Click sends the tutorial's ClickMe call and waits two frames, and Step asserts
 * the current state. The PlayerPrefs value "tutorial" chooses where the walk begins, and a
 * finished walk leaves it at 3.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : Game
{
    static TurMenuControl Tur { get { return Get<TurMenuControl>("Tutorial"); } }

    static void Click()
    {
        Run("call Tutorial ClickMe");
        Frames(2);
    }

    static void Step(string text, string target = null, float turn = 0)
    {
        Assert.True(Tur.gameObject.activeInHierarchy);
        Assert.Equal(text, Tur.t.text);
        // With no target, the pointer must be parked at (-1000, -1000, -1000). Otherwise it must
        // sit on the named object's position.
        Assert.Equal(target == null ? new Vector3(-1000, -1000, -1000) : Engine.Find(target).transform.position, Tur.tay.position);
        // eulerAngles.z comes back in the range 0–360, so a flipped pointer is expected as 180.
        Assert.Equal(turn, Tur.tay.eulerAngles.z);
    }

    [Fact]
    public void NewPlayerIsWalkedFromFirstFightToTheStore()
    {
        Start();
        Step("Click To Play", "PlayBt");
        Click();
        Step("Select Level", "Levelnormal1", 180);
        Click();
        Step("Click To Fight", "FightBt", 180);
        Click();
        Assert.Equal(GameStatesControl.GameState.tutorial, GameStatesControl.Instance.gameState);
        // These in-fight captions are checked by text only, so the pointer is not asserted during
        // the fight.
        foreach (var text in new[] { "Hp and exp Player", "Button control Player", "Timmer Of Level" })
        {
            Assert.Equal(text, Tur.t.text);
            Click();
        }
        Assert.False(Tur.gameObject.activeSelf);
        Assert.Equal(GameStatesControl.GameState.playing, GameStatesControl.Instance.gameState);
        // Winning and going home resumes the tutorial at its upgrade part.
        Run("call UI WinCall");
        Run("call GameManager Home");
        Frames(2);
        Step("", "UpgradeBt");
        Click();
        Step("Upgrade To Strong");
        Click();
        Step("Upgrade By Gold", "GoldBt");
        Click();
        Step("Upgrade By GEm", "GemBt", 180);
        Click();
        Step("", "SkillBt");
        // The gem purchase one step earlier could not be paid, so the OutOff popup is already up.
        Assert.True(Engine.Find("OutOff").activeSelf);
        Click();
        Step("Skill To Strong");
        Click();
        Step("Upgrade By Gold", "SkillGoldBt");
        Click();
        Step("Upgrade By GEm", "SkillGemBt", 180);
        Click();
        Step("", "StoreBt", 180);
        Click();
        Step("Store Can buy Gold and Gem", null, 180);
        Assert.True(Engine.Find("GoldTab").activeInHierarchy);
        Click();
        Assert.False(Tur.gameObject.activeSelf);
        // One attack upgrade and one skill level were bought, 30 gold is left, and the tutorial is
        // marked finished.
        Assert.Equal((1f, 1, 30f, 3), (PlayerPrefs.GetFloat("attacks"), PlayerPrefs.GetInt("skill1"), PlayerPrefs.GetFloat("gold"), PlayerPrefs.GetInt("tutorial")));
    }

    [Fact]
    public void FinishedTutorialNeverShowsAgain()
    {
        // A value of 3 makes the stage start straight in the playing state, and the menu shows no
        // overlay.
        PlayerPrefs.SetInt("tutorial", 3);
        Start("mapnormal1");
        Assert.Equal(GameStatesControl.GameState.playing, GameStatesControl.Instance.gameState);
        Run("load Menu");
        Frames(2);
        Assert.False(Tur.gameObject.activeSelf);
    }

    [Fact]
    public void UnaffordablePurchasesShowThePopupAndTheTutorialGoesOn()
    {
        // Starting at 2 begins the walk at the upgrade part, with the first skill unlocked but
        // nothing affordable.
        PlayerPrefs.SetInt("tutorial", 2);
        PlayerPrefs.SetInt("levelnv", 2);
        PlayerPrefs.SetInt("ulskill1", 1);
        Start();
        // The ten clicks follow the same steps as the first test. Entries 3, 4, 7 and 8 are the
        // gold and gem purchases, and each of them opens the popup.
        foreach (var buys in new[] { false, false, true, true, false, false, true, true, false, false })
        {
            // The popup is reset before each click, so each entry reflects only that click.
            Run("active OutOff off");
            Click();
            Assert.Equal(buys, Engine.Find("OutOff").activeSelf);
        }
        Assert.False(Tur.gameObject.activeSelf);
        Assert.Equal((0f, 0, 3), (PlayerPrefs.GetFloat("attacks"), PlayerPrefs.GetInt("skill1"), PlayerPrefs.GetInt("tutorial")));
    }
}
