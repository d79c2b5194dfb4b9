/*
 * Per-match controller. Awake publishes the instance and stores the camera's half-extents. Start
 * spawns the player saved in PlayerPrefs and enters tutorial or playing state, and Update adds
 * frame time to the saved play time while playing. Other scripts call it for floating gold and
 * damage numbers, for levelling from saved experience with skill unlocks, for replay or return to
 * menu through LoadingControl, and for the tutorial steps.
 */
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public GameObject go;
    public float ScreenWidth;
    public float ScreenHeight;
    public int goldLevel;
    public int expLevel;
    public bool LevelUp;
    public int[] levelSkill;
    public string[] nameSkill;
    public Transform spawnPos;
    public TurMenuControl tur;

    private void Awake()
    {
        Instance = this;
        // Both values come out negative: minus half the camera height, then that times the aspect.
        // Example: size 5 and aspect 2 give -5 and -10.
        ScreenHeight = -Camera.main.orthographicSize;
        ScreenWidth = ScreenHeight * Camera.main.aspect;
    }
    void Start()
    {
        PoolManager.Pools["player"].Spawn("Player" + PlayerPrefs.GetInt("indexbody")).GetComponent<PlayerControl>().Init(PlayerPrefs.GetInt("indexweapon"), PlayerPrefs.GetInt("indexhelmet"), spawnPos.position);
        if (PlayerPrefs.GetInt("tutorial") == 1)
        {
            GameStatesControl.Instance.gameState = GameStatesControl.GameState.tutorial;
            // The in-game tutorial starts at step 13; ClickTur1 and ClickTur2 show steps 14 and
            // 15, and ClickTur3 closes it and starts play.
            tur.Init(13, null, tur.transform.parent);
        }
        else
        {
            GameStatesControl.Instance.gameState = GameStatesControl.GameState.playing;
        }
    }
    void Update()
    {
        if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing)
        {
            PlayerPrefs.SetFloat("timeplayed", PlayerPrefs.GetFloat("timeplayed") + Time.deltaTime);
        }
    }
    public void CreateTextGold(int value, Vector3 pos)
    {
        Transform t = PoolManager.Pools["effect"].Spawn("TextGold");
        t.position = pos;
        t.GetComponentInChildren<Text>().text = "+" + value;
    }
    public void CreateTextHp(Transform trs, int value, bool isCrit, bool isPlayer)
    {
        Transform t = PoolManager.Pools["effect"].Spawn("TextHp");
        t.position = trs.position;
        Text txt = t.GetComponentInChildren<Text>();
        txt.text = "" + value;
        // Player damage is red whatever isCrit says; enemy hits are yellow when critical,
        // otherwise white.
        txt.color = isPlayer ? new Color(1, 0, 0, 1) : isCrit ? Color.yellow : Color.white;
    }
    public void ChangeExp(int exp, bool show)
    {
        int oldLevel = PlayerPrefs.GetInt("levelnv");
        int level = oldLevel;
        float e = PlayerPrefs.GetFloat("exp") + exp;
        // Experience needed to leave level L is round(4 * ((L+1)^4.4 + 5) / 5), and leftover
        // experience carries over. Example: at level 0 the need is round(4.8) = 5, so 12 saved
        // experience reaches level 1 with 7 left; level 1 needs round(20.89) = 21, so the loop
        // stops.
        float need = Mathf.Round(4 * ((Mathf.Pow(level + 1, 4.4f) + 5) / 5));
        while (e >= need)
        {
            e -= need;
            level++;
            need = Mathf.Round(4 * ((Mathf.Pow(level + 1, 4.4f) + 5) / 5));
        }
        PlayerPrefs.SetFloat("exp", e);
        if (level > oldLevel)
        {
            PlayerPrefs.SetInt("levelnv", level);
            LevelUp = true;
            // Every skill whose required level has been reached gets its flag set, including
            // skills that were unlocked before.
            for (int i = 0; i < levelSkill.Length; i++)
            {
                if (level >= levelSkill[i])
                {
                    PlayerPrefs.SetInt("ul" + nameSkill[i], 1);
                }
            }
            PlayerControl p = PlayerControl.Instance;
            InitUIPlayerControl.Instance.lvUp.Init(level, e / need, p.CalculatorBaseDamage(oldLevel), p.CalculatorBaseDamage(level), p.CalculatorBaseDef(oldLevel), p.CalculatorBaseDef(level), p.CalculatorBaseHp(oldLevel), p.CalculatorBaseHp(level));
            if (show)
            {
                InitUIPlayerControl.Instance.lvUp.ActiveNow();
            }
        }
    }
    public void RePlay()
    {
        // A replay costs 10 stamina and loads the scene stored under "nextscenes"; without enough
        // stamina, only a notice opens.
        if (StaminaControl.Instance.CheckStamina(10))
        {
            Time.timeScale = 1;
            GameStatesControl.Instance.gameState = GameStatesControl.GameState.playing;
            StaminaControl.Instance.changeStamina(-10);
            LoadingControl.Instance.CallNext();
        }
        else
        {
            InitUIPlayerControl.Instance.outof.InitGameObj(3);
        }
    }
    public void Home()
    {
        Time.timeScale = 1;
        GameStatesControl.Instance.gameState = GameStatesControl.GameState.menu;
        WaveManager.Instance.ResetSelectMap();
        PlayerPrefs.SetString("nextscenes", "Menu");
        LoadingControl.Instance.CallNext();
    }
    public void ClickTur1()
    {
        tur.Init(14, null, tur.transform.parent);
    }
    public void ClickTur2()
    {
        tur.Init(15, null, tur.transform.parent);
    }
    public void ClickTur3()
    {
        tur.gameObject.SetActive(false);
        GameStatesControl.Instance.gameState = GameStatesControl.GameState.playing;
    }
}
