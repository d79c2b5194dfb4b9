/*
 * Keeps one store panel and its matching effect open at a time; panelList and Eff are paired by
 * index.
 */
using UnityEngine;

public class StoreControl : MonoBehaviour
{
    public GameObject[] panelList;

    public GameObject[] Eff;

    private void OnEnable()
    {
        CloseAll();
        OpenPanel(0);
    }
    private void CloseAll()
    {
        for (int i = 0; i < panelList.Length; i++)
        {
            // Only panels active in the hierarchy are closed, along with their effect. An effect
            // paired with an already hidden panel is left as it is.
            if (panelList[i].activeInHierarchy) { 
                panelList[i].SetActive(false);
                Eff[i].SetActive(false);

            }
        }
    }
    public void OpenPanel(int index)
    {
        CloseAll();
        panelList[index].SetActive(true);
        Eff[index].SetActive(true);

    }
}
