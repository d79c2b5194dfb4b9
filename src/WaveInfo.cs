/*
 * Scene singleton holding the current map's name, index and mode; Awake registers the newest
 * instance.
 */
using UnityEngine;

public class WaveInfo : MonoBehaviour
{
    public static WaveInfo Instance;
    public string mapName;
    public int indexMap;
    public string modeMap;
    private void Awake()
    {
        Instance = this;
    }
}
