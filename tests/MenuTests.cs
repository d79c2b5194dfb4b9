/*
 * Checks the menu panels on a fresh install: sound settings, profile and info stats, stamina
 * regeneration, and gold, gem and skill upgrades. Each test writes the player's save through
 * PlayerPrefs before Start and drives the panels with console commands. It then compares labels,
 * audio volumes and saved keys, sometimes after loading a stage and coming back.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
    /// <summary>
    /// Saves as a float. The tuples in the profile test all become floats because their int values
    /// widen, while keys that are read as ints are set with SetInt directly.
    /// </summary>
    static void Prefs(string key, float value) { PlayerPrefs.SetFloat(key, value); }

    static bool Shown(string name) { return Engine.Find(name).activeInHierarchy; }

    [Fact]
    public void SoundSettingsSaveAndShowAgainInMenuAndPause()
    {
        Start();
        Run("call Setting Active");
        Assert.Equal(1, Get<UnityEngine.UI.Slider>("Music").value);
        Run("set Music 0.4");
        Run("set Fx 0.3");
        Run("set Efff off");
        Run("set Vibra off");
        // Fx sets the footstep and button volumes, and enemyHit in a stage, but not mussEff. The
        // Efff and Vibra flags are saved as 1 while their toggles are off and 0 once on.
        var audio = Get<AudioControl>("Audio");
        Assert.Equal((0.4f, 0.3f, 0.3f, 1f), (audio.music.volume, audio.footstep.volume, audio.button.volume, audio.mussEff.volume));
        Assert.Equal((0.4f, 0.3f, 1, 1), (PlayerPrefs.GetFloat("volumnMusic"), PlayerPrefs.GetFloat("volumnFX"), PlayerPrefs.GetInt("enableEff"), PlayerPrefs.GetInt("enableVibra")));
        Run("load mapnormal1");
        Run("call Pause ActiveObject");
        // Pause shows the values saved from the menu, and changes made there appear in Setting
        // after returning, because both panels read the same keys.
        Assert.Contains("Music: value 0.40\nPause/Fx: value 0.30\nPause/Efff: off\nPause/Vibra: off", Run("show Pause"));
        Run("set Fx 0.7");
        Run("set Vibra on");
        Assert.Equal((0.7f, 0.7f, 0), (audio.enemyHit.volume, PlayerPrefs.GetFloat("volumnFX"), PlayerPrefs.GetInt("enableVibra")));
        Run("load Menu");
        Run("call Setting Active");
        Assert.Contains("Music: value 0.40\nSetting/Fx: value 0.70\nSetting/Efff: off\nSetting/Vibra: on", Run("show Setting"));
    }

    [Fact]
    public void ProfileAndInfoShowTheSavedPlayer()
    {
        PlayerPrefs.SetInt("levelnv", 3);
        PlayerPrefs.SetString("name", "Hero");
        PlayerPrefs.SetInt("unlocklevelhard", 12);
        foreach (var (k, v) in new[] { ("exp", 100f), ("attacks", 2), ("shields", 1), ("healths", 3), ("attack1value", 10), ("Passiveskill2value", 20),
            ("Passiveskill3", 3), ("Passiveskill3value", 15), ("MaxCritDamage", 345), ("timeplayed", 3725), ("enemykilled", 57) }) Prefs(k, v);
        Start();
        Run("call Profile Active");
        // TIMEPLAY splits 3725 seconds into 1 h 2 min 5 s.
        Assert.Equal(("3", "Hero", "27.70%", "46.67%", "1 : 02 : 05", "57"), (Text("LEVEL"), Text("NAME"), Text("EXP"), Text("GAMECOM"), Text("TIMEPLAY"), Text("ENEMYKILL")));
        Assert.Equal(("37\t<color=green> (+13)</color>", "9\t<color=green> (+4)</color>", "368\t<color=green> (+96)</color>"), (Text("ATK"), Text("DEF"), Text("HP")));
        Assert.Equal(("15% \t<color=green> (+0%)</color>", "345"), (Text("CRIT"), Text("CRITDAM")));
        // Info shows each profile base plus its bonus: 37 + 13 = 50, 9 + 4 = 13 and 368 + 96 =
        // 464. The 464 is also the full HP bar in a stage.
        Run("call Info ChangeText");
        Assert.Equal(("3", "27.70%", "50", "13", "464"), (Text("lvText"), Text("perText"), Text("atk"), Text("def"), Text("hp")));
        Run("load mapnormal1");
        Frames(1);
        Assert.Equal("464/464", Get<hpPlayerControl>("HpBar").t.text);
    }

    [Fact]
    public void StaminaGainsAMinuteAwayAndEachMinuteUpTo200()
    {
        // The save is 90 s old. The full minute gives 151 at start, and the 30 s left over carry
        // on, so 152 arrives at frame 1800, which is 30 s at 60 frames a second.
        Prefs("stamina", 150);
        PlayerPrefs.SetString("TimeStamina", DateTime.UtcNow.AddSeconds(-90).ToString());
        Start();
        Assert.Equal("151", Get<textControl>("StaminaText").txt.text);
        Frames(1780);
        Assert.Equal("151", Get<textControl>("StaminaText").txt.text);
        Frames(20);
        Assert.Equal("152", Get<textControl>("StaminaText").txt.text);
        Assert.True(StaminaControl.Instance.CheckStamina(152));
        Assert.False(StaminaControl.Instance.CheckStamina(153));
        // Above the 200 cap, neither ten minutes away nor about a minute in the menu adds to 250
        // or brings it down.
        Prefs("stamina", 250);
        PlayerPrefs.SetString("TimeStamina", DateTime.UtcNow.AddMinutes(-10).ToString());
        Run("load Menu");
        Frames(3700);
        Assert.Equal(250, PlayerPrefs.GetFloat("stamina"));
    }

    [Fact]
    public void UpgradesBuyWithGoldUnderTheCapAndGemsAtAnyLevel()
    {
        PlayerPrefs.SetInt("levelnv", 3);
        Prefs("gold", 200);
        Prefs("gem", 800);
        Prefs("shields", 3);
        Start();
        Assert.True(Get<UpgradeButton>("UpgradeBt").notiObj.activeSelf);
        Run("call Upgrade Active");
        Frames(1);
        var u = Get<ThanksUpgradeControl>("Upgrade1");
        Assert.Equal(("+ 0", "+ 6", "30", "4", "Lv.1"), (u.currentText.text, u.targetText.text, u.goldText.text, u.gemText.text, u.levelText.text));
        // Two gold buys cost 190 in all (200 to 10) and reach Lv.3, the player's level. A third
        // buy shows Notice3 instead, so attacks stays at 2.
        Run("call Upgrade1 ClickBuyGold");
        Run("call Upgrade1 ClickBuyGold");
        Assert.Equal(("+ 13", "Lv.3", 10f), (u.currentText.text, u.levelText.text, PlayerPrefs.GetFloat("gold")));
        Run("call Upgrade1 ClickBuyGold");
        Assert.True(Shown("Notice3"));
        Assert.Equal(2, PlayerPrefs.GetFloat("attacks"));
        Run("call Upgrade3 ClickBuyGold");
        Assert.StartsWith("Out of Gold", Text("tContent"));
        Assert.Equal(0, PlayerPrefs.GetFloat("healths"));
        // A gem buy ignores the level cap: shields go from 3 to 4 for 328 gems. It also saves
        // indexbody 1, which swaps the hero to Player1. The next buy costs more than the 472 gems
        // left.
        Run("call Upgrade2 ClickBuyGem");
        Assert.Equal((4f, 472f, 1), (PlayerPrefs.GetFloat("shields"), PlayerPrefs.GetFloat("gem"), PlayerPrefs.GetInt("indexbody")));
        Assert.Same(PlayerControl.Instance, Get<PlayerControl>("Player1"));
        Assert.False(Shown("Player0"));
        Run("call Upgrade2 ClickBuyGem");
        Assert.StartsWith("Out of Gem", Text("tContent"));
        Assert.Equal(4, PlayerPrefs.GetFloat("shields"));
    }

    [Fact]
    public void SkillsOpenOnLevelUpsAndBuyWithEitherCurrency()
    {
        Start("mapnormal1");
        Get<GameManager>("GameManager").ChangeExp(30, false);
        Prefs("gold", 50);
        Prefs("gem", 10);
        Run("load Menu");
        Frames(1);
        Assert.True(Get<SkillButton>("SkillBt").ObjCheck.activeSelf);
        Run("call Skill Active");
        var info = Get<InfoSkillControl>("SkillInfo");
        // Skill 2 waits for level 3, so its gold price is hidden, and BuyGold neither buys nor
        // opens the out-of-currency popup.
        Run("call Skill clickinforSkill 2");
        Assert.Equal(("Unlock at level 3", false), (info.nowText.text, info.goldText.gameObject.activeInHierarchy));
        Run("call Skill BuyGold");
        Assert.Equal((0, false), (PlayerPrefs.GetInt("skill2"), Shown("OutOff")));
        Run("call Skill clickinforSkill 0");
        Assert.Equal(("Lv.0", "+0% damage\n Cooldown 0 s", "50", "5"), (info.levelText.text, info.nowText.text, info.goldText.text, info.gemText.text));
        // Index 0 is skill1 in the saved keys. The 50-gold buy sets a 10 s cooldown, and the 5-gem
        // buy gives Lv.2 with +10% and 9.5 s. That leaves 0 gold and 5 gems, too little for either
        // next price.
        Run("call Skill BuyGold");
        Assert.Equal(10f, PlayerPrefs.GetFloat("skill1countdown"));
        Run("call Skill BuyGem");
        Assert.Equal((2, 10f, 9.5f, 0f, 5f), (PlayerPrefs.GetInt("skill1"), PlayerPrefs.GetFloat("skill1value"), PlayerPrefs.GetFloat("skill1countdown"), PlayerPrefs.GetFloat("gold"), PlayerPrefs.GetFloat("gem")));
        Assert.Equal(("Lv.2", "+10% damage\n Cooldown 9.5 s", "150"), (info.levelText.text, info.nowText.text, info.goldText.text));
        Run("call Skill BuyGold");
        Assert.StartsWith("Out of Gold", Text("tContent"));
        Run("call Skill BuyGem");
        Assert.StartsWith("Out of Gem", Text("tContent"));
        Assert.Equal(2, PlayerPrefs.GetInt("skill1"));
    }

    [Fact]
    public void SkillStopsAtLevelTen()
    {
        PlayerPrefs.SetInt("ulskill1", 1);
        PlayerPrefs.SetInt("skill1", 9);
        // From Lv.9, one gold buy costs 3650 (10000 to 6350) and reaches Lv.10. There the next
        // text is empty, and further buys neither charge nor open a popup.
        Prefs("gold", 10000);
        Start();
        Run("call Skill Active");
        Run("call Skill BuyGold");
        var info = Get<InfoSkillControl>("SkillInfo");
        Assert.Equal(("Lv.10", "+50% damage\n Cooldown 5.5 s", "", 6350f), (info.levelText.text, info.nowText.text, info.nextText.text, PlayerPrefs.GetFloat("gold")));
        Run("call Skill BuyGold");
        Assert.Equal((10, 6350f, false), (PlayerPrefs.GetInt("skill1"), PlayerPrefs.GetFloat("gold"), Shown("OutOff")));
    }
}
