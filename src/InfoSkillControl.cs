/*
 * Fills a skill info panel in one of two forms. The short form shows a single condition text,
 * blanks the next-level text and hides the price block. The long form shows the current and next
 * texts with gold and gem prices. Both forms show the level plus one, so level 0 reads "Lv.1".
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoSkillControl : MonoBehaviour
{
    public Image avatar;
    public Text nameText;
    public Text infoText;
    public Text levelText;
    public Text nowText;
    public Text nextText;
    public Text goldText;
    public Text gemText;
    public GameObject prices;

    public void ChangeUI(Sprite ava, string name, string info, int level, string condition, int index)
    {
        avatar.sprite = ava;
        nameText.text = name;
        infoText.text = info;
        levelText.text = "Lv." + (level + 1);
        nowText.text = condition;
        nextText.text = string.Empty;
        prices.SetActive(false);
    }
    public void ChangeUI(Sprite ava, string name, string info, int level, string now, string next, int gold, int gem, int index)
    {
        avatar.sprite = ava;
        nameText.text = name;
        infoText.text = info;
        levelText.text = "Lv." + (level + 1);
        nowText.text = now;
        nextText.text = next;
        goldText.text = "" + gold;
        gemText.text = "" + gem;
        prices.SetActive(true);
    }
}
