/*
 * Shows itself with only the chosen banner and restarts the "run" animation from its beginning.
 */
using UnityEngine;

public class TextAnimControl : MonoBehaviour
{
    public GameObject[] banner;
    public Animator anim;

    public void init(int index)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < banner.Length; i++)
        {
            banner[i].SetActive(i == index);
        }
        anim.Play("run", 0, 0);
    }
}
