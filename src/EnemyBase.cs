/*
 * Enemy life cycle from spawn to death. Either Init overload places the enemy, scales hit points
 * by level, clears the death flag and moves it to the "enemy" layer. Each hit lowers the hit
 * points, shows the number, plays a sound and records the largest critical value, and calls die at
 * zero or below. die runs once per life: it moves the enemy to the "edie" layer, counts the kill,
 * adds experience, spawns gold and a soul, and reports to WaveManager. Des returns the enemy to
 * its pool.
 */
using UnityEngine;
using PathologicalGames;

public class EnemyBase : MonoBehaviour
{
    public int id;
    public int typeEnemy;
    public float damage;
    public Rigidbody rbody;
    public float hp;
    public int exp;
    public int gold;
    protected float _hp;
    protected bool isDie;

    public virtual void Init(float Pos, int l)
    {
        transform.position = new Vector3(Pos, transform.position.y, transform.position.z);
        // _hp is the working value and hp the base. Example: hp 10 and level 2 give 30.
        _hp = hp * (1 + l);
        isDie = false;
        gameObject.layer = LayerMask.NameToLayer("enemy");
    }
    public virtual void Init(Vector3 Pos, Vector3 Force, int l)
    {
        transform.position = Pos;
        rbody.velocity = Force;
        _hp = hp * (1 + l);
        isDie = false;
        gameObject.layer = LayerMask.NameToLayer("enemy");
    }
    public void hit(float d, Vector3 attacker, bool crit)
    {
        // Knocks the enemy away from the attacker at 3 units per second on x and keeps its
        // vertical speed; at equal x it is pushed toward +x, since Sign of 0 is 1.
        rbody.velocity = new Vector3(Mathf.Sign(transform.position.x - attacker.x) * 3, rbody.velocity.y, 0);
        hit(d, false, crit);
    }
    public void hit(float d, bool isFall, bool crit)
    {
        _hp -= d;
        GameManager.Instance.CreateTextHp(transform, (int)d, crit, false);
        AudioControl.Instance.OpenEnemyHit();
        if (crit && (int)d > PlayerPrefs.GetFloat("MaxCritDamage"))
        {
            PlayerPrefs.SetFloat("MaxCritDamage", (int)d);
        }
        if (_hp <= 0)
        {
            die();
        }
    }
    public virtual void die()
    {
        if (isDie)
        {
            return;
        }
        isDie = true;
        gameObject.layer = LayerMask.NameToLayer("edie");
        AudioControl.Instance.OpenEnemyDie();
        PlayerPrefs.SetFloat("enemykilled", PlayerPrefs.GetFloat("enemykilled") + 1);
        GameManager.Instance.expLevel += exp;
        Transform g = PoolManager.Pools["effect"].Spawn("Gold");
        g.position = transform.position;
        g.GetComponent<goldControl>().value = gold;
        PoolManager.Pools["effect"].Spawn("Soul").GetComponent<soulControl>().Init(transform);
        WaveManager.Instance.CheckEnemy(id, true, this, typeEnemy);
    }
    /// <summary>
    /// Marks the enemy dead and switches its layer without rewards, a kill count or a wave report;
    /// a later die call then returns at once.
    /// </summary>
    public virtual void DieCall()
    {
        isDie = true;
        gameObject.layer = LayerMask.NameToLayer("edie");
    }
    public void Des()
    {
        if (gameObject.activeInHierarchy)
        {
            PoolManager.Pools["enemy"].Despawn(transform);
        }
    }
}
