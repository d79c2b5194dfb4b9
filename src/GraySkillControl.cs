/*
 * Cooldown overlay. CallActive shows it full, and each frame the fill shrinks with the remaining
 * time until the overlay hides itself. Example: with 4 seconds and 1 left, the fill is 0.25.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraySkillControl : MonoBehaviour
{
    public Image img;
    float time;
    float timeEnd;

    public void CallActive(float seconds)
    {
        gameObject.SetActive(true);
        time = seconds;
        timeEnd = Time.time + seconds;
        img.fillAmount = 1;
    }
    void Update()
    {
        if (Time.time >= timeEnd)
        {
            gameObject.SetActive(false);
        }
        else
        {
            img.fillAmount = (timeEnd - Time.time) / time;
        }
    }
}
