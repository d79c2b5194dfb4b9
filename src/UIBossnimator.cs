/*
 * des resets Time.timeScale to 1, so slowed game time runs at normal speed again, and destroys
 * this GameObject.
 */
using UnityEngine;

public class UIBossnimator : MonoBehaviour
{
    private void des()
    {
        Time.timeScale = 1f;
        Object.Destroy(gameObject);
    }
}
