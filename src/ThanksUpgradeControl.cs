/*
 * Runs one stat upgrade whose level is saved as a float under nameThinks and shown to the player
 * as level + 1. GetValue derives the current bonus, the next bonus, and the gold and gem prices
 * from that level and the BaseGame tuning, and caches the prices the buy methods charge. Gold
 * purchases are capped by the "levelnv" value and gem purchases are not. Each purchase saves the
 * new level, refreshes the display and, at certain levels, swaps the player's equipment.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThanksUpgradeControl : MonoBehaviour
{

    public string nameThinks;



    public Text currentText;
    public Text targetText;
    public Text goldText;
    public Text gemText;
    public Text levelText;
    public Button goldBT;
    public float Value;

    public float goldPrice;
    public float gemPrice;

    public float level;

    public BaseGame baseGame;
    public ParticleSystem p;
    public GameObject AnimEff;

    private void Start()
    {
        level = PlayerPrefs.GetFloat(nameThinks);
        GetValue(level);

    }

    private void GetValue(float index)
    {
        // The bonus at level n is the sum over steps 1..n of baseUp + step × valueUp. With n = 3,
        // baseUp 10 and valueUp 2 it is 30 + 3 × 4 × 2 / 2 = 42.
        Value = index * baseGame.baseUp + index * (index + 1) * baseGame.valueUp / 2f;
        // Price grows with the fourth power of the level: (n + 1) × base + (n + 2)(n + 1)³ × step.
        // At n = 0 that is base + 2 × step; at n = 1 it is 2 × base + 24 × step.
        goldPrice = (index + 1) * baseGame.basePriceUp + (index + 2) * (index + 1) * (index + 1) * (index + 1) * baseGame.valuePriceUp;
        gemPrice = (index + 1) * baseGame.baseGemUp + (index + 2) * (index + 1) * (index + 1) * (index + 1) * baseGame.valueGemUp;


        currentText.text = "+ " + GetString(Mathf.Round(Value));
        // Adds the next step, baseUp + valueUp × (n + 1), which gives the bonus at n + 1. From 42
        // above, adding 10 + 2 × 4 gives 60, the value at n = 4.
        targetText.text = "+ " + GetString(Mathf.Round(Value + baseGame.baseUp + baseGame.valueUp * (index + 1)));
        goldText.text = GetString(goldPrice);
        gemText.text = GetString(gemPrice);

        levelText.text = "Lv." + (index + 1);



    }


    public bool checkLevel()
    {

        level = PlayerPrefs.GetFloat(nameThinks);
        // Recomputes the prices from the saved level with the same formulas as GetValue, so the
        // result does not depend on the cached values.
        goldPrice = (level + 1) * baseGame.basePriceUp + (level + 2) * (level + 1) * (level + 1) * (level + 1) * baseGame.valuePriceUp;
        gemPrice = (level + 1) * baseGame.baseGemUp + (level + 2) * (level + 1) * (level + 1) * (level + 1) * baseGame.valueGemUp;

        // While level + 1 is below "levelnv", either currency suffices; at or above it only gems
        // count, matching the gold cap in ClickBuyGold. With levelnv 5, level 3 allows gold, while
        // level 4 allows only gems.
        if (PlayerPrefs.GetFloat(nameThinks) + 1 < PlayerPrefs.GetInt("levelnv"))
        {
            if (goldPrice <= PlayerPrefs.GetFloat("gold") || gemPrice <= PlayerPrefs.GetFloat("gem"))
            {
                return true;
            }
            else
            {

                return false;
            }
        }
        else
        {

            if (gemPrice <= PlayerPrefs.GetFloat("gem"))
            {
                return true;
            }
            else
            {

                return false;
            }
        }


    }
    string GetString(float value)
    {
        if (value < 10000f)
        {
            return ((int)value).ToString();
        }
        if (value < 1000000f)
        {
            value /= 1000f;
            return value.ToString("F1") + "K";
        }
        if (value < 1000000000f)
        {
            value /= 1000000f;
            return value.ToString("F1") + "M";
        }
        if (value < 1000000000000f)
        {
            value /= 1000000000f;
            return value.ToString("F1") + "B";
        }
        value /= 1000000000000f;
        return value.ToString("F1") + "T";
    }


    public void ClickBuyGold()
    {
        // This is the same condition as level + 1 < levelnv; failing it shows notiMode 3 instead
        // of charging.
        if (level < PlayerPrefs.GetInt("levelnv") - 1)
        {
            // Charges the cached goldPrice, which GetValue set from the current level at Start or
            // after the last purchase.
            if (PlayerPrefs.GetFloat("gold") >= goldPrice)
            {
                PlayerPrefs.SetFloat("gold", PlayerPrefs.GetFloat("gold") - goldPrice);
                AudioControl.Instance.OnButton(0);
                level++;
                PlayerPrefs.SetFloat(nameThinks, level);

                GetValue(level);
                PlayerControl.Instance.ChangePush();
                MenuControl.Instance.goldTextControl.Change();
                if (!AnimEff.activeInHierarchy)
                AnimEff.SetActive(true);
                checkChange((int)level);

            }
            else
            {
                MenuControl.Instance.outOff.InitGameObj(1);
            }
        }
        else {
            MenuControl.Instance.notiMode.Init(3);
        }
    }
    public void ClickBuyGem()
    {

        // There is no levelnv check here, so gems can raise the level past the gold cap.
        if (PlayerPrefs.GetFloat("gem") >= gemPrice)
        {

            PlayerPrefs.SetFloat("gem", PlayerPrefs.GetFloat("gem") - gemPrice);
            AudioControl.Instance.OnButton(0);

            level++;
            PlayerPrefs.SetFloat(nameThinks, level);

            GetValue(level);
            if (!AnimEff.activeInHierarchy)
                AnimEff.SetActive(true);
            PlayerControl.Instance.ChangePush();
            MenuControl.Instance.gemTextControl.Change();

            checkChange((int)level);
        }
        else
        {
            MenuControl.Instance.outOff.InitGameObj(2);
        }

    }
    /// <summary>
    /// The +1 makes the cases fire on the displayed level: saved levels 4, 14 and 29 show as Lv.5,
    /// 15 and 30 and switch the weapon, body or helmet to tiers 1, 2 and 3. Only "attacks",
    /// "shields" and "healths" react; any other name does nothing.
    /// </summary>
    void checkChange(int l)
    {

        l += 1;
        switch (l)
        {
            case 5:
                {

                    if (nameThinks == "attacks")
                    {
                        PlayerPrefs.SetInt("indexweapon", 1);
                        PlayerControl.Instance.changeKiem(1);
                    }
                    else if (nameThinks == "shields")
                    {
                        // For shields, Des is called on the current player before
                        // MenuControl.CreatePlayer builds one with the new body. Weapon and helmet
                        // each go through a single PlayerControl call.
                        PlayerPrefs.SetInt("indexbody", 1);
                        PlayerControl.Instance.Des();
                        MenuControl.Instance.CreatePlayer(1);
                    }
                    else if (nameThinks == "healths")
                    {
                        PlayerPrefs.SetInt("indexhelmet", 1);
                        PlayerControl.Instance.changeMu(1);
                    }
                    return;
                }
            case 15:
                {

                    if (nameThinks == "attacks")
                    {
                        PlayerPrefs.SetInt("indexweapon", 2);
                        PlayerControl.Instance.changeKiem(2);
                    }
                    else if (nameThinks == "shields")
                    {
                        PlayerPrefs.SetInt("indexbody", 2);
                        PlayerControl.Instance.Des();
                        MenuControl.Instance.CreatePlayer(2);
                    }
                    else if (nameThinks == "healths")
                    {
                        PlayerPrefs.SetInt("indexhelmet", 2);
                        PlayerControl.Instance.changeMu(2);
                    }
                    return;
                }
            case 30:
                {

                    if (nameThinks == "attacks")
                    {
                        PlayerPrefs.SetInt("indexweapon", 3);
                        PlayerControl.Instance.changeKiem(3);
                    }
                    else if (nameThinks == "shields")
                    {
                        PlayerPrefs.SetInt("indexbody", 3);
                        PlayerControl.Instance.Des();
                        MenuControl.Instance.CreatePlayer(3);
                    }
                    else if (nameThinks == "healths")
                    {
                        PlayerPrefs.SetInt("indexhelmet", 3);
                        PlayerControl.Instance.changeMu(3);
                    }
                    return;
                }
        }
    }

}
