/*
 * Shows its reached object when the given star count is at least its threshold.
 */
using UnityEngine;

public class BoxStartControl : MonoBehaviour
{
    public int threshold;
    public GameObject reached;

    public void ChangeMap(string mode, int group, int stars)
    {
        reached.SetActive(stars >= threshold);
    }
}
