/*
 * Sets up one shop pack entry. Start shows the price with a "$" suffix, adds a level-scaled amount
 * to value for gold (id 0) or gem (id 1) packs, and shows value times scale in compact form.
 * BuyThis passes idPack to IapControl.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class packShopControl : MonoBehaviour
{
    public Text priceText;
    public Text ValueText;
    public float price;
    public string idPack;
    public float value;
    public int id;

    public float scale;

    private void Start()
    {
        priceText.text = price + "$";
        int level = PlayerPrefs.GetInt("levelnv");
        switch (id)
        {
            case 0:
                // Adds onto the inspector value rather than replacing it. At level 2 each entry
                // contributes 2 × basePriceUp + 24 × valuePriceUp.
                for (int i = 0; i < 4; i++)
                {
                    value += level * MenuControl.Instance.baseGame[i].basePriceUp + (level + 1) * level * level * level * MenuControl.Instance.baseGame[i].valuePriceUp;
                }
                break;
            case 1:
                for (int i = 0; i < 4; i++)
                {
                    value += level * MenuControl.Instance.baseGame[i].baseGemUp + (level + 1) * level * level * level * MenuControl.Instance.baseGame[i].valueGemUp;
                }
                break;
            // Other ids keep the inspector value as is, so only scale changes what is shown.
            default:
                break;
        }
        ValueText.text = string.Empty + GetString(Convert.ToInt32(value * scale));
    }

    public void BuyThis() {
        IapControl.Instance.BuyProductID (idPack);
    }

    /// <summary>
    /// Uses the same K/M/B/T shortening as the out-of-gold popup, e.g. 1500000 shows as "1.5M" and
    /// 9999 stays "9999".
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
