/*
 * Displays a PlayerPrefs float, keyed by the value field, in a short form.
 */
using UnityEngine;
using UnityEngine.UI;

public class textControl : MonoBehaviour
{
    public Text txt;
    public string value;
    public void Change()
    {
        txt.text = GetString(PlayerPrefs.GetFloat(value));
    }
    /// <summary>
    /// Below 10000 the integer part is shown. Above that, one decimal with a suffix is used: 12345
    /// becomes "12.3K" and 2500000 becomes "2.5M". Thousands start at 10000, so 9999 still prints
    /// in full.
    /// </summary>
    string GetString(float value){
        if (value < 10000f) {
            return ((int) value).ToString();
        }
        if (value < 1000000f) {
			value /= 1000f;
            return value.ToString("F1")+"K";
		}
		if (value < 1000000000f) {
            value /= 1000000f;
            return value.ToString("F1")+"M";
		}
		if (value < 1000000000000f) {
			value /= 1000000000f;
            return value.ToString("F1")+"B";
		}
			value /= 1000000000000f;
            return value.ToString("F1")+"T";
    }
}
