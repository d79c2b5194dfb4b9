/*
 * Drives the level-select screen through console commands on a fresh install. Each test seeds
 * PlayerPrefs and calls SelectLevel and level-button methods by object name. It then checks which
 * groups, arrows, modes and notices are active and what the star and popup labels read. Some tests
 * change PlayerPrefs midway to show when the screen rereads them.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelSelectTests : Game
{
    /// <summary>
    /// activeInHierarchy makes an object under an inactive parent count as hidden.
    /// </summary>
    static bool Shown(string name) { return Engine.Find(name).activeInHierarchy; }

    static string Stars() { return Get<StartUiControl>("Stars").t.text; }

    [Fact]
    public void OpensTheSavedGroupAndWalksGroupsWithTheirStars()
    {
        // With map 23 saved as the last one played, group 3 opens. Its 5/30 is the sum of the star
        // keys for normal 21 and 28 (3 + 2), while the key for 41 counts only in group 5.
        PlayerPrefs.SetString("selectmap", "mapnormal23");
        PlayerPrefs.SetInt("countStarnormal21", 3);
        PlayerPrefs.SetInt("countStarnormal28", 2);
        PlayerPrefs.SetInt("countStarnormal41", 3);
        Start();
        Run("call SelectLevel Active");
        Assert.True(Shown("normalGroup3") && Shown("Next") && Shown("Previous"));
        Assert.Equal("5/30", Stars());
        Run("call SelectLevel Next");
        Run("call SelectLevel Next");
        Assert.True(Shown("normalGroup5"));
        Assert.False(Shown("Next") || Shown("normalGroup3"));
        Assert.Equal("3/30", Stars());
        // Four presses reach group 1; the fifth must leave it there with Previous hidden.
        for (int i = 0; i < 5; i++) Run("call SelectLevel Previous");
        Assert.True(Shown("normalGroup1") && Shown("Next"));
        Assert.False(Shown("Previous"));
        Assert.Equal("0/30", Stars());
    }

    [Fact]
    public void ReopenedOnAnEndGroupShowsTheArrowThatLeavesIt()
    {
        PlayerPrefs.SetString("selectmap", "mapnormal1");
        Start();
        Run("call SelectLevel Active");
        for (int i = 0; i < 4; i++) Run("call SelectLevel Next");
        // Reopening ignores the group that was left open and lands on the saved map's group, which
        // is group 1 here.
        Run("call SelectLevel deActive");
        Run("call SelectLevel Active");
        Assert.True(Shown("Next") && !Shown("Previous"));
        // A new saved map takes effect only on reopening: the Previous presses stay on group 1,
        // and the reopen then shows group 5.
        PlayerPrefs.SetString("selectmap", "mapnormal45");
        for (int i = 0; i < 4; i++) Run("call SelectLevel Previous");
        Run("call SelectLevel deActive");
        Run("call SelectLevel Active");
        Assert.True(Shown("Previous") && !Shown("Next"));
    }

    [Fact]
    public void LockedModesShowTheirNotice()
    {
        PlayerPrefs.SetInt("countStarhard1", 3);
        Start();
        Run("call SelectLevel Active");
        for (int mode = 1; mode <= 3; mode++)
        {
            // Each locked mode shows notice number mode - 1 and keeps the normal panel; mode -1,
            // easy, needs no unlock key.
            Run("call SelectLevel OpenMode " + mode);
            Assert.True(Shown("Notice" + (mode - 1)));
            Assert.True(Shown("normalMode"));
        }
        Run("call SelectLevel OpenMode -1");
        Assert.True(Shown("easyMode") && Shown("easyGroup1"));
        PlayerPrefs.SetInt("unlocklevelhard", 1);
        Run("call SelectLevel OpenMode 1");
        Assert.True(Shown("hardMode"));
        Assert.False(Shown("easyMode"));
        Assert.Equal("HARD", Get<SelectLevelControl>("SelectLevel").nameMode.text);
        Assert.Equal("3/30", Stars());
    }

    [Fact]
    public void LevelButtonOpensItsPopupOnlyOnceUnlocked()
    {
        // Level 4 is past the unlock and opens no popup. The map 3 star keys for missions 1 and 3
        // light only the first and third popup stars.
        PlayerPrefs.SetInt("unlocklevelnormal", 3);
        PlayerPrefs.SetInt("countStarmapnormal3-1", 1);
        PlayerPrefs.SetInt("countStarmapnormal3-3", 1);
        Start();
        Run("call SelectLevel Active");
        Run("call Levelnormal4 ClickMe");
        Assert.False(Shown("LevelPopUp"));
        Run("call Levelnormal3 ClickMe");
        var popUp = Get<PopUpSlLevelControl>("LevelPopUp");
        Assert.Equal(("LEVEL 1-3", "+ 130 GOLD", "+ 145 EXP"), (popUp.txtLevel.text, popUp.goldreward.text, popUp.expreward.text));
        Assert.Equal(new[] { true, false, true }, Array.ConvertAll(popUp.starMission, s => s.activeSelf));
        Assert.Equal("mapnormal3", PlayerPrefs.GetString("nextscenes"));
        PlayerPrefs.SetInt("unlocklevelhard", 2);
        Run("call SelectLevel OpenMode 1");
        Run("call Levelhard2 ClickMe");
        Assert.Equal(("LEVEL 1-2", "+ 120 GOLD", "+ 120 EXP"), (popUp.txtLevel.text, popUp.goldreward.text, popUp.expreward.text));
    }

    [Fact]
    public void PlayWithoutStaminaOpensTheOutOfStaminaPopup()
    {
        // With TimeStamina set to now, nothing is regained for time away. The ad gives 10 (5 to
        // 15), and the play that then loads charges 10, bringing it back to 5.
        PlayerPrefs.SetFloat("stamina", 5);
        PlayerPrefs.SetString("TimeStamina", DateTime.UtcNow.ToString());
        Start();
        Run("call SelectLevel Active");
        Run("call Levelnormal1 ClickMe");
        Run("call SelectLevel Play");
        Frames(1);
        Assert.True(Shown("SelectLevel") && Shown("OutOff"));
        Run("call WatchBt WatchVideo");
        Assert.Equal("15", Get<textControl>("StaminaText").txt.text);
        Run("call SelectLevel Play");
        Frames(1);
        Assert.Equal("mapnormal1", SceneManager.activeSceneName);
        Assert.Equal(5, PlayerPrefs.GetFloat("stamina"));
    }

    [Fact]
    public void ThreeLossesOnTheSameMapOfferThePowerUpWhileAnAdIsReady()
    {
        // Three saved losses on this map make Play offer PowerUp without charging stamina; once no
        // ad is ready, Play loads the map.
        PlayerPrefs.SetString("lose3times", "mapnormal1");
        PlayerPrefs.SetInt("countlose", 3);
        Start();
        Run("call SelectLevel Active");
        Run("call Levelnormal1 ClickMe");
        Run("call SelectLevel Play");
        Assert.True(Shown("PowerUp"));
        Assert.Equal(200, PlayerPrefs.GetFloat("stamina"));
        Advertisement.ready = false;
        Run("call SelectLevel Play");
        Frames(1);
        Assert.Equal("mapnormal1", SceneManager.activeSceneName);
    }

    [Fact]
    public void PanelsAnimateInAndOutAndPauseHomeReopensTheLevelSelect()
    {
        Start();
        Run("call Setting Active");
        var animator = Get<Animator>("Setting");
        Assert.Equal("OnUi", animator.state);
        // DeActive only switches the animator to OutUi; the panel stays active until EndOut is
        // called.
        Run("call Setting DeActive");
        Assert.Equal("OutUi", animator.state);
        Assert.True(Shown("Setting"));
        Run("call Setting EndOut");
        Assert.False(Shown("Setting"));
        Run("call Profile Active");
        Run("call Menu CloseAllPanel");
        Assert.False(Shown("Profile"));
        Engine.LoadNow("mapnormal2");
        Frames(2);
        Run("call Pause ActiveObject");
        // Pause Home returns to the menu with the level select open and the time scale back at 1.
        Run("call Pause Home");
        Frames(2);
        Assert.True(Shown("SelectLevel"));
        Assert.Equal(1, Time.timeScale);
    }
}
