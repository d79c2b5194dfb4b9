/*
 * Create-menu asset holding three base/step float pairs; FreeGiftControl reads the price pair.
 */
using UnityEngine;
[CreateAssetMenu]
public class BaseGame : ScriptableObject
{
    public float baseUp;
    public float valueUp;
    public float basePriceUp;
    public float valuePriceUp;
    public float baseGemUp;
    public float valueGemUp;
}
