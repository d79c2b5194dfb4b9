/*
 * Serializable wave settings, editable in the Inspector. A Wave holds the camera range where the
 * wave begins, its spawn delays, its mission type and target count, and three enemy lists.
 * MiniWave and Slot carry smaller per-group settings, and none of the expand flags drive any game
 * logic here.
 */
using UnityEngine;

[System.Serializable]
public class Wave
{
    public bool expand = false;
    public int countMission;
    public int typeMission;
    public float MinPosCam;
    public float MaxPosCam;
    public float delayTime;
    public float TimeRateEnemy;
    /// <summary>
    /// Comma-separated pool names for the normal, hard and third enemy tiers; an empty string skips
    /// that tier.
    /// </summary>
    public string ListE;
    public string ListEH;
    public string ListEG;


}
[System.Serializable]
public class MiniWave
{
    public bool expand = false;
     public float delayTime;
}

[System.Serializable]
public class Slot
{
    public bool expand = false;
    public int IDEnemy;
    public int CountE;
    public int level;
    public float PosX;
    public float XRange;
    public float TimeRate;
}
