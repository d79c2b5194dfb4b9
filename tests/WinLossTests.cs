/*
 * Tests play stages, or call win and loss handlers directly, and check what results from them.
 * They read the values saved in PlayerPrefs for stars, unlocks, gold, exp, stamina and loss
 * counts, and they check the texts on the result and popup panels. PlayerPrefs values set before
 * Start fix each test's starting conditions. Stage loads the first normal map with nextscenes
 * pointing at it, then lets 130 frames run before the test acts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WinLossTests : Game
{
    static GameStatesControl.GameState State { get { return GameStatesControl.Instance.gameState; } }

    void Stage()
    {
        PlayerPrefs.SetString("nextscenes", "mapnormal1");
        Start("mapnormal1");
        Frames(130);
    }

    [Fact]
    public void ClearedStageIsWonSavedAndCountedUp()
    {
        // Two earlier losses are seeded so the win can be seen resetting countlose to 0.
        PlayerPrefs.SetInt("countlose", 2);
        Start("mapnormal1");
        Run("call Player0 OutInit");
        Input.Press(KeyCode.RightArrow, true);
        // Holds right and removes every active enemy each 30-frame round until the state is win.
        // There are at most 200 rounds.
        for (int i = 0; i < 200 && State != GameStatesControl.GameState.win; i++)
        {
            Frames(30);
            // ToList takes a snapshot first, so destroying enemies cannot disturb the enumeration.
            foreach (var e in Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<EnemyBase>()).Where(e => e != null).ToList())
            {
                e.die();
                e.Des();
            }
        }
        Run("touch Player0 Gold");
        Run("call Player0 TimeScale1");
        Run("call Player0 OutPush");
        Run("call Win ActiveStar");
        Frames(60);
        Assert.Equal((3, 2, 0), (PlayerPrefs.GetInt("countStarnormal1"), PlayerPrefs.GetInt("unlocklevelnormal"), PlayerPrefs.GetInt("countlose")));
        // 120 saved gold matches the text below: 10 collected plus the 110 bonus.
        Assert.Equal(120, PlayerPrefs.GetFloat("gold"));
        Assert.Equal("10  (+110)", Text("GoldWon"));
        Assert.Equal(GameManager.Instance.expLevel + "  (+105)", Text("Exp"));
        // played counts the seconds used out of 180 and is shown as m:ss. For example, 55 left
        // gives 125, which shows as "2:05".
        var played = 180 - WaveManager.Instance.timeCountDown;
        Assert.Equal(played / 60 + ":" + (played % 60).ToString("00"), Text("Time"));
        Assert.All(Get<winUiControl>("Win").Star, s => Assert.True(s.activeSelf));
        Run("call AdGold showAdGold");
        // The gold ad adds another 10 to the saved 120.
        Assert.Equal(130, PlayerPrefs.GetFloat("gold"));
    }

    [Fact]
    public void WorseWinOnNormal30KeepsStarsAndOpensHard()
    {
        // Per-star keys for map 30 are seeded so that a weaker win keeps a stored total of 3.
        for (int i = 1; i <= 3; i++) PlayerPrefs.SetInt("countStarmapnormal30-" + i, 1);
        PlayerPrefs.SetInt("unlocklevelnormal", 30);
        Start("mapnormal30");
        // With 55 seconds left, 125 seconds were played, and that earns two of the three stars.
        WaveManager.Instance.timeCountDown = 55;
        Run("call UI WinCall");
        Run("call Win ActiveStar");
        Assert.Equal(3, PlayerPrefs.GetInt("countStarnormal30"));
        Assert.Equal(new[] { true, true, false }, Get<winUiControl>("Win").Star.Select(s => s.activeSelf));
        Assert.Equal("2:05", Text("Time"));
        // Clearing normal 30 advances the normal unlock and opens the first hard level.
        Assert.Equal(31, PlayerPrefs.GetInt("unlocklevelnormal"));
        Assert.Equal(1, PlayerPrefs.GetInt("unlocklevelhard"));
    }

    [Fact]
    public void WinExpRaisesLevelsAndAdExpShowsThePopupAtOnce()
    {
        // Starting from 20 exp, killing one enemy and winning gives level 2 with 104 exp and
        // unlocks the first attack.
        PlayerPrefs.SetFloat("exp", 20);
        Stage();
        Run("call Enemy1 die");
        Run("call UI WinCall");
        var up = Get<LevelUpControl>("LevelUp");
        Assert.Equal((2, 104f, 1, 0), (PlayerPrefs.GetInt("levelnv"), PlayerPrefs.GetFloat("exp"), PlayerPrefs.GetInt("ulattack1"), PlayerPrefs.GetInt("ulskill2")));
        // The level-up popup stays hidden through 100 frames and is visible by 110.
        Frames(100);
        Assert.False(up.obj.activeSelf);
        Frames(10);
        Assert.True(up.obj.activeSelf);
        // The popup child texts, joined in hierarchy order, give the new level, the progress and
        // the stat values.
        Assert.Equal("Lv.2 99.05% 16 27 4 7 160 273", string.Join(" ", up.obj.GetComponentsInChildren<Text>().Select(t => t.text)));
        Run("call LevelUp deActive");
        Assert.False(GameManager.Instance.LevelUp);
        // The exp ad shows the popup at once, raising the level to 3 and unlocking the second
        // skill.
        Run("call AdExp showAdExp");
        Assert.True(up.obj.activeInHierarchy);
        Assert.Equal("Lv.3", up.LvText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("ulskill2"));
    }

    [Fact]
    public void DeathShowsTheLosePanelThenReplayOrHome()
    {
        Stage();
        // Touches the enemy sword up to 40 times, until the state is gameover.
        for (int i = 0; i < 40 && State != GameStatesControl.GameState.gameover; i++) Run("touch Player0 Enemy1Sword");
        Assert.True(Engine.Find("Banner1").activeSelf);
        WaveManager.Instance.timeCountDown = 2;
        // With the timer set to 2 and 180 frames passed, the second banner stays hidden.
        Frames(180);
        Assert.False(Engine.Find("Banner2").activeSelf);
        Assert.Equal(105, PlayerPrefs.GetFloat("gold"));
        Run("call Player0 OutDie");
        Assert.True(Engine.Find("Lose").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("countlose"));
        Run("call GameManager RePlay");
        Frames(1);
        Assert.False(Engine.Find("Lose").activeSelf);
        // Replaying leaves stamina at 190.
        Assert.Equal(190, PlayerPrefs.GetFloat("stamina"));
        Run("call GameManager Home");
        Frames(1);
        Assert.Equal(GameStatesControl.GameState.menu, State);
        Assert.Equal("mapnormal1", PlayerPrefs.GetString("selectmap"));
    }

    [Fact]
    public void ReplayWithoutStaminaOpensTheOutOfStaminaPopup()
    {
        // With only 8 stamina, replay opens the OutOff popup and spends nothing.
        PlayerPrefs.SetFloat("stamina", 8);
        PlayerPrefs.SetString("TimeStamina", System.DateTime.UtcNow.ToString());
        Stage();
        Run("call GameManager RePlay");
        Frames(1);
        Assert.True(Engine.Find("OutOff").activeSelf);
        Assert.Equal(8, PlayerPrefs.GetFloat("stamina"));
    }

    [Fact]
    public void PauseFreezesTheStageThenResumesReplaysOrGoesHome()
    {
        PlayerPrefs.SetFloat("volumnMusic", 0.4f);
        PlayerPrefs.SetInt("enableVibra", 1);
        Stage();
        Run("call Pause ActiveObject");
        Frames(300);
        // 300 paused frames leave the timer at 2:58. After resuming, 60 frames take it to 2:57.
        Assert.Equal("2:58", Text("timeText"));
        Assert.Equal((0.4f, false, 0f), (Get<Slider>("Music").value, Get<Toggle>("Vibra").isOn, Time.timeScale));
        Run("call Pause Resume");
        Frames(60);
        Assert.Equal("2:57", Text("timeText"));
        Run("call Pause ActiveObject");
        Run("call Pause Replay");
        Frames(1);
        // Replay from the pause restores the time scale to 1 and clears the timer text.
        Assert.Equal((190f, 1f, ""), (PlayerPrefs.GetFloat("stamina"), Time.timeScale, Text("timeText")));
        Run("call Pause ActiveObject");
        Run("call Pause Home");
        Frames(2);
        Assert.True(Engine.Find("SelectLevel").activeSelf);
    }

    [Fact]
    public void PowerUpWatchedAfterThreeLossesBoostsTheReplay()
    {
        // Three losses make replay show the PowerUp panel first.
        PlayerPrefs.SetInt("countlose", 3);
        Stage();
        Run("call Pause ActiveObject");
        Run("call Pause Replay");
        Assert.True(Engine.Find("PowerUp").activeSelf);
        Run("call PowerUp Watch");
        Frames(2);
        var p = PlayerControl.Instance;
        // Watching gives damage 24, shield 6 and hp 240, and resets both the loss counter and
        // powerup to 0.
        Assert.Equal((24f, 6f, 240f), (p.OriDamage, p.shield, p.hp));
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("countlose"), PlayerPrefs.GetInt("powerup")));
    }
}
