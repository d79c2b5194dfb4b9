/*
 * Chooses which of five background and name sprites to show for the selected map, then swaps them
 * either at once or after restarting the "run" animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class bgUiSlmapControl : MonoBehaviour
{
    public Animator animator;
    public Image img;
    public Image nameImg;
    public Sprite[] spr;
    public Sprite[] nameSpr;
    int indexBg;
    private void Start()
    {
        string scene = PlayerPrefs.GetString("selectmap");
        if (scene.Contains("normal"))
        {
            indexBg = System.Convert.ToInt32(scene.Remove(0, 9));
        }
        else if (scene.Contains("hard"))
        {
            indexBg = System.Convert.ToInt32(scene.Remove(0, 7));
        }
        else if (scene.Contains("god"))
        {
            indexBg = System.Convert.ToInt32(scene.Remove(0, 6));
        }
        // Every ten maps share a background, cycling after fifty: map 23 gives 2 and map 57 gives
        // 0. With no match, indexBg stays 0 and (0-1)/10 truncates to 0.
        indexBg = ((indexBg - 1) / 10) % 5;
    }
    public void Change(int index, bool playAnim)
    {
        if (!playAnim)
        {
            // Only the index is stored and "run" restarts from its start; ChangeImage applies the
            // sprites, and nothing in this class calls it.
            indexBg = index;
            animator.Play("run", 0, 0f);
        }
        else
        {
            indexBg = index;
            img.sprite = spr[indexBg];
            nameImg.sprite = nameSpr[indexBg];
            nameImg.SetNativeSize();
        }
    }
    void ChangeImage()
    {
        img.sprite = spr[indexBg];
        nameImg.sprite = nameSpr[indexBg];
        nameImg.SetNativeSize();
    }
}
