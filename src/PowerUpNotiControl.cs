/*
 * Power-up offer. A rewarded video that plays to the end sets the power-up flag. Watching with any
 * result, or declining, resets the loss count and starts play: through level select when from is
 * 0, otherwise as a replay. If no ad is ready, Watch does nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class PowerUpNotiControl : MonoBehaviour
{
    int from;

    public void Init(int from)
    {
        this.from = from;
        gameObject.SetActive(true);
    }
    public void Watch()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show("rewardedVideo", new ShowOptions
            {
                resultCallback = res =>
                {
                    if (res == ShowResult.Finished)
                    {
                        PlayerPrefs.SetInt("powerup", 1);
                    }
                    Play();
                }
            });
        }
    }
    public void NoThanks()
    {
        Play();
    }
    void Play()
    {
        PlayerPrefs.SetInt("countlose", 0);
        if (from == 0) SelectLevelControl.Instance.Play();
        else GameManager.Instance.RePlay();
    }
}
