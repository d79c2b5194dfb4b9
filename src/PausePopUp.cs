/*
 * Pause menu. ActiveObject sets the pause state, freezes time with timeScale 0, and loads the
 * music, effects and vibration settings into its controls. The change handlers save edits back.
 * Home, Replay and Resume each set timeScale back to 1 before leaving.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PausePopUp : MonoBehaviour
{
    public Slider Music;
    public Slider Fx;
    public Toggle Efff;
    public Toggle Vibra;
    public void ActiveObject()
    {
        gameObject.SetActive(true);
        GameStatesControl.Instance.gameState = GameStatesControl.GameState.pause;
        Time.timeScale = 0;
        Music.value = PlayerPrefs.GetFloat("volumnMusic", 1);
        Fx.value = PlayerPrefs.GetFloat("volumnFX", 1);
        // A stored 0, which is also what a missing key returns, means enabled, so the toggle shows
        // on.
        Efff.isOn = PlayerPrefs.GetInt("enableEff") == 0 ? true : false;
        Vibra.isOn = PlayerPrefs.GetInt("enableVibra") == 0 ? true : false;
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
        // Mirrors the load: on saves 0, off saves 1.
        PlayerPrefs.SetInt("enableEff", Efff.isOn ? 0 : 1);
    }

    public void ChangeEnableVibra()
    {
        PlayerPrefs.SetInt("enableVibra", Vibra.isOn ? 0 : 1);
    }
    public void Home()
    {
        Time.timeScale = 1;
        MenuControl.slm = true;
        AudioControl.Instance.OnButton(0);
        GameStatesControl.Instance.gameState = GameStatesControl.GameState.menu;
        PlayerPrefs.SetString("nextscenes", "Menu");
        LoadingControl.Instance.CallNext();
    }
    public void Replay()
    {
        // After three or more recorded losses with an ad ready, the power-up notice opens instead
        // of restarting.
        if (Advertisement.IsReady() && PlayerPrefs.GetInt("countlose") >= 3)
        {
            InitUIPlayerControl.Instance.powerupNoti.Init(1);
        }
        else
        {
            // Replay costs 10 stamina, deducted after CallNext. If CheckStamina fails, the stamina
            // panel (index 3) opens instead.
            if (StaminaControl.Instance.CheckStamina(10))
            {
                Time.timeScale = 1;
                AudioControl.Instance.OnButton(0);
                GameStatesControl.Instance.gameState = GameStatesControl.GameState.playing;
                // Unlike Home, this sets no "nextscenes" value before calling CallNext.
                LoadingControl.Instance.CallNext();
                StaminaControl.Instance.changeStamina(-10, false);
            }
            else
            {
                InitUIPlayerControl.Instance.outof.InitGameObj(3);
            }
        }
    }

    public void Resume()
    {
        Time.timeScale = 1;
        AudioControl.Instance.OnButton(0);
        GameStatesControl.Instance.gameState = GameStatesControl.GameState.playing;
        gameObject.SetActive(false);
    }
}
