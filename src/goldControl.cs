/*
 * Gold pickup. Des adds its value to the level's gold, shows the amount, plays a sound and returns
 * the pickup to the effect pool.
 */
using UnityEngine;
using PathologicalGames;

public class goldControl : MonoBehaviour
{
    public int value;

    public void Des()
    {
        GameManager.Instance.goldLevel += value;
        GameManager.Instance.CreateTextGold(value, transform.position);
        AudioControl.Instance.OpenGoldPickUp();
        PoolManager.Pools["effect"].Despawn(transform);
    }
}
