/*
 * Builds every scene of the game in code and registers them with Engine by name. The static
 * constructor fills the shared player tuning, registers "Menu", "Spine" and one "map" scene per
 * mode and level, then registers the pool prefabs. Start builds the audio object and loads the
 * menu. Each builder creates objects through Obj, sets the fields that need real values, then
 * calls Fill so every other game field gets a named placeholder. The baseGame and basePlayer
 * assets are shared by reference among the menu, profile, upgrade and player objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PathologicalGames;
using Spine;
using Spine.Unity;
using Spine.Unity.Examples;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the scene files and assets would hold: the builders of the scenes "Menu", "map{mode}{n}" and
/// "Spine", the pool prefabs and the tuning assets, with blank placeholder art.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Mode order matters: the index is used by the select-level panels and groups, and index 1 is
    /// the mode shown first.
    /// </summary>
    public static readonly string[] modes = { "easy", "normal", "hard", "god" };
    public const int levels = 50;
    /// <summary>
    /// Parallel to nameSkill: entry i is the unlock level of skill i, e.g. "skill2" unlocks at
    /// level 3.
    /// </summary>
    static readonly int[] levelSkill = { 1, 2, 3, 4, 5, 6, 7 };
    static readonly string[] nameSkill = { "skill1", "attack1", "skill2", "Passiveskill1", "skill3", "Passiveskill2", "Passiveskill3" };
    /// <summary>
    /// Four tuning assets; the upgrade panel pairs them in order with attacks, shields, healths and
    /// critdamage.
    /// </summary>
    static readonly BaseGame[] baseGame = { Base(5, 1, 20, 5, 2, 1), Base(3, 1, 20, 5, 2, 1), Base(20, 5, 20, 5, 2, 1), Base(5, 1, 30, 8, 3, 1) };
    static readonly BasePlayer basePlayer = ScriptableObject.CreateInstance<BasePlayer>();

    /// <summary>
    /// Runs before the first use of Scenes, so all scenes and prefabs are registered before Start
    /// loads the menu.
    /// </summary>
    static Scenes()
    {
        var p = basePlayer;
        (p.baseA, p.baseD, p.baseH, p.vA, p.vD, p.vH, p.scaleA, p.scaleD, p.scaleH) = (20, 5, 200, 0.2f, 0.2f, 0.2f, 1.5f, 1.5f, 1.5f);
        (p.ScaleDA1, p.ScaleDA2, p.ScaleDA3, p.ScaleDJA1, p.ScaleDJA2, p.ScaleDDA1) = (1, 1.2f, 1.5f, 1, 1.3f, 1.5f);
        (p.ScaleDS1, p.ScaleDS2, p.ScaleDS3, p.countDownDash) = (3, 4, 5, 1);
        Engine.RegisterScene("Menu", Menu);
        Engine.RegisterScene("Spine", SpineScene);
        foreach (var mode in modes)
            for (int n = 1; n <= levels; n++)
            {
                // The copy is needed because the for variable n is shared by all iterations;
                // without it every lambda would see 51 once the loop ends.
                var (m, i) = (mode, n);
                // Four modes times 50 levels gives 200 scenes, e.g. "maphard7" builds Map("hard",
                // 7).
                Engine.RegisterScene("map" + m + i, () => Map(m, i));
            }
        Prefabs();
    }

    /// <summary>
    /// What the player does at launch: the audio object that lives across loads, then the menu.
    /// </summary>
    public static void Start()
    {
        Engine.Build(() =>
        {
            var audio = Obj("Audio").AddComponent<AudioControl>();
            // Twelve blank clips named clip0 through clip11.
            audio.audioClip = Assets<AudioClip>("clip", 12);
            audio.buttonClip = Assets<AudioClip>("button", 2);
            return Fill(audio);
        });
        Engine.LoadNow("Menu");
    }

    static BaseGame Base(float up, float valueUp, float priceUp, float valuePriceUp, float gemUp, float valueGemUp)
    {
        var b = ScriptableObject.CreateInstance<BaseGame>();
        (b.baseUp, b.valueUp, b.basePriceUp, b.valuePriceUp, b.baseGemUp, b.valueGemUp) = (up, valueUp, priceUp, valuePriceUp, gemUp, valueGemUp);
        return b;
    }

    /// <summary>
    /// The parent is set with worldPositionStays false, so x and y are local to the parent; the
    /// active flag is applied last, after placement.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Fill(Obj(name, parent, active).AddComponent<T>());
    }

    /// <summary>
    /// Names run from name0 up to count minus one, e.g. ("icon", 3) gives icon0, icon1 and icon2.
    /// </summary>
    static T[] Assets<T>(string name, int count) where T : UnityEngine.Object, new()
    {
        return Enumerable.Range(0, count).Select(i => new T { name = name + i }).ToArray();
    }

    static Text Label(string name, Transform parent, string text)
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Fills the scene fields left unset with blank placeholders, as the scene file would hold them:
    /// widgets and transforms as children named after the field, a hidden child for a GameObject,
    /// the object's own Animator and Rigidbody, blank sprites and clips, empty strings and arrays.
    /// </summary>
    static T Fill<T>(T c) where T : Component
    {
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            var t = f.FieldType;
            // Fields already set are kept, and fields declared by engine types are skipped, so
            // only the game's own script fields are filled; callers set real values before calling
            // Fill.
            if (f.GetValue(c) != null || f.DeclaringType.Assembly == typeof(GameObject).Assembly) continue;
            object v = null;
            if (t == typeof(string)) v = "";
            else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
            else if (t == typeof(GameObject)) v = Obj(f.Name, c.transform, false);
            else if (t == typeof(Transform)) v = Obj(f.Name, c.transform).transform;
            else if (t == typeof(Animator) || t == typeof(Rigidbody)) v = c.GetComponent(t) ?? c.gameObject.AddComponent(t);
            else if (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(GameObject).Assembly) v = Obj(f.Name, c.transform).AddComponent(t);
            else if (t == typeof(Sprite) || t == typeof(AudioClip)) v = Activator.CreateInstance(t);
            // Sprites, clips and GameObjects are named after the field, so Show output shows which
            // field they fill.
            if (v is UnityEngine.Object o && !(o is Component)) o.name = f.Name;
            if (v != null) f.SetValue(c, v);
        }
        return c;
    }

    static GameObject Common()
    {
        // Returns the camera so Map can attach the camera, wave and map-info scripts to it.
        Obj("GameStates").AddComponent<GameStatesControl>();
        Obj("Loading").AddComponent<LoadingControl>();
        Obj("Stamina").AddComponent<StaminaControl>();
        return Camera();
    }

    static GameObject Camera()
    {
        var cam = Obj("Main Camera");
        // The MainCamera tag is what lets the camera be looked up as the main camera; z of -10
        // keeps it in front of the scene.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        return cam;
    }

    static UIMenuControl Panel(string name, Transform parent, List<UIMenuControl> panels)
    {
        // Panels start inactive and are collected so Menu can hand the whole list to menu.panels
        // at the end.
        var p = Add<UIMenuControl>(name, parent, false);
        panels.Add(p);
        return p;
    }

    /// <summary>
    /// The four controls must already exist, so this runs on the result of Fill; the new value is
    /// dropped and each handler reads the control itself.
    /// </summary>
    static void Sound(SettingMenu s)
    {
        s.Music.onValueChanged.AddListener(v => s.OnChangeMusic());
        s.Fx.onValueChanged.AddListener(v => s.OnChangeFX());
        s.Efff.onValueChanged.AddListener(v => s.ChangeEnableEff());
        s.Vibra.onValueChanged.AddListener(v => s.ChangeEnableVibra());
    }

    static OutOffGoldControl OutOff(Transform parent)
    {
        var o = Obj("OutOff", parent, false).AddComponent<OutOffGoldControl>();
        o.SprName = Assets<Sprite>("name", 3);
        o.SprIcon = Assets<Sprite>("icon", 3);
        o.baseGame = baseGame;
        o.scale = 1;
        // Setting btShow before Fill puts the button on a child named WatchBt instead of one named
        // after the field.
        o.btShow = Obj("WatchBt", o.transform).AddComponent<Button>();
        return Fill(o);
    }

    static TurMenuControl Tutorial(Transform parent)
    {
        var tur = Obj("Tutorial", parent, false).AddComponent<TurMenuControl>();
        tur.t = Label("TutorialText", tur.transform, "");
        return Fill(tur);
    }

    static void Menu()
    {
        Common();
        var canvas = Obj("Canvas").transform;
        var panels = new List<UIMenuControl>();
        var menu = Obj("Menu").AddComponent<MenuControl>();
        menu.baseGame = baseGame;
        // The second argument is the key stored in the counter's value field.
        menu.goldTextControl = Counter("Gold", "gold", canvas);
        menu.gemTextControl = Counter("Gem", "gem", canvas);
        menu.staminaTextControl = Counter("StaminaText", "stamina", canvas);
        menu.playerPos = Obj("PlayerPos", null, true, 0, -1).transform;
        menu.playBt = Obj("PlayBt", canvas, true, 300, -200).transform;
        menu.storeBt = Obj("StoreBt", canvas, true, 150, -200).transform;
        menu.tur = Tutorial(canvas);
        menu.outOff = OutOff(canvas);
        menu.powerUpnoti = Add<PowerUpNotiControl>("PowerUp", canvas, false);
        menu.notiMode = Obj("Noti", canvas, false).AddComponent<NotiModeControl>();
        // Notices keep this order, so index 0 is the hard-mode hint and index 3 the level warning;
        // all start hidden.
        menu.notiMode.noti = new[] { "Complete normal mode to open hard mode", "Complete hard mode to open god mode", "Coming soon", "Your level is too low" }
            .Select((text, i) => Label("Notice" + i, menu.notiMode.transform, text).gameObject).ToArray();
        foreach (var n in menu.notiMode.noti) n.SetActive(false);

        var iap = Obj("Iap").AddComponent<IapControl>();
        var gift = Obj("FreeGift", canvas).AddComponent<FreeGiftControl>();
        // The gift button sits on the gift object itself, so Fill leaves btShow alone.
        gift.btShow = gift.gameObject.AddComponent<Button>();
        Fill(gift);

        var setting = Panel("Setting", canvas, panels).gameObject.AddComponent<SettingMenu>();
        Sound(Fill(setting));

        var profile = Panel("Profile", canvas, panels).gameObject.AddComponent<ProfileControl>();
        (profile.basePlayer, profile.baseGame) = (basePlayer, baseGame);
        Fill(profile);
        var info = Obj("Info", canvas).AddComponent<infoGroundControl>();
        (info.basePlayer, info.baseGame) = (basePlayer, baseGame);
        Fill(info);

        var upgrade = Panel("Upgrade", canvas, panels);
        var things = new[] { "attacks", "shields", "healths", "critdamage" };
        // The four upgrade items sit at x = -300, -100, 100 and 300, and item i uses baseGame[i].
        var upgrades = things.Select((n, i) =>
        {
            var u = Obj("Upgrade" + (i + 1), upgrade.transform, true, -300 + 200 * i).AddComponent<ThanksUpgradeControl>();
            (u.nameThinks, u.baseGame) = (n, baseGame[i]);
            u.goldBT = Obj("GoldBt", u.transform, true, 0, -50).AddComponent<Button>();
            return Fill(u);
        }).ToArray();
        menu.upgrade1 = upgrades[0];
        // The gem button is a child of the first upgrade item, not of the panel.
        menu.upgradeGemBt = Obj("GemBt", upgrades[0].transform, true, 0, -100).transform;
        menu.upgradePanel = upgrade.gameObject;
        var upgradeBt = Obj("UpgradeBt", canvas, true, -300, -200).AddComponent<UpgradeButton>();
        upgradeBt.upgradeItem = upgrades;
        menu.upgradeBt = Fill(upgradeBt).transform;

        var skill = Panel("Skill", canvas, panels);
        var skillUI = skill.gameObject.AddComponent<SkillUIControl>();
        // Each skill object takes its unlock level from the same index in levelSkill.
        skillUI.skillObj = nameSkill.Select((n, i) => Skill(n, levelSkill[i], skill.transform)).ToArray();
        var skillInfo = skillUI.inforControl = Obj("SkillInfo", skill.transform).AddComponent<InfoSkillControl>();
        skillInfo.prices = Obj("Prices", skillInfo.transform);
        (skillInfo.goldText, skillInfo.gemText) = (Label("goldText", skillInfo.prices.transform, ""), Label("gemText", skillInfo.prices.transform, ""));
        Fill(skillInfo);
        menu.skillUI = Fill(skillUI);
        menu.skillPanel = skill.gameObject;
        menu.skillGoldBt = Obj("SkillGoldBt", skill.transform, true, 100, -150).transform;
        menu.skillGemBt = Obj("SkillGemBt", skill.transform, true, 250, -150).transform;
        var skillBt = Obj("SkillBt", canvas, true, -150, -200).AddComponent<SkillButton>();
        skillBt.skillUI = skillUI;
        menu.skillBt = Fill(skillBt).transform;

        var storePanel = Panel("Store", canvas, panels);
        var store = menu.store = storePanel.gameObject.AddComponent<StoreControl>();
        var tabs = new[] { "GoldTab", "GemTab", "StaminaTab" };
        // Store tabs start hidden; their order is gold, gem, stamina, and Pack's tab argument uses
        // the same indices.
        store.panelList = tabs.Select(t => Obj(t, storePanel.transform, false)).ToArray();
        store.Eff = tabs.Select(t => Obj(t + "Eff", storePanel.transform, false)).ToArray();
        menu.storePanel = storePanel.gameObject;
        iap.packs = new[]
        {
            Pack("GoldPack1", store.panelList[0], "gold1", 0, 0.99f, 100, 1), Pack("GoldPack2", store.panelList[0], "gold2", 0, 4.99f, 100, 6),
            Pack("GemPack1", store.panelList[1], "gem1", 1, 0.99f, 10, 1), Pack("GemPack2", store.panelList[1], "gem2", 1, 4.99f, 10, 6),
            Pack("StaminaPack1", store.panelList[2], "stamina1", 2, 0.99f, 100, 1),
        };

        var sl = Panel("SelectLevel", canvas, panels).gameObject.AddComponent<SelectLevelControl>();
        menu.selectLevel = sl.gameObject;
        var popUp = Obj("LevelPopUp", sl.transform, false).AddComponent<PopUpSlLevelControl>();
        // Three hidden stars, matched by index to the three mission labels below.
        popUp.starMission = Enumerable.Range(1, 3).Select(i => Obj("Star" + i, popUp.transform, false)).ToArray();
        popUp.textMission = new[] { "Clear the level", "Lose less than 15% hp", "Clear with 60s left" }.Select((text, i) => Label("Mission" + (i + 1), popUp.transform, text)).ToArray();
        popUp.spr = Assets<Sprite>("popup", 3);
        Fill(popUp);
        menu.fightBt = Obj("FightBt", popUp.transform, true, 0, -150).transform;
        sl.popUp = popUp.gameObject;
        sl.PanelMode = modes.Select(m => Obj(m + "Mode", sl.transform, false)).ToArray();
        // Only the normal mode panel starts visible, matching the "NORMAL" label set next.
        sl.PanelMode[1].SetActive(true);
        sl.nameMode = Label("nameMode", sl.transform, "NORMAL");
        // Groups are stored flat at index mode * 5 + group; only group 0 of each mode starts
        // active.
        sl.selectMode = new GameObject[modes.Length * 5];
        for (int m = 0; m < modes.Length; m++)
            for (int g = 0; g < 5; g++)
            {
                var group = sl.selectMode[m * 5 + g] = Obj(modes[m] + "Group" + (g + 1), sl.PanelMode[m].transform, g == 0);
                for (int k = 1; k <= 10; k++)
                {
                    // Each mode gets levels 1 to 50: for hard (m 2), group 1 and k 3 give
                    // "Levelhard13" with index 13, in selectMode[11], at x -150.
                    var b = Obj("Level" + modes[m] + (g * 10 + k), group.transform, true, -450 + 100 * k).AddComponent<LevelButton>();
                    (b.mode, b.index, b.popUp) = (modes[m], g * 10 + k, popUp);
                }
            }
        // The lookup works only because the loop above has already created "Levelnormal1".
        menu.level1 = Engine.Find("Levelnormal1").GetComponent<LevelButton>();
        sl.icSpr = Assets<Sprite>("mode", modes.Length);
        sl.nameString = modes.Select(m => m.ToUpper()).ToArray();
        sl.ListModeObj = modes.Select(m => Obj(m + "Bt", sl.transform).transform).ToArray();
        sl.next = Obj("Next", sl.transform);
        sl.previous = Obj("Previous", sl.transform);
        sl.bgimg = Obj("Background", sl.transform).AddComponent<bgUiSlmapControl>();
        sl.bgimg.spr = Assets<Sprite>("background", 5);
        sl.bgimg.nameSpr = Assets<Sprite>("world", 5);
        Fill(sl.bgimg);
        sl.startStarUi = Obj("Stars", sl.transform).AddComponent<StartUiControl>();
        // Three chests at star thresholds 10, 20 and 30; BoxStartControl shows its marker once the
        // star count reaches its threshold.
        sl.startStarUi.boxStar = new[] { 10, 20, 30 }.Select(n =>
        {
            var box = Obj("Chest" + n, sl.startStarUi.transform).AddComponent<BoxStartControl>();
            box.threshold = n;
            return Fill(box);
        }).ToArray();
        Fill(sl.startStarUi);
        // The select-level control is filled only after every field above is set, so none of them
        // is replaced by a placeholder.
        Fill(sl);

        menu.panels = panels.ToArray();
        // The menu is filled last, once all its panels and buttons exist.
        Fill(menu);
    }

    static textControl Counter(string name, string key, Transform parent)
    {
        var t = Obj(name, parent).AddComponent<textControl>();
        t.value = key;
        return Fill(t);
    }

    static SkillObjControl Skill(string name, int level, Transform parent)
    {
        var s = Obj(name, parent).AddComponent<SkillObjControl>();
        s.name = name;
        // Only names starting with "skill" are active skills, so "attack1" and the Passive names
        // count as passive; "skill2" is shown as "Skill 2".
        s.isPassive = !name.StartsWith("skill");
        s.nameSkill = name.StartsWith("skill") ? "Skill " + name.Substring(5) : name;
        s.dieukien = "Unlock at level " + level;
        s.ValueOfSkill = s.isPassive ? "bonus" : "damage";
        // Ten upgrade steps: values 5, 10, ..., 50 and cooldowns 10, 9.5, ..., 5.5.
        s.value = Enumerable.Range(1, 10).Select(i => i * 5).ToArray();
        s.countDown = Enumerable.Range(0, 10).Select(i => 10f - i * 0.5f).ToArray();
        (s.FirstGold, s.FirstGem, s.VPrice, s.scalePrice) = (50, 5, 2, 1);
        s.spr = Assets<Sprite>(name, 2);
        return Fill(s);
    }

    static packShopControl Pack(string name, GameObject tab, string idPack, int id, float price, float value, float scale)
    {
        var p = Obj(name, tab.transform).AddComponent<packShopControl>();
        (p.idPack, p.id, p.price, p.value, p.scale) = (idPack, id, price, value, scale);
        return Fill(p);
    }

    /// <summary>
    /// Three waves over 60 units of ground: seven normal enemies and a rock, then a wave whose
    /// mission counts only "Enemy1" kills, then normal, hard and god enemies together.
    /// </summary>
    public static List<Wave> Waves()
    {
        // The waves cover touching ground ranges, 0 to 20, 20 to 40 and 40 to 60; the enemy lists
        // are comma-separated names of prefabs registered in Prefabs.
        return new List<Wave>
        {
            new Wave { countMission = 8, typeMission = 1000, MinPosCam = 0, MaxPosCam = 20, delayTime = 1, TimeRateEnemy = 1, ListE = "Enemy1,Enemy1,Enemy1,Enemy1,Enemy1,Enemy1,Enemy1,Rock", ListEH = "", ListEG = "" },
            new Wave { countMission = 3, typeMission = 1, MinPosCam = 20, MaxPosCam = 40, delayTime = 1, TimeRateEnemy = 1, ListE = "Enemy1,Enemy1,Enemy1", ListEH = "EnemyHard1", ListEG = "" },
            new Wave { countMission = 8, typeMission = 1000, MinPosCam = 40, MaxPosCam = 60, delayTime = 1, TimeRateEnemy = 1, ListE = "Enemy1,Enemy1", ListEH = "EnemyHard1,EnemyHard1,EnemyHard1,EnemyHard1", ListEG = "EnemyGod1,EnemyGod1" },
        };
    }

    static void Map(string mode, int n)
    {
        var cam = Common();
        var camera = cam.AddComponent<CameraControl>();
        (camera.cameraState, camera.minX, camera.MaxX) = (CameraControl.CameraState.move, 0, 20);
        var waves = cam.AddComponent<WaveManager>();
        waves.listWave = Waves();
        // Hard levels are offset by 30 and god levels by 60; easy and normal share offset 0, so
        // hard 5 gives level 34.
        waves.level = n - 1 + (mode == "hard" ? 30 : mode == "god" ? 60 : 0);
        var info = cam.AddComponent<WaveInfo>();
        (info.mapName, info.indexMap, info.modeMap) = (mode.ToUpper() + " " + ((n - 1) / 10 + 1) + "-" + ((n - 1) % 10 + 1), n, mode);
        var ground = Obj("Ground", null, true, 0, -3);
        (ground.tag, ground.layer) = ("ground", LayerMask.NameToLayer("ground"));
        ground.AddComponent<Collider>();

        var canvas = Obj("Canvas").transform;
        var gm = Obj("GameManager").AddComponent<GameManager>();
        gm.go = Obj("Go", canvas, true, 400);
        gm.spawnPos = Obj("SpawnPos", null, true, -5, -3).transform;
        gm.tur = Tutorial(canvas);
        (gm.levelSkill, gm.nameSkill) = (levelSkill, nameSkill);

        var ui = Obj("UI", canvas).AddComponent<InitUIPlayerControl>();
        ui.hitTextControl = Obj("HitText", canvas).AddComponent<HitTextControl>();
        ui.hitTextControl.t = Label("Combo", ui.hitTextControl.transform, "");
        ui.hitTextControl.t.gameObject.SetActive(false);
        ui.textAnim = Obj("Banner", canvas, false).AddComponent<TextAnimControl>();
        // Banner order gives index 0 clear, 1 died and 2 time up; all start hidden.
        ui.textAnim.banner = new[] { "STAGE CLEAR", "YOU DIED", "TIME UP" }.Select((text, i) => Label("Banner" + i, ui.textAnim.transform, text).gameObject).ToArray();
        foreach (var b in ui.textAnim.banner) b.SetActive(false);
        Fill(ui.textAnim);
        ui.powerupNoti = Add<PowerUpNotiControl>("PowerUp", canvas, false);
        ui.outof = OutOff(canvas);
        ui.lvUp = Add<LevelUpControl>("LevelUp", canvas, false);
        // Add has already filled LevelUp, creating its obj child, so the graphics it created,
        // including inactive ones, are moved under obj.
        foreach (var g in ui.lvUp.GetComponentsInChildren<Graphic>(true)) g.transform.SetParent(ui.lvUp.obj.transform, false);
        ui.GraySkill = new[] { "GraySkill1", "GraySkill2", "GraySkill3", "GrayDash" }.Select(g => Add<GraySkillControl>(g, canvas, false)).ToArray();
        ui.winUi = Obj("Win", canvas, false).AddComponent<winUiControl>();
        ui.winUi.Star = Enumerable.Range(1, 3).Select(i => Obj("Star" + i, ui.winUi.transform, false)).ToArray();
        // The mission animators live on their own children, one per mission.
        ui.winUi.mission = Enumerable.Range(1, 3).Select(i => Obj("Mission" + i, ui.winUi.transform).AddComponent<Animator>()).ToArray();
        ui.winUi.t = new[] { "Exp", "GoldWon", "Time" }.Select(t => Label(t, ui.winUi.transform, "")).ToArray();
        ui.winUi.rewardGold = Obj("AdGold", ui.winUi.transform);
        ui.winUi.rewardGold.AddComponent<Button>();
        ui.winUi.rewardExp = Obj("AdExp", ui.winUi.transform);
        ui.winUi.rewardExp.AddComponent<Button>();
        // The Exp and GoldWon labels carry the two animators.
        ui.winUi.expAnim = ui.winUi.t[0].gameObject.AddComponent<Animator>();
        ui.winUi.goldAnim = ui.winUi.t[1].gameObject.AddComponent<Animator>();
        Fill(ui.winUi);
        ui.losePanel = Obj("Lose", canvas, false);
        Fill(ui);
        Add<hpPlayerControl>("HpBar", canvas);
        var pause = Add<PausePopUp>("Pause", canvas, false);
        // The same four listeners as Sound, wired on the pause popup after Add has filled it.
        pause.Music.onValueChanged.AddListener(v => pause.OnChangeMusic());
        pause.Fx.onValueChanged.AddListener(v => pause.OnChangeFX());
        pause.Efff.onValueChanged.AddListener(v => pause.ChangeEnableEff());
        pause.Vibra.onValueChanged.AddListener(v => pause.ChangeEnableVibra());
        // The game manager is filled last, after the UI it may reference is built.
        Fill(gm);
    }

    static void SpineScene()
    {
        Camera();
        var asset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        // A skeleton with three slots and three animations shared by the hero and the spawner.
        asset.skeletonData = new SkeletonData(new[] { "head", "body", "sword" }, new[] { "idle", "run", "attack" });
        var hero = Obj("Hero").AddComponent<SkeletonAnimation>();
        hero.skeletonDataAsset = asset;
        var tint = hero.gameObject.AddComponent<SkeletonColorInitialize>();
        tint.skeletonColor = new Color(0.5f, 0.5f, 1f);
        tint.slotSettings.Add(new SkeletonColorInitialize.SlotSettings { slot = "head", color = Color.yellow });
        tint.slotSettings.Add(new SkeletonColorInitialize.SlotSettings { slot = "cape", color = new Color(1f, 0f, 0f) });
        var spawner = Obj("Spawner").AddComponent<SpawnFromSkeletonDataExample>();
        (spawner.skeletonDataAsset, spawner.startingAnimation, spawner.count) = (asset, "run", 20);
    }

    static void Prefabs()
    {
        for (int i = 0; i < 4; i++)
        {
            // The copy keeps each factory on its own body; the shared for variable would be 4 by
            // the time any factory runs.
            var body = i;
            PoolManager.RegisterPrefab("Player" + i, () => Player(body));
            PoolManager.RegisterPrefab("Player_Clone" + i, () => PlayerClone(body));
            foreach (var part in new[] { "weapon", "helmet", "helmet_Clone" })
            {
                var name = part + i;
                // Each weapon and helmet part is a bare named object, e.g. "helmet_Clone2".
                PoolManager.RegisterPrefab(name, () => Obj(name));
            }
        }
        foreach (var name in new[] { "EffechangeMenu", "HitPlayer", "EffSwordSkill1", "EffRockInit", "EffRock", "EffHand" })
            PoolManager.RegisterPrefab(name, () => Effect(name, 1));
        PoolManager.RegisterPrefab("Slash", () => HitBox<BoxHitControl>("Slash"));
        PoolManager.RegisterPrefab("SlashSkill", () => HitBox<BoxHitControl>("SlashSkill"));
        // Slash boxes are short triggers that last 0.3 seconds; SlashFall uses the fall variant of
        // the hit script.
        PoolManager.RegisterPrefab("SlashFall", () => HitBox<BoxHitFallControl>("SlashFall"));
        PoolManager.RegisterPrefab("TextGold", () => FloatingText("TextGold"));
        PoolManager.RegisterPrefab("TextHp", () => FloatingText("TextHp"));
        PoolManager.RegisterPrefab("Gold", () =>
        {
            var g = Obj("Gold").AddComponent<goldControl>();
            // The gold pickup gets a plain collider, not a trigger.
            g.tag = "gold";
            g.gameObject.AddComponent<Rigidbody>();
            g.gameObject.AddComponent<Collider>();
            return g.gameObject;
        });
        PoolManager.RegisterPrefab("Soul", () =>
        {
            var s = Obj("Soul").AddComponent<soulControl>();
            s.speed = 8;
            s.gameObject.AddComponent<Collider>().isTrigger = true;
            return Fill(s).gameObject;
        });
        PoolManager.RegisterPrefab("Skill1", () =>
        {
            var s = Obj("Skill1").AddComponent<Skill1RenderControl>();
            // Three swords at x -6, 0 and 6, named Sword-6, Sword0 and Sword6.
            s.ListSword = new[] { -6, 0, 6 }.Select(x => Obj("Sword" + x, s.transform, true, x).transform).ToArray();
            return s.gameObject;
        });
        PoolManager.RegisterPrefab("SlashSkill3Obj", () =>
        {
            var s = Obj("SlashSkill3Obj").AddComponent<Skill3RenderControl>();
            s.speed = 20;
            s.gameObject.AddComponent<Collider>().isTrigger = true;
            return s.gameObject;
        });
        // Enemy tiers rise together: id, type, hp, damage, exp and gold all grow from normal to
        // hard to god.
        PoolManager.RegisterPrefab("Enemy1", () => Enemy("Enemy1", 1, 1, 30, 10, 5, 10));
        PoolManager.RegisterPrefab("EnemyHard1", () => Enemy("EnemyHard1", 2, 2, 80, 20, 15, 30));
        PoolManager.RegisterPrefab("EnemyGod1", () => Enemy("EnemyGod1", 3, 4, 200, 40, 40, 80));
        PoolManager.RegisterPrefab("Rock", () =>
        {
            var r = Obj("Rock").AddComponent<RockControl>();
            (r.tag, r.id, r.typeEnemy, r.hp, r.damage) = ("enemy", 4, 1, 1, 15);
            r.gameObject.AddComponent<Collider>().isTrigger = true;
            return Fill(r).gameObject;
        });
    }

    static GameObject Effect(string name, float seconds)
    {
        var go = Obj(name);
        // Every effect, hit box and floating text destroys itself after the given number of
        // seconds.
        go.AddComponent<SelfDestruct>().selfdestruct_in = seconds;
        return go;
    }

    static GameObject HitBox<T>(string name) where T : Component
    {
        var box = Effect(name, 0.3f);
        box.AddComponent<T>();
        box.AddComponent<Collider>().isTrigger = true;
        return box;
    }

    static GameObject FloatingText(string name)
    {
        var box = Effect(name, 1);
        Label("Text", box.transform, "");
        return box;
    }

    static GameObject Player(int body)
    {
        var p = Obj("Player" + body).AddComponent<Player1Control>();
        (p.tag, p.gameObject.layer) = ("Player", LayerMask.NameToLayer("player"));
        p.gameObject.AddComponent<Collider>();
        (p.baseGame, p.basePlayer) = (baseGame, basePlayer);
        (p.speed, p.highJump, p.speedDash, p.scaleSpeedD, p.TimeShadowRate) = (6, 12, 15, 1, 0.1f);
        return Fill(p).gameObject;
    }

    static GameObject PlayerClone(int body)
    {
        var c = Obj("Player_Clone" + body).AddComponent<ClonePlayerControl>();
        // The clone gets two skinned mesh children, Body and Cape, before Fill runs.
        c.gameObject.AddComponent<BodyClone>();
        Obj("Body", c.transform).AddComponent<SkinnedMeshRenderer>();
        Obj("Cape", c.transform).AddComponent<SkinnedMeshRenderer>();
        return Fill(c).gameObject;
    }

    static GameObject Enemy(string name, int id, int type, float hp, float damage, int exp, int gold)
    {
        var e = Obj(name).AddComponent<EnemyBase>();
        (e.tag, e.id, e.typeEnemy, e.hp, e.damage, e.exp, e.gold) = ("enemy", id, type, hp, damage, exp, gold);
        e.gameObject.AddComponent<Collider>();
        // Each enemy gets two trigger children, Sword tagged swordE and Skill tagged skillE, whose
        // damage script points back at the enemy.
        foreach (var (weapon, tag) in new[] { ("Sword", "swordE"), ("Skill", "skillE") })
        {
            var w = Obj(name + weapon, e.transform);
            w.tag = tag;
            w.AddComponent<Collider>().isTrigger = true;
            w.AddComponent<DamageEnemyControl>().EBase = e;
        }
        return Fill(e).gameObject;
    }
}
