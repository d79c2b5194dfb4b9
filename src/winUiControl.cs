/*
 * Win screen. Init shows it with zeroed exp and gold and the elapsed time, resets the lose counter
 * and opens the delayed level-up panel if the saved level rose during the fight. ActiveStar plays
 * the complete animation for each finished mission, lights one star per finished mission and, 0.3
 * seconds later, starts the counters. Update then eases the exp and gold displays toward their
 * totals. A finished rewarded ad doubles either total and runs that counter again.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class winUiControl : MonoBehaviour
{
    /// <summary>
    /// One flag per mission, matched by index to mission; Star needs at least as many entries as
    /// there are true flags.
    /// </summary>
    private bool[] complMiss;
    public GameObject[] Star;
    public Animator[] mission;
    public Text[] t;

    private int _gold;
    private int _exp;
    private float curGold;
    private float curExp;
    public Animator expAnim;
    public Animator goldAnim;
    bool isChangeGold;
    bool isChangeExp;
    public GameObject rewardGold;
    public GameObject rewardExp;

    /// <summary>
    /// time is in seconds, so 125 shows "2:05".
    /// </summary>
    public void Init( bool[] completemission, int exp, int gold , int time)
    {
        gameObject.SetActive(true);
        complMiss = completemission;
        t[0].text = "0000";
        t[1].text = "0000";
        t[2].text = (time / 60) + ":" + (time % 60).ToString("00");
        _gold = gold;
        _exp = exp;
        curExp = 0;
        curGold = 0;
        isChangeGold = false;
        isChangeExp = false;
        // Compares the saved level with PlayerControl's level from before the fight; ActiveThis
        // shows the panel after its 1.8-second delay.
        if (PlayerPrefs.GetInt("levelnv") > PlayerControl.Instance.oldLevel)
        {
            InitUIPlayerControl.Instance.lvUp.ActiveThis();
        }
        PlayerPrefs.SetInt("countlose", 0);
    }

    void Update()
    {
        if (isChangeGold)
        {
            // The shown value halves its distance to the total each frame: from 0 toward 100 it
            // shows 50, 75 and then 87, since the int cast truncates 87.5. The final text is
            // written only when the two values are exactly equal.
            curGold = Mathf.Lerp(curGold, _gold, 0.5f);
            t[1].text = "" + GetString((int)curGold);
            if (curGold == _gold)
            {
                isChangeGold = false;
                // The final text adds a bonus of 100 + 10 × map index, so map 3 shows "(+130)".
                t[1].text = "" + GetString(_gold) + "  (+" + GetString(100 + 10 * WaveInfo.Instance.indexMap) + ")";
            }
        }
        if (isChangeExp)
        {
            curExp = Mathf.Lerp(curExp, _exp, 0.5f);
            t[0].text = "" + GetString((int)curExp);
            if (curExp == _exp)
            {
                isChangeExp = false;
                // The exp bonus is 100 + 5 × index², so map 3 shows "(+145)".
                t[0].text = "" + GetString(_exp) + "  (+" + GetString(100 + 5 * WaveInfo.Instance.indexMap* WaveInfo.Instance.indexMap) + ")";
            }
        }

    }

    public void ChangeIsChange() {
        isChangeGold = true;
        isChangeExp = true;
        expAnim.Play("run", 0, 0f);
        goldAnim.Play("run", 0, 0f);
    }

    void ActiveStar()
    {
        Invoke("ChangeIsChange",0.3f);
        int count = 0;
        for (int i = 0; i < complMiss.Length; i++)
        {
            if (complMiss[i])
            {
                count++;
                mission[i].Play("MissionComplete", 0, 0f);
            }
        }

        // Stars are lit by how many flags are true, not by which ones: flags true, false, true
        // light Star[0] and Star[1].
        for (int i = 0; i < count; i++)
        {
            Star[i].SetActive(true);
        }
    }

    public void showAdGold()
    {
        // Nothing happens if no ad is ready.
        if (Advertisement.IsReady())
        {
            Advertisement.Show("rewardedVideo", new ShowOptions
            {
                resultCallback = res =>
                {
                    // Only a finished view pays out; skipped or failed results change nothing.
                    if (res.ToString() == "Finished")
                    {
                        // Saves the extra gold before doubling, so the stored gain matches the
                        // doubled total. The counter then climbs from its current value to the new
                        // total, and the reward button is hidden so it cannot pay twice.
                        PlayerPrefs.SetFloat("gold", PlayerPrefs.GetFloat("gold") + _gold);
                        _gold *= 2;
                        isChangeGold = true;
                        goldAnim.Play("run", 0, 0f);
                        rewardGold.SetActive(false);
                    }
                }
            });
        }
    }

    public void showAdExp()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show("rewardedVideo", new ShowOptions
            {
                resultCallback = res =>
                {
                    if (res.ToString() == "Finished")
                    {
                        // Exp goes through GameManager.ChangeExp instead of PlayerPrefs, then the
                        // total doubles the same way as gold.
                        GameManager.Instance.ChangeExp(_exp, true);
                        _exp *= 2;
                        isChangeExp = true;
                        expAnim.Play("run", 0, 0f);
                        rewardExp.SetActive(false);


                    }
                }
            });
        }

    }

    /// <summary>
    /// Values below 10,000 show as whole numbers; larger ones get one decimal and a K, M, B or T
    /// suffix. For example, 15,300 shows "15.3K" and 2,500,000 shows "2.5M".
    /// </summary>
    private string GetString(float value)
    {
        if (value < 10000)
        {
            return "" + ((int)value);
        }
        else
            if (value < 1000000)
            {
                value = value / 1000.0f;
                return value.ToString("F1") + "K";
            }
            else
                if (value < 1000000000)
                {
                    value = value / 1000000.0f;
                    return value.ToString("F1") + "M";
                }
                else
                    if (value < 1000000000000)
                    {
                        value = value / 1000000000.0f;
                        return value.ToString("F1") + "B";
                    }
                    else
                    {
                        value = value / 1000000000000.0f;
                        return value.ToString("F1") + "T";
                    }
    }
}
