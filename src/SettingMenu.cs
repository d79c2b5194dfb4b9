/*
 * Loads the music and effect volumes and two on/off settings into the settings widgets when shown,
 * and writes changes back: volumes go through AudioControl, the toggles straight to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingMenu : MonoBehaviour
{

    public Slider Music;
    public Slider Fx;
    public Toggle Efff;
    public Toggle Vibra;
    private void OnEnable()
    {
        Music.value = PlayerPrefs.GetFloat("volumnMusic", 1);
        Fx.value = PlayerPrefs.GetFloat("volumnFX", 1);
        // Both flags are stored inverted: 0, which is also the default for a missing key, means
        // on, so both toggles start on for a new player.
        Efff.isOn = (PlayerPrefs.GetInt("enableEff") == 0) ? true : false;
        Vibra.isOn = (PlayerPrefs.GetInt("enableVibra") == 0) ? true : false;
    }

    public void OnChangeMusic()
    {
        AudioControl.Instance.ChangeVolumnMusic(Music.value);
    }

    public void OnChangeFX()
    {
        AudioControl.Instance.ChangeVolumnFX(Fx.value);

    }

    public void ChangeEnableEff()
    {
        // Writes 0 when on and 1 when off, matching the inverted read in OnEnable.
        PlayerPrefs.SetInt("enableEff",Efff.isOn ? 0 : 1);
    }
    public void ChangeEnableVibra()
    {
        PlayerPrefs.SetInt("enableVibra", Vibra.isOn ? 0 : 1);
        Debug.Log("x");
    }

}
