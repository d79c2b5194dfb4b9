/*
 * Refreshes the profile panel from PlayerPrefs each time it is enabled: level and name, EXP
 * progress, each base stat beside its upgrade bonus, crit values, campaign completion, play time
 * and kills.
 */
using UnityEngine;
using UnityEngine.UI;


public class ProfileControl : MonoBehaviour {
    public Text EXP;
    public Text ATK;
    public Text DEF;
    public Text HP;
    public Text CRIT;
    public Text CRITDAM;
    public Text GAMECOM;
    public Text TIMEPLAY;
    public Text ENEMYKILL;
    public Text ENDLESSMODE;
    public Text NAME;
    public Text TEXTBAR;
    public Text LEVEL;
    public Image BAR;

    public BasePlayer basePlayer;
    public BaseGame[] baseGame;

    private void OnEnable()
    {
        int level = PlayerPrefs.GetInt("levelnv");
        LEVEL.text = "" + level;
        NAME.text = PlayerPrefs.GetString("name");
        // EXP for the next level is round(4 * ((level + 1)^4.4 + 5) / 5); at level 1 that is
        // round(4 * 26.11 / 5) = 21, so 7 EXP fills a third of the bar, and the EXP text shows
        // that fill as a percentage.
        BAR.fillAmount = PlayerPrefs.GetFloat("exp") / Mathf.Round(4 * ((Mathf.Pow(level+1, 4.4f) + 5) / 5));
        EXP.text = "" + (BAR.fillAmount*100).ToString("F") + "%";
        // Upgrade bonuses use the same arithmetic series as PlayerControl.Init; for attack and
        // health the stored percentage scales only the valueUp term.
        float atk1 = Mathf.Round(PlayerPrefs.GetFloat("attacks") * baseGame[0].baseUp + PlayerPrefs.GetFloat("attacks") * (PlayerPrefs.GetFloat("attacks") + 1) * baseGame[0].valueUp / 2 * (1 + PlayerPrefs.GetFloat("attack1value") / 100));
        float def1 = Mathf.Round(PlayerPrefs.GetFloat("shields") * baseGame[1].baseUp + PlayerPrefs.GetFloat("shields") * (PlayerPrefs.GetFloat("shields") + 1) * baseGame[1].valueUp / 2);
        float hi1 = Mathf.Round(PlayerPrefs.GetFloat("healths") * baseGame[2].baseUp + PlayerPrefs.GetFloat("healths") * (PlayerPrefs.GetFloat("healths") + 1) * baseGame[2].valueUp / 2 * (1 + PlayerPrefs.GetFloat("Passiveskill2value") / 100));

        // Level curve in plain text, then the upgrade bonus in green rich text after a tab.
        ATK.text = "" + Mathf.Round(basePlayer.baseA * (1 + basePlayer.vA * Mathf.Pow(level, basePlayer.scaleA) - basePlayer.vA)) + "\t<color=green> (+" + atk1 + ")</color>";

        DEF.text = "" + Mathf.Round(basePlayer.baseD * (1 + basePlayer.vD * Mathf.Pow(level, basePlayer.scaleD) - basePlayer.vD)) + "\t<color=green> (+" + def1 + ")</color>";

        HP.text = "" + Mathf.Round(basePlayer.baseH * (1 + basePlayer.vH * Mathf.Pow(level, basePlayer.scaleH) - basePlayer.vH)) + "\t<color=green> (+" + hi1 + ")</color>";

        CRIT.text = "" + PlayerPrefs.GetFloat("Passiveskill3value") + "% " + "\t<color=green> (+0%)</color>";
        CRITDAM.text = "" + PlayerPrefs.GetFloat("MaxCritDamage");

        // Completion counts 90 levels, 30 per mode; the highest mode with progress adds the full
        // modes below it: unlocklevelhard 12 gives (12 + 30) / 90 = 46.67%.
        if (PlayerPrefs.GetInt("unlocklevelgod") > 0)
        {
            GAMECOM.text = "" + ((PlayerPrefs.GetInt("unlocklevelgod") + 60f) / 90f * 100f).ToString("F") + "%";
        }
        else if(PlayerPrefs.GetInt("unlocklevelhard") > 0)
        {
            GAMECOM.text = "" + ((PlayerPrefs.GetInt("unlocklevelhard") + 30f) / 90f * 100f).ToString("F") + "%";
        }
        else
        {
            GAMECOM.text = "" + (PlayerPrefs.GetInt("unlocklevelnormal") / 90f * 100f).ToString("F") + "%";
        }
        
        //timeplayed hour:min:secon
        TIMEPLAY.text = "" + (int)(PlayerPrefs.GetFloat("timeplayed") / 3600) + " : " + ((int)((PlayerPrefs.GetFloat("timeplayed") % 3600) / 60)).ToString("00") + " : " + ((int)((PlayerPrefs.GetFloat("timeplayed") % 3600) % 60)).ToString("00");
        ENEMYKILL.text = "" + PlayerPrefs.GetFloat("enemykilled");
        // Shows the same timeplayed value in the same format.
        ENDLESSMODE.text = "" + (int)(PlayerPrefs.GetFloat("timeplayed") / 3600) + " : " + ((int)((PlayerPrefs.GetFloat("timeplayed") % 3600) / 60)).ToString("00") + " : " + ((int)((PlayerPrefs.GetFloat("timeplayed") % 3600) % 60)).ToString("00");
    }

}
