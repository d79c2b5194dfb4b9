/*
 * Player info panel. Start reads the saved level, name and experience from PlayerPrefs and fills
 * the level bar and its percentage. ClickMe toggles the panel with open and close animations.
 * ChangeText builds attack, defense and health from saved upgrade counts plus level scaling from
 * basePlayer.
 */
using UnityEngine;
using UnityEngine.UI;

public class infoGroundControl : MonoBehaviour
{
    public Text lvText;
    public Text nameText;
    public Text perText;
    public Text atk;
    public Text def;
    public Text hp;
    public Image bar;
    private int level;
    public BasePlayer basePlayer;
    public BaseGame[] baseGame;
    private bool isShow;
    public Animator animator;

	// Use this for initialization
	void Start ()
    {
        level = PlayerPrefs.GetInt("levelnv");
        lvText.text = "" + level;
        nameText.text = PlayerPrefs.GetString("name");
        // Experience needed for the next level is round(4 × ((level+1)^4.4 + 5) / 5). At level 1
        // that is 2^4.4 ≈ 21.1, then (21.1 + 5)/5 ≈ 5.22, times 4 ≈ 20.9, which rounds to 21; 10
        // saved exp then fills the bar to about 0.48. fillAmount is clamped to 0–1, so the
        // percentage never shows more than 100.
        bar.fillAmount = (PlayerPrefs.GetFloat("exp")) / Mathf.Round(4f * ((Mathf.Pow(level + 1,4.4f) + 5) / 5f ));
        perText.text = (bar.fillAmount * 100).ToString("F") + "%";
        isShow = false;
	}

    private void ChangeText(){
        // For n bought levels, the upgrade bonus is n × baseUp + n(n+1)/2 × valueUp. For example,
        // n 3, baseUp 10 and valueUp 2 give 30 + 12 = 42. Attack is then raised by attack1value
        // percent, and health by Passiveskill2value percent.
        float atk_tmp = Mathf.Round(PlayerPrefs.GetFloat("attacks") * baseGame[0].baseUp + PlayerPrefs.GetFloat("attacks") * (PlayerPrefs.GetFloat("attacks") + 1) * baseGame[0].valueUp / 2 * (1 + (PlayerPrefs.GetFloat("attack1value")/100) ));
        float def_tmp = Mathf.Round(PlayerPrefs.GetFloat("shields") * baseGame[1].baseUp + PlayerPrefs.GetFloat("shields") * (PlayerPrefs.GetFloat("shields") + 1) * baseGame[1].valueUp / 2);
        float hp_tmp = Mathf.Round(PlayerPrefs.GetFloat("healths") * baseGame[2].baseUp + PlayerPrefs.GetFloat("healths") * (PlayerPrefs.GetFloat("healths") + 1) * baseGame[2].valueUp / 2 * (1 + (PlayerPrefs.GetFloat("Passiveskill2value") / 100)));

        // The level term is base × (1 + v × level^scale − v), which equals base at level 1 because
        // 1^scale is 1.
        atk_tmp += Mathf.Round(basePlayer.baseA * (1 + (basePlayer.vA * Mathf.Pow(level, basePlayer.scaleA)) - basePlayer.vA));
        def_tmp += Mathf.Round(basePlayer.baseD * (1 + (basePlayer.vD * Mathf.Pow(level, basePlayer.scaleD)) - basePlayer.vD));
        hp_tmp += Mathf.Round(basePlayer.baseH * (1 + (basePlayer.vH * Mathf.Pow(level, basePlayer.scaleH)) - basePlayer.vH));

        atk.text = "" + atk_tmp;
        def.text = "" + def_tmp;
        hp.text = ""+hp_tmp;
    }

    public void ClickMe(){
        if(!isShow){
            isShow = true;
            animator.Play("infoOpen");
        }else{
            isShow = false;
            animator.Play("infoClose");
        }

    }
}
