/*
 * Shows itself with only the notice at index; an index out of range hides every notice.
 */
using UnityEngine;

public class NotiModeControl : MonoBehaviour
{
    public GameObject[] noti;

    public void Init(int index)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < noti.Length; i++)
        {
            noti[i].SetActive(i == index);
        }
    }
}
