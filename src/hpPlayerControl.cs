/*
 * Player health bar singleton: change sets the fill from the given fraction and writes the hp as
 * "hp/max".
 */
using UnityEngine;
using UnityEngine.UI;

public class hpPlayerControl : MonoBehaviour
{
    public static hpPlayerControl Instance;
    public Image bar;
    public Text t;

    private void Awake()
    {
        Instance = this;
    }
    public void change(float fraction, int hp, int max)
    {
        bar.fillAmount = fraction;
        t.text = hp + "/" + max;
    }
}
