/*
 * Buys a store product and, once it is paid, credits every pack whose idPack matches. A pack with
 * id 0 adds gold, id 1 adds gems, and any other id adds stamina, each by value times scale. It
 * then refreshes the three menu counters.
 */
using System;
using UnityEngine;

public class IapControl : MonoBehaviour
{
    public static IapControl Instance;
    public packShopControl[] packs;

    private void Awake()
    {
        Instance = this;
    }
    public void BuyProductID(string id)
    {
        Phone.AppStore.Buy(id, paid =>
        {
            // An unpaid purchase returns before any credit or refresh.
            if (!paid)
            {
                return;
            }
            for (int i = 0; i < packs.Length; i++)
            {
                if (packs[i].idPack == id)
                {
                    int v = Convert.ToInt32(packs[i].value * packs[i].scale);
                    if (packs[i].id == 0) PlayerPrefs.SetFloat("gold", PlayerPrefs.GetFloat("gold") + v);
                    else if (packs[i].id == 1) PlayerPrefs.SetFloat("gem", PlayerPrefs.GetFloat("gem") + v);
                    else StaminaControl.Instance.changeStamina(v, true);
                }
            }
            MenuControl.Instance.goldTextControl.Change();
            MenuControl.Instance.gemTextControl.Change();
            MenuControl.Instance.staminaTextControl.Change();
        });
    }
}
