/*
 * Moves a skill projectile along its facing on the x axis and damages each enemy it touches. It
 * despawns itself to the "player" pool five seconds after Init.
 */
using PathologicalGames;
using UnityEngine;

public class Skill3RenderControl : MonoBehaviour
{
    public float speed;
    float damage;

    public void Init(Transform trs)
    {

        // Starts one unit toward negative z from trs. Damage is captured once here, so later
        // changes to the player's damage do not affect a projectile already in flight.
        transform.position = trs.position + new Vector3(0, 0, -1);
        transform.right = trs.right;
        damage = PlayerControl.Instance.CurrentDame;
        Invoke("Deactive", 5);

    }

    private void Update()
    {
        // Only the x component of transform.right is used, so the projectile never drifts in y or
        // z.
        transform.position += new Vector3(transform.right.x , 0, 0) * speed * Time.smoothDeltaTime;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "enemy")
        {
            // Range(0, 100) with ints yields 0..99, so a combined chance of 25 crits on 25 of the
            // 100 values. A crit deals damage times (2 + the bonus scale).
            if (UnityEngine.Random.Range(0,100) < PlayerControl.Instance.PerScreat + PlayerControl.Instance.critalBonus)
            {
                col.GetComponent<EnemyBase>().hit(damage * (2 + PlayerControl.Instance.CreateDamageSacle),true,true);

            }
            else col.GetComponent<EnemyBase>().hit(damage,true,false);
            InitUIPlayerControl.Instance.hitTextControl.Hit(1);
        }
    }
    void Deactive()
    {
        if (this.gameObject.activeInHierarchy)
        {
            PoolManager.Pools["player"].Despawn(this.transform);
        }

    }

}
