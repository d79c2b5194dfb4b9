/*
 * Fills the level-select popup for one level: picks the panel sprite by mode, writes the
 * world-level label and the gold and EXP rewards, and lights up to three stars from saved flags.
 */
using UnityEngine;
using UnityEngine.UI;
public class PopUpSlLevelControl : MonoBehaviour {
    public Image imgPop;
    public Text txtLevel;
    public Text goldreward;
    public Text expreward;
    public GameObject[] starMission;
    public Text[] textMission;
    public Sprite[] spr;
    /// <summary>
    /// index is 1-based within a mode, and the rewards use it as the win pays them.
    /// </summary>
    public void activeObj(int index,string mode)
    {
        gameObject.SetActive(true);


        int indexP = 0;

        // An unknown mode leaves the previous sprite in place.
        switch (mode)
        {
            case "normal":
                indexP = 0;
                imgPop.sprite = spr[0];
                break;
            case "hard":
                indexP = 30;
                imgPop.sprite = spr[1];
                break;
            case "god":
                indexP = 60;
                imgPop.sprite = spr[2];
                break;
        }

        // Ten levels per world: index 23 gives (22 / 10 + 1) and (22 % 10 + 1), shown as LEVEL
        // 3-3.
        txtLevel.text = "LEVEL "+ ((index - 1) / 10 +1) + "-" + ((index - 1) % 10 + 1); 

        goldreward.text = "+ " + (100 + 10 * index) + " GOLD";
        // EXP grows with the square of the index: level 5 gives 100 + 5 * 25 = 225.
        expreward.text = "+ " + (100 + 5 * index * index) + " EXP";

        
        // Star i is on when the key countStarmap + mode + index + "-" + i holds 1, such as
        // countStarmapnormal5-2; starMission and textMission need three entries each.
        for (int i = 1; i < 4;i++ )
        {
            if (PlayerPrefs.GetInt("countStarmap" + mode + index + "-" + i ) == 1)
            {
                starMission[i-1].SetActive(true);
                textMission[i - 1].color = Color.yellow;
            }
            else
            {
                starMission[i -1].SetActive(false);
                textMission[i - 1].color = Color.white;
            }
        }
    }
	

}
