using UnityEngine;
/// <summary>
/// Player tuning asset: base, per-step and scale values for attack, defence and HP, ScaleD figures,
/// and the dash countdown.
/// </summary>
[CreateAssetMenu]
public class BasePlayer : ScriptableObject
{
    public float baseA;//base attack
    public float baseD;//base defen
    public float baseH;//base hp
    public float vA;//value attack
    public float vD;//value defen
    public float vH;//value hp
    public float scaleA;//attack scale
    public float scaleD;//defen scale
    public float scaleH;//hp scale
    public float ScaleDA1;
    public float ScaleDA2;
    public float ScaleDA3;
    public float ScaleDJA1;
    public float ScaleDJA2;
    public float ScaleDDA1;
    public float ScaleDS1;
    public float ScaleDS2;
    public float ScaleDS3;
    public float countDownDash;
}
