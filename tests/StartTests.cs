/*
 * Plays through a new install: the menu shows 200 stamina, normal level 1 opens with its first HUD
 * values, and the play costs 10 stamina.
 */
using UnityEngine;
using Xunit;

public class StartTests : Game
{
    [Fact]
    public void NewPlayerPicksNormalLevelOneAndFights()
    {
        Start();
        Assert.Contains("StaminaText/txt: \"200\"", Run("show"));
        Run("call SelectLevel Active");
        Run("call Levelnormal1 ClickMe");
        Run("call SelectLevel Play");
        Frames(130);
        Assert.Equal("NORMAL 1-1", Text("titleText"));
        Assert.Equal("1/3", Text("stageText"));
        Assert.Equal("0/8", Text("missionText"));
        Assert.Equal("2:58", Text("timeText"));
        Assert.Equal(190, PlayerPrefs.GetFloat("stamina"));
    }
}
