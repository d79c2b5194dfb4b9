/*
 * Plays the first normal stage frame by frame to check waves, the countdown, hero movement,
 * combat, hazards and rewards. The helpers treat active objects on the enemy layer that have an
 * EnemyBase as live enemies. They kill them with 1000-damage hits and count them by types 1, 2 and
 * 4. Tests call animation-event methods such as OutInit or ChangeAcceptAttack by hand between
 * inputs, and use touch commands to bring two objects into contact.
 */
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class StageTests : Game
{
    static PlayerControl Hero { get { return PlayerControl.Instance; } }
    static string Anim { get { return PlayerControl.Instance.anim.state; } }
    /// <summary>
    /// Unlike the other helpers, this one reads a name that Find does not return as hidden.
    /// </summary>
    static bool Shown(string name) { return Engine.Find(name)?.activeInHierarchy == true; }
    static GameStatesControl.GameState State { get { return GameStatesControl.Instance.gameState; } }
    static string Hp { get { return Get<hpPlayerControl>("HpBar").t.text; } }
    static string Label(string name) { return Engine.Find(name).GetComponentInChildren<UnityEngine.UI.Text>().text; }

    static List<EnemyBase> Alive()
    {
        return Engine.Objects.Where(g => g.activeInHierarchy && g.layer == LayerMask.NameToLayer("enemy"))
            .Select(g => g.GetComponent<EnemyBase>()).Where(e => e != null).ToList();
    }

    static void Kill(int type = 0)
    {
        // A type of 0 kills every live enemy.
        foreach (var e in Alive()) if (type == 0 || e.typeEnemy == type) e.hit(1000, false, false);
    }

    static int[] Counts()
    {
        return new[] { 1, 2, 4 }.Select(t => Alive().Count(e => e.typeEnemy == t)).ToArray();
    }

    static void KillUntil(System.Func<bool> done)
    {
        // Stops after 20 rounds of a 60-frame wait followed by a sweep, so a condition that never
        // comes true still ends the loop.
        for (int i = 0; i < 20 && !done(); i++)
        {
            Frames(60);
            Kill();
        }
    }

    [Fact]
    public void WavesSpawnInRangeCountKillsAndEndInAWin()
    {
        Start("mapnormal1");
        // Stage 1 of 3 asks for 8 kills, and the go object stays hidden until the stage is
        // cleared.
        Assert.Equal(("NORMAL 1-1", "1/3", "0/8"), (Text("titleText"), Text("stageText"), Text("missionText")));
        Assert.False(GameManager.Instance.go.activeSelf);
        // The first enemy appears between frames 55 and 65, somewhere in x -7.9 to 27.9, with the
        // clock at 2:59.
        Frames(55);
        Assert.Empty(Alive());
        Frames(10);
        Assert.InRange(Alive().Single().transform.position.x, -7.9f, 27.9f);
        Assert.Equal("2:59", Text("timeText"));
        KillUntil(() => GameManager.Instance.go.activeSelf);
        Assert.Equal("8/8", Text("missionText"));
        // Clearing stage 1 opens the camera to x 40. Walking right for 300 frames then reaches
        // stage 2, which needs 3 kills and sets the camera's left limit to 20.
        Assert.Equal(40, CameraControl.Instance.MaxX);

        Run("call Player0 OutInit");
        Run("call UI PlayerBt OnRightBt");
        Frames(300);
        Assert.Equal(("2/3", "0/3"), (Text("stageText"), Text("missionText")));
        Assert.False(GameManager.Instance.go.activeSelf);
        Assert.Equal(20, CameraControl.Instance.minX);
        var time = WaveManager.Instance.timeCountDown;
        Frames(60);
        Assert.Equal(time - 1, WaveManager.Instance.timeCountDown);
        Frames(10);
        // In stage 2, killing type-2 enemies leaves the mission at 0/3, while type-1 kills move it
        // to 1/3.
        Kill(2);
        Assert.Equal("0/3", Text("missionText"));
        Kill(1);
        Assert.Equal("1/3", Text("missionText"));
        KillUntil(() => GameManager.Instance.go.activeSelf);

        Frames(300);
        Assert.Equal("3/3", Text("stageText"));
        KillUntil(() => State == GameStatesControl.GameState.win);
        Assert.Equal("8/8", Text("missionText"));
        // Winning drops the time scale to 0.2.
        Assert.Equal(0.2f, Time.timeScale);
    }

    [Fact]
    public void WaveCapsHoldEnemiesUntilEarlierListsAreOut()
    {
        Start();
        Run("load mapnormal1");
        // The first wave is overridden to 6 type-1, 4 type-2 and 3 type-4 enemies, which caps them
        // at 5, 3 and 2 alive. Killing type 1 releases the sixth type-1 and the fourth type-2.
        // Once both lists are spent, the third type-4 appears.
        var w = WaveManager.Instance.listWave[0];
        (w.ListE, w.ListEH, w.ListEG) = ("Enemy1,Enemy1,Enemy1,Enemy1,Enemy1,Enemy1", "EnemyHard1,EnemyHard1,EnemyHard1,EnemyHard1", "EnemyGod1,EnemyGod1,EnemyGod1");
        w.countMission = 20;
        Frames(600);
        Assert.Equal(new[] { 5, 3, 2 }, Counts());
        Kill(1);
        Frames(70);
        Assert.Equal(new[] { 1, 4, 2 }, Counts());
        Kill(1);
        Kill(2);
        Frames(70);
        Assert.Equal(new[] { 0, 0, 3 }, Counts());
    }

    [Fact]
    public void TimeUpKillsTheHeroButNotADeadOne()
    {
        Start("mapnormal1");
        // With 2 s left, 125 frames run the clock to 0:00, which kills the hero, shows Banner2 and
        // pays 105 gold.
        WaveManager.Instance.timeCountDown = 2;
        Frames(125);
        Assert.Equal("0:00", Text("timeText"));
        Assert.True(Shown("Banner2"));
        Assert.Equal(("Die", GameStatesControl.GameState.gameover), (Anim, State));
        Assert.Equal(105, PlayerPrefs.GetFloat("gold"));

        Run("load mapnormal1");
        Frames(65);
        // A hero already killed by an enemy shows Banner1, and the later time-up pays nothing
        // more: gold goes from 105 to 210, one payout for each play.
        Get<EnemyBase>("Enemy1").damage = 1000;
        Run("touch Player0 Enemy1Sword");
        WaveManager.Instance.timeCountDown = 1;
        Frames(65);
        Assert.True(Shown("Banner1"));
        Assert.Equal(210, PlayerPrefs.GetFloat("gold"));
    }

    [Fact]
    public void HeroRunsTurnsJumpsAndDashes()
    {
        Start("mapnormal1");
        Assert.Equal("Spawn", Anim);
        Run("call Player0 OutInit");
        Run("call UI PlayerBt OnRightBt");
        // Holding right for 120 frames reaches x 6 to 8 in Run, and after stopping the camera
        // follows the hero's x.
        Frames(120);
        Assert.Equal("Run", Anim);
        Assert.InRange(Hero.transform.position.x, 6, 8);
        Run("call UI PlayerBt OutRightBt");
        Frames(2);
        Assert.Equal(Hero.transform.position.x, CameraControl.Instance.transform.position.x);
        Run("key LeftArrow down");
        Frames(2);
        Assert.Equal(180, Hero.transform.eulerAngles.y);
        Run("key LeftArrow up");
        Frames(1);
        Assert.Equal("Idle", Anim);

        Run("call UI PlayerBt OnJumpBt");
        Run("call Player0 OnJump");
        Frames(30);
        // A jump rises above 0 and leaves Player_Clone0 active, then lands at y -3 in Fall_Idle.
        Assert.True(Hero.transform.position.y > 0);
        Assert.True(Shown("Player_Clone0"));
        Frames(150);
        Assert.Equal((-3f, "Fall_Idle"), (Hero.transform.position.y, Anim));

        Run("key Z down");
        Frames(1);
        Run("call Player0 OnDash");
        // Z followed by OnDash starts a leftward dash faster than 14 and shows GrayDash. DashBt is
        // ignored until GrayDash hides 60 frames later.
        Frames(6);
        Assert.Equal("Dash", Anim);
        Assert.True(Shown("GrayDash"));
        Assert.True(Hero.rbody.velocity.x < -14);
        Run("call Player0 ChangeSpeedDash");
        Run("call UI PlayerBt DashBt");
        Assert.Equal(PlayerControl.PlayerState.idle, Hero.playerState);
        Frames(60);
        Assert.False(Shown("GrayDash"));
        Run("call UI PlayerBt DashBt");
        Assert.Equal(PlayerControl.PlayerState.dash, Hero.playerState);
    }

    [Fact]
    public void HeroCombosAndCastsOnlyUnlockedSkills()
    {
        PlayerPrefs.SetInt("ulskill1", 1);
        PlayerPrefs.SetFloat("skill1countdown", 5);
        PlayerPrefs.SetFloat("skill1value", 20);
        Start("mapnormal1");
        Run("call Player0 OutInit");
        Frames(2);
        // With ChangeAcceptAttack called between presses, attacks run from Attack1 to Attack4.
        // Pressing during a dash gives DashAttack, and pressing in the air gives JumpAttack1 and
        // then JumpAttack2.
        for (int i = 1; i <= 4; i++)
        {
            Run("call UI PlayerBt OnAttackBt");
            Assert.Equal("Attack" + i, Anim);
            Run("call Player0 ChangeAcceptAttack");
        }
        Run("call Player0 OutAttack");
        Run("call UI PlayerBt DashBt");
        Run("call UI PlayerBt OnAttackBt");
        Assert.Equal("DashAttack", Anim);
        Run("call Player0 OutAttackDash");
        Run("call UI PlayerBt OnJumpBt");
        Run("call Player0 OnJump");
        Frames(10);
        Run("call UI PlayerBt OnAttackBt");
        Assert.Equal("JumpAttack1", Anim);
        Run("call Player0 ChangeAcceptAttack");
        Run("call UI PlayerBt OnAttackBt");
        Assert.Equal("JumpAttack2", Anim);
        Run("call Player0 CheckAttackJump2");
        Frames(5);
        Run("call Player0 OutAttackJump");
        Run("call UI PlayerBt OutAttackBt");
        Assert.Equal("Idle", Anim);

        // Skill 2 is not unlocked, so neither its button nor the C key changes the animation or
        // shows GraySkill2.
        Run("call UI PlayerBt OnSkill2");
        Run("key C down");
        Frames(1);
        Assert.Equal("Idle", Anim);
        Assert.False(Shown("GraySkill2"));
        Run("call UI PlayerBt OnSkill1");
        Assert.Equal("Skill1", Anim);
        Run("call Player0 MathfDameS1");
        Assert.Equal(16 * 3 * 1.2f, Hero.CurrentDame, 3);
        Frames(30);
        // 30 frames are half a second of the 5 s cooldown, so a tenth is spent and the fill shows
        // 0.9.
        Assert.Equal(0.9f, Get<GraySkillControl>("GraySkill1").img.fillAmount, 2);
    }

    [Fact]
    public void HeroTakesHitsThroughArmorAndDies()
    {
        Start("mapnormal1");
        Run("call Player0 OutInit");
        Frames(65);
        Run("touch Player0 Enemy1Sword");
        // A sword hit costs 7 HP and knocks the hero back at speed 12. A skill hit costs 7 without
        // knockback or BeHit, and a 1-damage hit still takes 1.
        Assert.Equal(("153/160", "BeHit", 12f), (Hp, Anim, System.Math.Abs(Hero.rbody.velocity.x)));
        Run("call Player0 OutHit");
        Run("touch Player0 Enemy1Skill");
        Assert.Equal(("146/160", "Idle", 0f), (Hp, Anim, Hero.rbody.velocity.x));
        Get<EnemyBase>("Enemy1").damage = 1;
        Run("touch Player0 Enemy1Skill");
        Assert.Equal("145/160", Hp);
        Get<EnemyBase>("Enemy1").damage = 1000;
        Run("touch Player0 Enemy1Sword");
        Assert.True(Shown("Banner1"));
        Assert.Equal(("Die", GameStatesControl.GameState.gameover), (Anim, State));
        // Dying pays 105 gold once. Later touches and a direct 1000 hit on the dead hero change
        // neither gold nor HP, and OutDie then shows Lose.
        Assert.Equal(105, PlayerPrefs.GetFloat("gold"));
        var hp = Hp;
        Run("touch Player0 Enemy1Sword");
        Run("touch Player0 Enemy1Skill");
        Hero.hit(1000, true);
        Assert.Equal((105f, hp), (PlayerPrefs.GetFloat("gold"), Hp));
        Run("call Player0 OutDie");
        Assert.True(Shown("Lose"));
    }

    [Fact]
    public void RockWarnsDropsAndBreaksOnTheFloorOrStunsTheHero()
    {
        Start("mapnormal1");
        Run("call Player0 OutInit");
        var rock = PoolManager.Pools["enemy"].Spawn("Rock").GetComponent<EnemyBase>();
        // The rock shows EffRockInit and is still at y 5.4 after 85 frames. By frame 185 it has
        // fallen, deactivated itself and shown EffRock.
        rock.Init(-5f, 0);
        Assert.True(Shown("EffRockInit"));
        Frames(85);
        Assert.Equal(5.4f, rock.transform.position.y);
        Frames(100);
        Assert.False(rock.gameObject.activeSelf);
        Assert.True(Shown("EffRock"));

        rock = PoolManager.Pools["enemy"].Spawn("Rock").GetComponent<EnemyBase>();
        rock.Init(-5f, 0);
        // A rock that touches the hero deals 11, stuns and deactivates. During a dash it also
        // deals 11, but the hero stays in Dash.
        Run("touch Rock Player0");
        Assert.Equal(("Stun", "149/160"), (Anim, Hp));
        Assert.False(rock.gameObject.activeSelf);
        Run("call Player0 OutHit");
        Run("call UI PlayerBt DashBt");
        PoolManager.Pools["enemy"].Spawn("Rock").GetComponent<EnemyBase>().Init(-5f, 0);
        Run("touch Rock Player0");
        Assert.Equal(("Dash", "138/160"), (Anim, Hp));
    }

    [Fact]
    public void HitBoxCritsKillsOnceAndDropsGoldAndSoul()
    {
        // With 100 saved in Passiveskill3value the hit crits. The first slash hit shows 32 and
        // saves it as MaxCritDamage, and the second kill adds 1 kill, 5 exp and mission 1/8.
        PlayerPrefs.SetFloat("Passiveskill3value", 100);
        PlayerPrefs.SetFloat("critdamage", 1);
        Start("mapnormal1");
        Run("call Player0 OutInit");
        Frames(65);
        Run("call UI PlayerBt OnAttackBt");
        Run("call Player0 MathfDameA1");
        Run("call Player0 CreateSlashAttck Slash");
        Run("touch Slash Enemy1");
        Assert.Equal("32", Label("TextHp"));
        Assert.Equal(32, PlayerPrefs.GetFloat("MaxCritDamage"));
        Run("touch Slash Enemy1");
        Assert.Equal((1f, 5, "1/8"), (PlayerPrefs.GetFloat("enemykilled"), GameManager.Instance.expLevel, Text("missionText")));
        // After 20 frames the slash is gone and the counter reads 2 HIT. Touching the dropped Gold
        // adds 10, and the soul reaches the hero's center within 360 frames.
        Frames(20);
        Assert.False(Shown("Slash"));
        Assert.Equal("2 HIT", Text("Combo"));
        Run("touch Player0 Gold");
        Assert.Equal((10, "+10"), (GameManager.Instance.goldLevel, Label("TextGold")));
        var soul = Engine.Find("Soul").transform;
        Frames(360);
        Assert.True((soul.position - Hero.center.position).magnitude < 0.5f);
        Assert.False(Shown("TextHp"));
        var e = Alive()[0];
        // An enemy already sent through DieCall takes the 1000 hit without adding a kill or a
        // mission step.
        e.DieCall();
        e.hit(1000, false, false);
        Assert.Equal((1f, "1/8"), (PlayerPrefs.GetFloat("enemykilled"), Text("missionText")));
    }

    [Fact]
    public void NoCritAtZeroChance()
    {
        Start("mapnormal1");
        Run("call Player0 OutInit");
        Frames(65);
        Run("call Player0 MathfDameA1");
        Run("call Player0 CreateSlashAttck Slash");
        // Without the Passiveskill3value key, 500 hits never crit, so MaxCritDamage is never
        // written.
        for (int i = 0; i < 500; i++) Run("touch Slash Enemy1");
        Assert.False(PlayerPrefs.HasKey("MaxCritDamage"));
    }
}
