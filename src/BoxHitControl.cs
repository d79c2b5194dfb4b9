/*
 * Deals the player's damage to each enemy-tagged collider that enters this trigger, rolling for a
 * critical hit. Once disabled, it reports how many hits landed.
 */
using UnityEngine;

public class BoxHitControl : MonoBehaviour
{
    int count;
    void OnEnable()
    {
        // Each time the hitbox is enabled the tally restarts, so one activation gives one report.
        count = 0;
    }

   void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "enemy"){
            // Integer Random.Range gives 0 to 99, so a combined stat of 25 crits 25% of the time.
            // A crit deals CurrentDame × (2 + scale), e.g. 100 × 2.5 = 250.
            if (Random.Range(0, 100) < PlayerControl.Instance.PerScreat + PlayerControl.Instance.critalBonus)
            {
                col.GetComponent<EnemyBase>().hit(PlayerControl.Instance.CurrentDame * (2 + PlayerControl.Instance.CreateDamageSacle), PlayerControl.Instance.transform.position,true);
            }
            else
            {
                col.GetComponent<EnemyBase>().hit(PlayerControl.Instance.CurrentDame, PlayerControl.Instance.transform.position, false);
            }
            count ++;
        }
    }

    void OnDisable(){
        if(count != 0){
            InitUIPlayerControl.Instance.hitTextControl.Hit(count);
        }
    }
}
