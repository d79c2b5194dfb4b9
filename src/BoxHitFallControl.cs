/*
 * Rolls and applies critical hits like the standard hitbox, but passes true instead of the
 * player's position to EnemyBase.hit. The number of enemies hit still goes to the hit text when it
 * is disabled.
 */
using UnityEngine;

public class BoxHitFallControl : MonoBehaviour
{
    int count;
    
     void OnEnable()
    {
        count = 0;
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "enemy"){
            if (Random.Range(0, 100) < PlayerControl.Instance.PerScreat + PlayerControl.Instance.critalBonus)
            {
                col.GetComponent<EnemyBase>().hit(PlayerControl.Instance.CurrentDame * (2 + PlayerControl.Instance.CreateDamageSacle), true, true);
            }
            else
            {
                col.GetComponent<EnemyBase>().hit(PlayerControl.Instance.CurrentDame, true, false);
            }
            count ++;
        }
    }

    void OnDisable(){
        // A zero count sends nothing, so a swing that hit no enemy shows no hit text.
        if(count != 0){
            InitUIPlayerControl.Instance.hitTextControl.Hit(count);
        }
    }
}
