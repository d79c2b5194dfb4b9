/*
 * Loads the scene whose name other scripts saved under the "nextscenes" pref.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingControl : MonoBehaviour
{
    public static LoadingControl Instance;

    private void Awake()
    {
        Instance = this;
    }
    public void CallNext()
    {
        SceneManager.LoadScene(PlayerPrefs.GetString("nextscenes"));
    }
}
