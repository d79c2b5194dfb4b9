/*
 * Runs a rewarded-video gift button with a 30-minute cooldown that is saved in PlayerPrefs and so
 * survives restarts. Start reads the saved level and the stored next-available UTC time. If no
 * time is stored or it has passed, it shows a quarter of a level-scaled price sum and enables the
 * button; otherwise it shows the time left and starts the once-per-second CountDown chain.
 * WatchVideo pays the gold after a finished ad, stores a time 30 minutes ahead and restarts the
 * countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Advertisements;
public class FreeGiftControl : MonoBehaviour
{
    public TextMeshProUGUI T;
    int level;
    public Button btShow;
    double currentCountDown;
    /// <summary>
    /// Running sum of the four price terms; it accumulates with +=, so it must be zero before each
    /// recomputation.
    /// </summary>
    float value;
    private void Start()
    {
        level = PlayerPrefs.GetInt("levelnv");
        if (!PlayerPrefs.HasKey("timeRewarded"))
        {
            // Each of the four baseGame entries adds level*basePriceUp +
            // (level+1)*level^3*valuePriceUp; at level 2 that is 2*basePriceUp + 24*valuePriceUp.
            // The shown reward is a quarter of the total, rounded by Convert.ToInt32.
            for (int i = 0; i < 4; i++) value += level * MenuControl.Instance.baseGame[i].basePriceUp + ((level + 1) * level * level * level) * MenuControl.Instance.baseGame[i].valuePriceUp;
            T.text = GetString(System.Convert.ToInt32(value * 0.25f)) + "<sprite=0>";
            btShow.interactable = true;
        }
        else
        {
            // The time is written with DateTime.ToString and read back with Convert.ToDateTime,
            // both in the current culture, so the round trip needs that culture unchanged.
            System.DateTime date1 = System.Convert.ToDateTime(PlayerPrefs.GetString("timeRewarded"));
            if (System.DateTime.Compare(date1, System.DateTime.UtcNow) <= 0)
            {
                for (int i = 0; i < 4; i++) value += level * MenuControl.Instance.baseGame[i].basePriceUp + ((level + 1) * level * level * level) * MenuControl.Instance.baseGame[i].valuePriceUp;
                T.text = GetString(System.Convert.ToInt32(value * 0.25f)) + "<sprite=0>";
                btShow.interactable = true;
            }
            else
            {
                System.TimeSpan diff1 = date1.Subtract(System.DateTime.UtcNow);
                currentCountDown = diff1.TotalSeconds;
                Debug.Log(currentCountDown);
                for (int i = 0; i < 4; i++) value += level * MenuControl.Instance.baseGame[i].basePriceUp + ((level + 1) * level * level * level) * MenuControl.Instance.baseGame[i].valuePriceUp;
                // Minutes and seconds are cut from the total seconds, so 1805 seconds shows as
                // "00: 30: 05" after the fixed leading "00: ".
                T.text = "00: " + ((int)(currentCountDown / 60f)).ToString("00") + ": " + ((int)(currentCountDown % 60f)).ToString("00");
                StartCoroutine("CountDown");
                btShow.interactable = false;
            }
        }
    }
    IEnumerator CountDown()
    {
        // Each run handles one tick and then starts a fresh copy by name; StopAllCoroutines in
        // WatchVideo ends the chain.
        yield return new WaitForSeconds(1);
        currentCountDown -= 1;
        if (currentCountDown <= 0)
        {
            value = 0;
            for (int i = 0; i < 4; i++) value += level * MenuControl.Instance.baseGame[i].basePriceUp + ((level + 1) * level * level * level) * MenuControl.Instance.baseGame[i].valuePriceUp;
            T.text = GetString(System.Convert.ToInt32(value * 0.25f)) + "<sprite=0>";
            btShow.interactable = true;
        }
        else
        {
            T.text = "00: " + ((int)(currentCountDown / 60f)).ToString("00") + ": " + ((int)(currentCountDown % 60f)).ToString("00");
            StartCoroutine("CountDown");
        }
    }
    public void WatchVideo()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show("rewardedVideo", new ShowOptions()
            {
                resultCallback = res =>
                {
                    // The ad result is compared by its enum name, so only a fully watched video
                    // pays out; skipped or failed shows leave everything untouched.
                    if (res.ToString() == "Finished")
                    {
                        StopAllCoroutines();
                        // Gold is stored as a float; a value of 1000 adds 250.
                        PlayerPrefs.SetFloat("gold", PlayerPrefs.GetFloat("gold") + System.Convert.ToInt32(value * 0.25f));
                        MenuControl.Instance.goldTextControl.Change();
                        btShow.interactable = false;
                        PlayerPrefs.SetString("timeRewarded", (System.DateTime.UtcNow + new System.TimeSpan(0, 30, 0)).ToString());
                        NotificationControl.CallNotiOpenBox(30);
                        System.DateTime date1 = System.Convert.ToDateTime(PlayerPrefs.GetString("timeRewarded"));
                        System.TimeSpan diff1 = date1.Subtract(System.DateTime.UtcNow);
                        currentCountDown = diff1.TotalSeconds;
                        T.text = "00: " + ((int)(currentCountDown / 60f)).ToString("00") + ": " + ((int)(currentCountDown % 60f)).ToString("00");
                        StartCoroutine("CountDown");
                    }
                }
            });

        }
    }
    string GetString(float value)
    {
        // Values under 10,000 print as whole numbers; larger ones are scaled to one decimal with a
        // suffix, so 12,340 becomes "12.3K" and 2,500,000 becomes "2.5M".
        if (value < 10000) return ((int)value).ToString();
        else if (value < 1000000)
        {
            value = value / 1000;
            return value.ToString("F1") + "K";
        }
        else if (value < 1000000000)
        {
            value = value / 1000000;
            return value.ToString("F1") + "M";
        }
        else if (value < 1000000000000)
        {
            value = value / 1000000000;
            return value.ToString("F1") + "B";
        }
        else
        {
            value = value / 1000000000000;
            return value.ToString("F1") + "T";
        }
    }
}
