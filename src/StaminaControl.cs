using System;
using UnityEngine;

public class StaminaControl : MonoBehaviour
{
    public static StaminaControl Instance;
    float CurrentTime;
    float NextTime;
    int Stamina;

    private void Awake()
    {
        Instance = this;
        // Adds one point per whole minute offline, then schedules the next point for the leftover
        // part of the minute.
        if (PlayerPrefs.HasKey("TimeStamina"))
        {
            Stamina = (int)PlayerPrefs.GetFloat("stamina");
            DateTime _timerShow = Convert.ToDateTime(PlayerPrefs.GetString("TimeStamina"));
            TimeSpan diff = DateTime.UtcNow.Subtract(_timerShow);
            changeStamina((int)diff.TotalMinutes, false);
            // diff.Seconds is the seconds part of the span, 0..59, so 90 s away gives 1 point and
            // the next in 30 s.
            CurrentTime = Time.unscaledTime + 60 - diff.Seconds % 60;

            // Backdates the saved time by the leftover seconds so the partial minute is not lost
            // on the next load.
            PlayerPrefs.SetString("TimeStamina", DateTime.UtcNow.Subtract(new TimeSpan(0,0, diff.Seconds % 60)).ToString());
        }
        else
        {
            // First launch starts full at 200.
            PlayerPrefs.SetString("TimeStamina", DateTime.UtcNow.ToString());
            Stamina = 200;
            PlayerPrefs.SetFloat("stamina", 200);
            CurrentTime = Time.unscaledTime + 60;
        }
    }
    void Start()
    {

    }

    void Update()
    {
        if (CurrentTime <= Time.unscaledTime)
        {
            CurrentTime = Time.unscaledTime + 60;

            changeStamina(1);
            PlayerPrefs.SetString("TimeStamina", DateTime.UtcNow.ToString());
            if(MenuControl.Instance != null && MenuControl.Instance.staminaTextControl != null){
            MenuControl.Instance.staminaTextControl.Change();
        }
        }
    }
    /// <summary>
    /// Without clamp, a gain from at or below 200 is capped at 200 and a gain above 200 adds
    /// nothing; losses and the clamp flag add the value as is.
    /// </summary>
    public void changeStamina(int value,bool clamp = false)
    {
        if (!clamp)
        {
            if (Stamina <= 200 && value > 0)
            {
                Stamina = Mathf.Clamp(Stamina + value, 0, 200);
            }else if (value < 0)
                Stamina = Stamina + value;
        }
        else Stamina = Stamina + value;
        PlayerPrefs.SetFloat("stamina", Stamina);
    }


    public bool CheckStamina(int value)
    {
        return Stamina >= value;
    }
}
