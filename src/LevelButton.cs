/*
 * Level 1 and every easy level can always be picked, others only up to the saved unlock index; a
 * pick is saved as the next scene and opens the popup.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{
    public string mode;
    public int index;
    public PopUpSlLevelControl popUp;

    public void ClickMe()
    {
        if (index == 1 || mode == "easy" || index <= PlayerPrefs.GetInt("unlocklevel" + mode))
        {
            PlayerPrefs.SetString("selectmap", "map" + mode + index);
            PlayerPrefs.SetString("nextscenes", "map" + mode + index);
            popUp.activeObj(index, mode);
        }
    }
}
