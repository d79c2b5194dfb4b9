/*
 * Main menu controller. Start sets menu state, refreshes the gold, gem and stamina counters, shows
 * the saved player body, acts on one-shot requests that other scenes leave in the static fields,
 * and resumes the menu tutorial from its saved stage. Each OnClick method is one tutorial step: it
 * opens the panel or does the action that step points at, then moves the guide to the next step
 * and button.
 */
using UnityEngine;
using PathologicalGames;

public class MenuControl : MonoBehaviour
{
    public static MenuControl Instance;
    /// <summary>
    /// A nonzero value asks the next menu Start to open that shop tab, counted from 1; it is
    /// cleared after use.
    /// </summary>
    public static int openShop;
    /// <summary>
    /// When true, the next menu Start opens level select and clears the flag.
    /// </summary>
    public static bool slm;
    public BaseGame[] baseGame;
    public NotiModeControl notiMode;
    public GameObject EffXoay;
    public OutOffGoldControl outOff;
    public PowerUpNotiControl powerUpnoti;
    public textControl goldTextControl;
    public textControl gemTextControl;
    public textControl staminaTextControl;
    public UIMenuControl[] panels;
    public GameObject selectLevel;
    public GameObject upgradePanel;
    public GameObject skillPanel;
    public GameObject storePanel;
    public StoreControl store;
    public Transform playerPos;
    public TurMenuControl tur;
    public Transform playBt;
    public Transform fightBt;
    public Transform upgradeBt;
    public Transform upgradeGemBt;
    public Transform skillBt;
    public Transform skillGoldBt;
    public Transform skillGemBt;
    public Transform storeBt;
    public LevelButton level1;
    public ThanksUpgradeControl upgrade1;
    public SkillUIControl skillUI;

    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        GameStatesControl.Instance.gameState = GameStatesControl.GameState.menu;
        goldTextControl.Change();
        gemTextControl.Change();
        staminaTextControl.Change();
        CreatePlayer(PlayerPrefs.GetInt("indexbody"));
        if (slm)
        {
            selectLevel.SetActive(true);
            slm = false;
        }
        if (openShop != 0)
        {
            OpenShop(openShop);
            openShop = 0;
        }
        // Stage 0 starts the play walkthrough and stage 2 the upgrade walkthrough. The menu sets
        // stage 1 when the tutorial level starts and stage 3 when the store step ends, and neither
        // of those resumes here.
        if (PlayerPrefs.GetInt("tutorial") == 0)
        {
            tur.Init(0, playBt, tur.transform.parent);
        }
        else if (PlayerPrefs.GetInt("tutorial") == 2)
        {
            tur.Init(1, upgradeBt, tur.transform.parent);
        }
    }
    public void CloseAllPanel()
    {
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].gameObject.SetActive(false);
        }
    }
    public void OpenShop(int n)
    {
        storePanel.SetActive(true);
        // Tab numbers drop by one here: OpenShop(1) opens StoreControl tab 0.
        store.OpenPanel(n - 1);
    }
    public void CreatePlayer(int index)
    {
        PoolManager.Pools["player"].Spawn("Player" + index).GetComponent<PlayerControl>().Init(PlayerPrefs.GetInt("indexweapon"), PlayerPrefs.GetInt("indexhelmet"), playerPos.position, true);
    }
    public void OnClickTur1()
    {
        selectLevel.SetActive(true);
        tur.Init(11, level1.transform, tur.transform.parent);
    }
    public void OnclickTurSlLv1()
    {
        level1.ClickMe();
        tur.Init(12, fightBt, tur.transform.parent);
    }
    public void OnClickTurSLLV2()
    {
        // GameManager.Start runs the in-game tutorial when this value is 1.
        PlayerPrefs.SetInt("tutorial", 1);
        SelectLevelControl.Instance.Play();
    }
    public void OnClickTurUpgrade()
    {
        upgradePanel.SetActive(true);
        tur.Init(4, null, tur.transform.parent);
    }
    public void OnClickUpgrade1()
    {
        tur.Init(5, upgrade1.goldBT.transform, tur.transform.parent);
    }
    public void OnClickUpgrade2()
    {
        upgrade1.ClickBuyGold();
        tur.Init(6, upgradeGemBt, tur.transform.parent);
    }
    public void OnClickUpgrade3()
    {
        upgrade1.ClickBuyGem();
        // Step numbers do not follow call order: after the gem upgrade the guide goes to step 2 on
        // the skill button, and after the skill steps it goes to step 3 on the store button.
        tur.Init(2, skillBt, tur.transform.parent);
    }
    public void OnClickTurSkill()
    {
        skillPanel.SetActive(true);
        tur.Init(7, null, tur.transform.parent);
    }
    public void OnClickSkill1()
    {
        tur.Init(8, skillGoldBt, tur.transform.parent);
    }
    public void OnClickSkill2()
    {
        skillUI.BuyGold();
        tur.Init(9, skillGemBt, tur.transform.parent);
    }
    public void OnClickSkill3()
    {
        skillUI.BuyGem();
        tur.Init(3, storeBt, tur.transform.parent);
    }
    public void OnClickTurStore()
    {
        storePanel.SetActive(true);
        tur.Init(10, null, tur.transform.parent);
    }
    public void OnClickStore1()
    {
        storePanel.SetActive(false);
        tur.gameObject.SetActive(false);
        PlayerPrefs.SetInt("tutorial", 3);
    }
}
