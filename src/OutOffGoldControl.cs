/*
 * Drives the out-of-gold, out-of-gem and out-of-stamina popup. InitGameObj(index) fills texts and
 * sprites for index 1 (gold), 2 (gem) or 3 (stamina) and stores the index and computed reward
 * value in fields. WatchVideo, BuyNow and the CountDown coroutine read those fields later, so
 * InitGameObj must run first. For gold and gem the free reward is gated by one shared
 * "timeRewarded" UTC timestamp in PlayerPrefs: while it lies in the future the free button is
 * locked and CountDown ticks down once per second. A finished rewarded video grants a quarter of
 * the value; buying opens the matching shop tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using TMPro;

public class OutOffGoldControl : MonoBehaviour
{
    public Text tContent;
    public Text tNameFree;
    public Text tNamePack;
    public TextMeshProUGUI tRemains;
    public TextMeshProUGUI tValue;
    public Image NameImg;
    public Image IconImg1;
    public Image IconImg2;
    public Sprite[] SprName;
    public Sprite[] SprIcon;
    public Button btShow;

    /// <summary>
    /// Which popup is showing: 1 gold, 2 gem, 3 stamina. It is set by InitGameObj and read by
    /// WatchVideo, BuyNow and CountDown to choose their case.
    /// </summary>
    int indexO = 0;
    /// <summary>
    /// Seconds left before the free reward unlocks. It starts from the stored timestamp and
    /// CountDown lowers it by one each second.
    /// </summary>
    double currentCountDown;

    public float scale;

    public BaseGame[] baseGame;

    /// <summary>
    /// Level-scaled total summed over the four MenuControl base entries. The pack label shows 1.5
    /// times it and the free reward 0.25 times it, and WatchVideo pays out from it.
    /// </summary>
    float value;

    int level;

    public void InitGameObj(int index)
    {
        gameObject.SetActive(true);
        indexO = index;
        // Every amount below scales with this level. With no saved level it is 0, which makes the
        // gold and gem values 0.
        level = PlayerPrefs.GetInt("levelnv");
        switch (index)
        {
            case 1:

                value = 0;
                // With no stored timestamp no video reward has been claimed yet, so the free
                // reward is offered right away.
                if (PlayerPrefs.HasKey("timeRewarded"))
                {
                    // WatchVideo writes this as UtcNow plus 30 minutes through ToString, and it is
                    // parsed back here with Convert.ToDateTime.
                    DateTime now = Convert.ToDateTime(PlayerPrefs.GetString("timeRewarded"));
                    // A result of 0 or less means the cooldown end is now or already past, so the
                    // reward is available again.
                    if (DateTime.Compare(now, DateTime.UtcNow) <= 0)
                    {
                        tContent.text = "Out of Gold, would you to buy some?";
                        tNameFree.text = "Free Coins";
                        tNamePack.text = "Epic Coins";
                        for (int i = 0; i < 4; i++)
                        {
                            // For level 2, each entry adds 2 × basePriceUp + 3 × 2³ ×
                            // valuePriceUp, i.e. 2b + 24v. If the four entries total 1000, the
                            // pack shows 1500 and the free reward 250.
                            value += level * MenuControl.Instance.baseGame[i].basePriceUp + (level + 1) * level * level * level * MenuControl.Instance.baseGame[i].valuePriceUp;
                        }
                        tValue.text = string.Empty + Convert.ToInt32(value * 1.5f) + "<sprite=0>";
                        tRemains.text = GetString(Convert.ToInt32(value * 0.25f)) + "<sprite=0>";
                        NameImg.sprite = SprName[0];
                        IconImg1.sprite = SprIcon[0];
                        IconImg2.sprite = SprIcon[0];
                        btShow.interactable = true;
                    }
                    else
                    {
                        // Remaining cooldown in seconds; for example 17 minutes 5 seconds left
                        // gives 1025.
                        TimeSpan diff = now.Subtract(DateTime.UtcNow);
                        currentCountDown = diff.TotalSeconds;

                        Debug.Log(currentCountDown);
                        tContent.text = "Out of Gold, would you to buy some?";
                        tNameFree.text = "Free Coins";
                        tNamePack.text = "Epic Coins";
                        for (int i = 0; i < 4; i++)
                        {
                            value += level * MenuControl.Instance.baseGame[i].basePriceUp + (level + 1) * level * level * level * MenuControl.Instance.baseGame[i].valuePriceUp;
                        }

                        tValue.text = string.Empty + Convert.ToInt32(value * 1.5f) + "<sprite=0>";
                        NameImg.sprite = SprName[0];
                        IconImg1.sprite = SprIcon[0];
                        IconImg2.sprite = SprIcon[0];
                        // Shows minutes and seconds after a fixed "00: " prefix, so 1025 seconds
                        // reads "00: 17: 05". The (int) cast drops the fraction before dividing.
                        tRemains.text = "00: " + ((int)currentCountDown / 60).ToString("00") + ": " + ((int)currentCountDown % 60).ToString("00");
                        // CountDown takes over this label from here, rewriting it every second
                        // until the cooldown ends.
                        StartCoroutine("CountDown");
                        // The free button stays locked until CountDown reaches zero and unlocks
                        // it.
                        btShow.interactable = false;
                    }
                }
                else
                {
                    tContent.text = "Out of Gold, would you to buy some?";
                    tNameFree.text = "Free Coins";
                    tNamePack.text = "Epic Coins";
                    for (int i = 0; i < 4; i++)
                    {
                        value += level * MenuControl.Instance.baseGame[i].basePriceUp + (level + 1) * level * level * level * MenuControl.Instance.baseGame[i].valuePriceUp;
                    }
                    tValue.text = string.Empty + Convert.ToInt32(value * 1.5f) + "<sprite=0>";
                    tRemains.text = GetString(Convert.ToInt32(value * 0.25f)) + "<sprite=0>";
                    NameImg.sprite = SprName[0];
                    IconImg1.sprite = SprIcon[0];
                    IconImg2.sprite = SprIcon[0];
                    btShow.interactable = true;
                }

                break;
            case 2:
                // Follows the same three branches as gold, using the gem base fields and sprite
                // index 1. It reads the same timeRewarded key, so a gold video claim also starts
                // the gem cooldown and the reverse.
                value = 0;
                if (PlayerPrefs.HasKey("timeRewarded"))
                {
                    DateTime now = Convert.ToDateTime(PlayerPrefs.GetString("timeRewarded"));
                    if (DateTime.Compare(now, DateTime.UtcNow) <= 0)
                    {
                        tContent.text = "Out of Gem, Would you like some more?";
                        tNameFree.text = "Free Gems";
                        tNamePack.text = "Epic Gems";
                        for (int i = 0; i < 4; i++)
                        {
                            value += level * MenuControl.Instance.baseGame[i].baseGemUp + (level + 1) * level * level * level * MenuControl.Instance.baseGame[i].valueGemUp;
                        }
                        tValue.text = string.Empty + Convert.ToInt32(value * 1.5f) + "<sprite=1>";
                        tRemains.text = GetString(Convert.ToInt32(value * 0.25f)) + "<sprite=1>";
                        NameImg.sprite = SprName[1];
                        IconImg1.sprite = SprIcon[1];
                        IconImg2.sprite = SprIcon[1];
                        btShow.interactable = true;
                    }
                    else
                    {
                        TimeSpan diff = now.Subtract(DateTime.UtcNow);
                        currentCountDown = diff.TotalSeconds;
                        tContent.text = "Out of Gem, Would you like some more?";
                        tNameFree.text = "Free Gems";
                        tNamePack.text = "Epic Gems";
                        for (int i = 0; i < 4; i++)
                        {
                            value += level * MenuControl.Instance.baseGame[i].baseGemUp + (level + 1) * level * level * level * MenuControl.Instance.baseGame[i].valueGemUp;
                        }
                        tValue.text = string.Empty + Convert.ToInt32(value * 1.5f) + "<sprite=1>";
                        NameImg.sprite = SprName[1];
                        IconImg1.sprite = SprIcon[1];
                        IconImg2.sprite = SprIcon[1];
                        tRemains.text = "00: " + ((int)currentCountDown / 60).ToString("00") + ": " + ((int)currentCountDown % 60).ToString("00");
                        StartCoroutine("CountDown");
                        btShow.interactable = false;
                    }
                }
                else
                {
                    tContent.text = "Out of Gem, Would you like some more?";
                    tNameFree.text = "Free Gems";
                    tNamePack.text = "Epic Gems";
                    for (int i = 0; i < 4; i++)
                    {
                        value += level * MenuControl.Instance.baseGame[i].baseGemUp + (level + 1) * level * level * level * MenuControl.Instance.baseGame[i].valueGemUp;
                    }
                    tValue.text = string.Empty + Convert.ToInt32(value * 1.5f) + "<sprite=1>";
                    tRemains.text = GetString(Convert.ToInt32(value * 0.25f)) + "<sprite=1>";
                    NameImg.sprite = SprName[1];
                    IconImg1.sprite = SprIcon[1];
                    IconImg2.sprite = SprIcon[1];
                    btShow.interactable = true;
                }
                break;
            // Stamina uses fixed amounts, 10 free and 100 in the pack, with no cooldown check.
            case 3:
                // Any state other than the menu gets the store wording, while the menu gets the
                // offer of 10 free stamina.
                if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.menu)
                {
                    tContent.text = "Out of Stamina, Would you like to check out the store?";
                }
                else
                {
                    tContent.text = "Currently out of Stamina, Would you like to obtain 10 more stamina?";
                }
                tNameFree.text = "Free Stamina";
                tNamePack.text = "Epic Stamina";
                tRemains.text = "10<sprite=2>";
                tValue.text = "100<sprite=2>";
                NameImg.sprite = SprName[2];
                IconImg1.sprite = SprIcon[2];
                IconImg2.sprite = SprIcon[2];
                btShow.interactable = true;
                break;
            default:
                break;
        }
    }
    public void NotNow()
    {
        // Only hides the panel. Deactivating the object also halts a running CountDown, as Unity
        // does for coroutines on inactive objects.
        gameObject.SetActive(false);
    }

    public void WatchVideo()
    {
        switch (indexO)
        {
            case 1:
                // If no ad is ready the tap does nothing and the panel stays open.
                if (Advertisement.IsReady())
                {
                    Advertisement.Show("rewardedVideo", new ShowOptions()
                    {
                        resultCallback = (res) =>
                            {
                                // Only a finished view pays out; any other result leaves prefs,
                                // panel and cooldown unchanged.
                                if (res.ToString() == ShowResult.Finished.ToString())
                                {
                                    gameObject.SetActive(false);
                                    StopAllCoroutines();
                                    // Pays out from the value set by InitGameObj or CountDown, so
                                    // a value of 1000 adds 250 gold.
                                    PlayerPrefs.SetFloat("gold", PlayerPrefs.GetFloat("gold") + Convert.ToInt32(value * 0.25f));
                                    MenuControl.Instance.goldTextControl.Change();
                                    // Restarts the shared 30-minute cooldown that InitGameObj
                                    // checks the next time the panel opens.
                                    PlayerPrefs.SetString("timeRewarded", DateTime.UtcNow.Add(new TimeSpan(0, 30, 0)).ToString());
                                    NotificationControl.CallNotiOpenBox(30);
                                }
                            }
                    });
                }
                break;
            case 2:
                if (Advertisement.IsReady())
                {
                    Advertisement.Show("rewardedVideo", new ShowOptions()
                    {
                        resultCallback = (res) =>
                            {
                                if (res.ToString() == ShowResult.Finished.ToString())
                                {
                                    gameObject.SetActive(false);
                                    StopAllCoroutines();
                                    PlayerPrefs.SetFloat("gem", PlayerPrefs.GetFloat("gem") + Convert.ToInt32(value * 0.25f));
                                    MenuControl.Instance.gemTextControl.Change();
                                    PlayerPrefs.SetString("timeRewarded", DateTime.UtcNow.Add(new TimeSpan(0, 30, 0)).ToString());
                                    NotificationControl.CallNotiOpenBox(30);
                                }
                            }
                    });
                }
                break;
            case 3:
                if (Advertisement.IsReady())
                {
                    Advertisement.Show("rewardedVideo", new ShowOptions()
                    {
                        resultCallback = (res) =>
                            {
                                if (res.ToString() == ShowResult.Finished.ToString())
                                {
                                    gameObject.SetActive(false);
                                    // Stamina sets no cooldown, so every finished video adds 10.
                                    StaminaControl.Instance.changeStamina(10, false);
                                    // During gameplay states the panel closes, and if the game was
                                    // paused RePlay is called. In the menu or map selection only
                                    // the stamina label is refreshed.
                                    if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.menu && GameStatesControl.Instance.gameState != GameStatesControl.GameState.selectmap)
                                    {
                                        gameObject.SetActive(false);
                                        if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.pause)
                                        {
                                            GameManager.Instance.RePlay();
                                        }
                                    }
                                    else
                                    {
                                        MenuControl.Instance.staminaTextControl.Change();
                                    }
                                }
                            }
                    });
                }
                break;
            default:
                break;
        }
    }
    public void BuyNow()
    {
        gameObject.SetActive(false);
        // Halts CountDown so it no longer touches the hidden panel's labels.
        StopAllCoroutines();
        switch (indexO)
        {
            case 1:

                // In the menu the shop tab opens directly. From any other state the tab number
                // goes into the static MenuControl.openShop before GameManager.Home is called.
                if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.menu)
                {
                    MenuControl.Instance.CloseAllPanel();
                    MenuControl.Instance.OpenShop(1);
                }
                else
                {
                    MenuControl.openShop = 1;
                    GameManager.Instance.Home();
                }
                break;
            case 2:

                if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.menu)
                {
                    MenuControl.Instance.CloseAllPanel();
                    MenuControl.Instance.OpenShop(2);
                }
                else
                {
                    MenuControl.openShop = 2;
                    GameManager.Instance.Home();
                }
                break;
            case 3:
                if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.menu && GameStatesControl.Instance.gameState != GameStatesControl.GameState.selectmap)
                {
                    MenuControl.Instance.CloseAllPanel();
                    MenuControl.Instance.OpenShop(3);
                }
                else
                {
                    MenuControl.openShop = 3;
                    GameManager.Instance.Home();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Each run waits one second, subtracts one, and then either starts itself again or, at zero or
    /// below, recomputes the value, shows the reward amount and unlocks the button. Only the timed
    /// gold and gem branches start it, so index 3 never reaches it.
    /// </summary>
    IEnumerator CountDown()
    {
        yield return new WaitForSeconds(1);
        currentCountDown--;
        if (currentCountDown <= 0)
        {
            switch (indexO)
            {
                case 1:
                    value = 0;
                    for (int i = 0; i < 4; i++)
                    {
                        value += level * MenuControl.Instance.baseGame[i].basePriceUp + (level + 1) * level * level * level * MenuControl.Instance.baseGame[i].valuePriceUp;
                    }
                    tRemains.text = GetString(Convert.ToInt32(value * 0.25f)) + "<sprite=0>";
                    btShow.interactable = true;
                    break;
                case 2:
                    value = 0;
                    for (int i = 0; i < 4; i++)
                    {
                        value += level * MenuControl.Instance.baseGame[i].baseGemUp + (level + 1) * level * level * level * MenuControl.Instance.baseGame[i].valueGemUp;
                    }
                    tRemains.text = GetString(Convert.ToInt32(value * 0.25f)) + "<sprite=1>";
                    btShow.interactable = true;
                    break;
            }
        }
        else
        {
            // Refreshes the label with the same minutes:seconds layout InitGameObj used.
            tRemains.text = "00: " + ((int)currentCountDown / 60).ToString("00") + ": " + ((int)currentCountDown % 60).ToString("00");
            StartCoroutine("CountDown");
        }
    }

    /// <summary>
    /// Shortens large numbers for labels. Values below 10000 print whole, e.g. 9999, while 12345
    /// gives "12.3K", 2500000 gives "2.5M", and B and T start at 10⁹ and 10¹².
    /// </summary>
    string GetString(float value)
    {
        if (value < 10000) return ((int)value).ToString();
        else if (value < 1000000)
        {
            value /= 1000;
            return value.ToString("F1") + "K";
        }
        else if (value < 1000000000)
        {
            value /= 1000000;
            return value.ToString("F1") + "M";
        }
        else if (value < 1000000000000)
        {
            value /= 1000000000;
            return value.ToString("F1") + "B";
        }
        else
        {
            value /= 1000000000000;
            return value.ToString("F1") + "T";
        }
    }
}
