/*
 * Combo counter. Each Hit adds to the count and shows it, and two seconds without a hit clear the
 * count and hide it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HitTextControl : MonoBehaviour
{
    public Text t;
    int count;

    public void Hit(int n)
    {
        count += n;
        t.gameObject.SetActive(true);
        t.text = count + " HIT";
        CancelInvoke();
        Invoke("ResetHit", 2);
    }
    void ResetHit()
    {
        count = 0;
        t.gameObject.SetActive(false);
    }
}
