/*
 * Holds one skill's data and handles its upgrade purchases; the level is saved under the skill's
 * name and unlocking under "ul" plus the name. Check, BuyGold and BuyGem share CalculatorPrice. A
 * purchase saves the value and cooldown for the level being bought before raising the level, so
 * value and countDown need at least ten entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillObjControl : MonoBehaviour
{
    public Sprite ava;
    public string name;
    public string nameSkill;
    public string infor;
    public string dieukien;
    public string ValueOfSkill;
    public bool isPassive;
    public int level;
    public int[] value;
    public float[] countDown;
    public string TextValue;

    public float FirstGold;
    public float FirstGem;
    public float VPrice;
    public float scalePrice;


    public GameObject Eff;

    public Animator animator;

    public Image img;

    public Sprite[] spr;

    public GameObject effAnimator;


    public void Init()
    {
        level = PlayerPrefs.GetInt(name);
        // A stored 0 means locked and shows spr[0]; any other value shows spr[1].
        if (PlayerPrefs.GetInt("ul" + name) == 0) img.sprite = spr[0];
        else img.sprite = spr[1];
        
    }
    public bool Check()
    {
        if (PlayerPrefs.GetInt("ul" + name) == 0) return false;
        level = PlayerPrefs.GetInt(name);
        // Either currency is enough for Check, but it returns true only when the level is also
        // below the cap of 10.
        if (PlayerPrefs.GetFloat("gold") >= CalculatorPrice(level, FirstGold) || PlayerPrefs.GetFloat("gem") >= CalculatorPrice(level, FirstGem))
        {
            if (level < 10)
                return true;
            else return false;
        }
        return false;
    }
    public int CalculatorPrice(int level, float fi)
    {
        // Price is ((level - 1) ^ VPrice × scalePrice + level) × fi, rounded to an int. Level 3,
        // VPrice 2, scalePrice 1.5 and fi 100 give (4 × 1.5 + 3) × 100 = 900. With a positive
        // VPrice, level 1 costs exactly fi.
        return System.Convert.ToInt32((Mathf.Pow(level - 1, VPrice) * scalePrice + level) * fi);
    }

    public void ActiceAnimator()
    {
        if (!effAnimator.activeInHierarchy)
            effAnimator.SetActive(true);
    }
    public bool BuyGold()
    {
        if (PlayerPrefs.GetFloat("gold") >= CalculatorPrice(level, FirstGold) && level < 10)
        {
            // Deducts the price computed from the level before the increment below, which is the
            // same price tested above.
            PlayerPrefs.SetFloat("gold", PlayerPrefs.GetFloat("gold") - CalculatorPrice(level, FirstGold));
            MenuControl.Instance.goldTextControl.Change();
            // value[level] and countDown[level] are read before level++, so buying from level 0
            // stores entry 0. Passive skills store no cooldown.
            PlayerPrefs.SetFloat(name + "value", value[level]);
            if (!isPassive)
            {
                PlayerPrefs.SetFloat(name + "countdown", countDown[level]);
            }
            PlayerControl.Instance.ChangePush();
            level++;
            PlayerPrefs.SetInt(name, level);
            return true;
        }
        else {
            // At the cap the purchase fails silently; below it, the shortage notice shows with 1
            // for gold and 2 for gem.
            if (level < 10)
            {
                MenuControl.Instance.outOff.InitGameObj(1);
            }
            return false;
        }
    }
    public bool BuyGem()
    {
        if (PlayerPrefs.GetFloat("gem") >= CalculatorPrice(level, FirstGem) && level < 10)
        {
            PlayerPrefs.SetFloat("gem", PlayerPrefs.GetFloat("gem") - CalculatorPrice(level, FirstGem));
            MenuControl.Instance.gemTextControl.Change();
            PlayerPrefs.SetFloat(name + "value", value[level]);
            if (!isPassive)
            {
                PlayerPrefs.SetFloat(name + "countdown", countDown[level]);
            }
            PlayerControl.Instance.ChangePush();
            level++;
            PlayerPrefs.SetInt(name, level);
            return true;
        }
        else {
            if (level < 10)
            {
                MenuControl.Instance.outOff.InitGameObj(2);
            }
            return false;
        }
    }
}
