/*
 * A singleton HUD hub for a level: it writes the title, stage, mission and timer text, forwards
 * button presses to the player by method name, and settles the end of a level. On a win it records
 * per-map stars, raises unlock levels, adds gold and experience in PlayerPrefs, then opens the win
 * UI. On a loss it counts losses and shows the lose panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class InitUIPlayerControl : MonoBehaviour
{
    public static InitUIPlayerControl Instance;
    public Text titleText;
    public Text stageText;
    public Text missionText;
    public Text timeText;
    public HitTextControl hitTextControl;
    public TextAnimControl textAnim;
    public PowerUpNotiControl powerupNoti;
    public OutOffGoldControl outof;
    public LevelUpControl lvUp;
    public GraySkillControl[] GraySkill;
    public winUiControl winUi;
    public GameObject losePanel;

    private void Awake()
    {
        // Other scripts read Instance, so they must not do so before this Awake runs.
        Instance = this;
    }
    public void ChangeTitleMap(string name)
    {
        titleText.text = name;
    }
    public void ChangeStageText(int cur, int total)
    {
        stageText.text = cur + "/" + total;
    }
    public void ChangeMissionText(int type, int count, int total)
    {
        missionText.text = count + "/" + total;
    }
    public void ChangeTextTime(int seconds)
    {
        // For example, 125 seconds gives "2:05".
        timeText.text = (seconds / 60) + ":" + (seconds % 60).ToString("00");
    }
    public void PlayerBt(string name)
    {
        // SendMessage invokes the method with this name on PlayerControl's GameObject.
        PlayerControl.Instance.SendMessage(name);
    }
    public void WinCall()
    {
        string mode = WaveInfo.Instance.modeMap;
        int index = WaveInfo.Instance.indexMap;
        // The first star is always earned. The other two depend on DamageTaken and the remaining
        // countdown.
        bool[] missions = { true, PlayerControl.Instance.DamageTaken > 0, WaveManager.Instance.timeCountDown >= 60 };
        int count = 0;
        for (int i = 0; i < 3; i++)
        {
            if (missions[i])
            {
                PlayerPrefs.SetInt("countStarmap" + mode + index + "-" + (i + 1), 1);
            }
            // Star flags are only set to 1 and never cleared, so count totals this map's stars
            // over all wins, from 1 to 3.
            count += PlayerPrefs.GetInt("countStarmap" + mode + index + "-" + (i + 1));
        }
        PlayerPrefs.SetInt("countStar" + mode + index, count);
        if (PlayerPrefs.GetInt("unlocklevel" + mode) < index + 1)
        {
            PlayerPrefs.SetInt("unlocklevel" + mode, index + 1);
        }
        if (mode == "normal" && index == 30 && PlayerPrefs.GetInt("unlocklevelhard") < 1)
        {
            PlayerPrefs.SetInt("unlocklevelhard", 1);
        }
        if (mode == "hard" && index == 30 && PlayerPrefs.GetInt("unlocklevelgod") < 1)
        {
            PlayerPrefs.SetInt("unlocklevelgod", 1);
        }
        // For example, goldLevel 50 with a passive value of 20 gives 60. The saved total also adds
        // 100 + 10 * index, but winUi receives only the 60.
        float gold = GameManager.Instance.goldLevel * (1 + PlayerPrefs.GetFloat("Passiveskill1value") / 100);
        PlayerPrefs.SetFloat("gold", PlayerPrefs.GetFloat("gold") + gold + 100 + 10 * index);
        // The experience bonus grows with the square of the index: index 4 adds 180.
        GameManager.Instance.ChangeExp(GameManager.Instance.expLevel + 100 + 5 * index * index, false);
        winUi.Init(missions, GameManager.Instance.expLevel, (int)gold, 180 - WaveManager.Instance.timeCountDown);
        if (PlayerPrefs.GetInt("tutorial") == 1)
        {
            PlayerPrefs.SetInt("tutorial", 2);
        }
    }
    public void LoseCall()
    {
        PlayerPrefs.SetInt("countlose", PlayerPrefs.GetInt("countlose") + 1);
        losePanel.SetActive(true);
    }
}
