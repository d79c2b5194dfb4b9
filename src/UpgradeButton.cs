/*
 * On Start, turns on the notification marker if any linked ThanksUpgradeControl returns true from
 * checkLevel; clicking hides the marker again.
 */
using UnityEngine;

public class UpgradeButton : MonoBehaviour
{
    public GameObject notiObj;
    public ThanksUpgradeControl[] upgradeItem;

	// Use this for initialization
	void Start ()
    {
        for (int i = 0; i < upgradeItem.Length; i++)
        {
            if (upgradeItem[i].checkLevel())
            {
                notiObj.SetActive(true);
                // One true result is enough to show the marker, so the loop stops at the first
                // one.
                break;
            }
        }
	}
	
    public void CLickME()
    {
        notiObj.SetActive(false);
    }

}
