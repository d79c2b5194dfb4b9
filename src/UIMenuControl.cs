/*
 * Active shows the panel and plays OnUi; DeActive only plays OutUi, and the panel is switched off
 * when EndOut runs.
 */
using UnityEngine;

public class UIMenuControl : MonoBehaviour
{
    public void Active()
    {
        gameObject.SetActive(true);
        animator.Play("OnUi",0,0);

    }
    public void DeActive()
    {
        animator.Play("OutUi",0,0);
    }
    private void EndOut(){
        gameObject.SetActive(false);
    }
    public Animator animator;
}
