/*
 * Shows details for the selected skill and runs its upgrade buttons; on enable every skill reloads
 * its level and the first skill is selected. clickinforSkill builds the current and next-level
 * text, passes it with prices to InfoSkillControl, and highlights only the selected skill. The buy
 * methods act on the remembered _indexSelect and refresh the panel when a purchase succeeds.
 */
using UnityEngine;
using UnityEngine.UI;
public class SkillUIControl : MonoBehaviour
{

    public SkillObjControl[] skillObj;


    public InfoSkillControl inforControl;
    public GameObject arrow;

    public GameObject checkObj;
    private int _indexSelect;

    private void OnEnable()
    {
        _indexSelect = 0;
        for (int i = 0; i < skillObj.Length; i++)
        {
            skillObj[i].Init();
        }
        clickinforSkill(0);
    }


    public void clickinforSkill(int indexSelect)
    {
        string skillInfor;
        string nextInfor = string.Empty;
        _indexSelect = indexSelect;
        // Level 0 shows "+0". Otherwise the current bonus is value[level - 1], so level 3 shows
        // value[2], followed by "% " and the stat name.
        skillInfor = ((skillObj[indexSelect].level == 0) ? "+0" : ("+" + skillObj[indexSelect].TextValue + skillObj[indexSelect].value[skillObj[indexSelect].level - 1])) + "% " + skillObj[indexSelect].ValueOfSkill; ;
        if (skillObj[indexSelect].level < 10)
        {
            // The next-level line uses value[level], the entry a purchase at this level would
            // store. At level 10 there is no next entry, so the line is empty and the arrow is
            // hidden.
            nextInfor = "\n \n+" + skillObj[indexSelect].TextValue + skillObj[indexSelect].value[skillObj[indexSelect].level] + "% " + skillObj[indexSelect].ValueOfSkill;
            arrow.SetActive(true);
        }
        else
        {
            nextInfor = string.Empty;
            arrow.SetActive(false);
        }

        if (!skillObj[indexSelect].isPassive)
        {
            // At level 0 the cooldown comes from the saved countdown preference, because
            // countDown[level - 1] would be index -1.
            skillInfor += "\n Cooldown " + ((skillObj[indexSelect].level == 0) ? PlayerPrefs.GetFloat(skillObj[indexSelect].name + "countdown") : (skillObj[indexSelect].countDown[skillObj[indexSelect].level - 1])) + " s";
            if (skillObj[indexSelect].level < 10)
            {
                nextInfor += "\n Cooldown " + skillObj[indexSelect].countDown[skillObj[indexSelect].level] + " s";
            }
            else
            {
                nextInfor = string.Empty;
            }
        }
        // A locked skill gets level -1 and its unlock condition text instead of stats and prices,
        // and the arrow stays hidden even below level 10.
        if (PlayerPrefs.GetInt("ul" + skillObj[indexSelect].name) == 0)
        {
            arrow.SetActive(false);

            inforControl.ChangeUI(skillObj[indexSelect].ava, skillObj[indexSelect].nameSkill, skillObj[indexSelect].infor, -1, skillObj[indexSelect].dieukien, indexSelect);

        }
        else
        {
            // Both prices are computed for the current level, which are the same values
            // SkillObjControl charges on purchase.
            inforControl.ChangeUI(skillObj[indexSelect].ava, skillObj[indexSelect].nameSkill, skillObj[indexSelect].infor, skillObj[indexSelect].level - 1, skillInfor, nextInfor, skillObj[indexSelect].CalculatorPrice(skillObj[indexSelect].level, skillObj[indexSelect].FirstGold), skillObj[indexSelect].CalculatorPrice(skillObj[indexSelect].level, skillObj[indexSelect].FirstGem), indexSelect);

        }
        for (int i = 0; i < skillObj.Length; i++)
        {
            if (i == indexSelect)
            {
                skillObj[i].Eff.SetActive(true);
            }
            else skillObj[i].Eff.SetActive(false);
        }
    }

    public void  BuyGold() {
        // The unlock check runs first, so a locked skill never reaches BuyGold or its shortage
        // notice.
        if (PlayerPrefs.GetInt("ul" + skillObj[_indexSelect].name) != 0 && skillObj[_indexSelect].BuyGold())
        {
            clickinforSkill(_indexSelect);
            AudioControl.Instance.OnButton(0);

        }
    }

    public void BuyGem()
    {
        if (PlayerPrefs.GetInt("ul" + skillObj[_indexSelect].name) != 0 && skillObj[_indexSelect].BuyGem())
        {
            clickinforSkill(_indexSelect);
            AudioControl.Instance.OnButton(0);

        }
    }
}
