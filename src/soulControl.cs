/*
 * Moves a pooled soul effect. After Init it rises for a random 0.4 to 0.7 seconds, then homes in
 * on the player's center. On touching the player it stops its particles and returns to the
 * "effect" pool a second later.
 */
using UnityEngine;
using PathologicalGames;

public class soulControl : MonoBehaviour
{
    bool movetoPlayer;
    public float speed;
    public ParticleSystem _pa;
    public void Init(Transform trs)
    {
        transform.position = trs.position;
        movetoPlayer = false;
        _pa.Play();
        // Clears any ChangeMove or Des still pending from a previous use of this pooled object, so
        // an old timer cannot switch or despawn the new one.
        CancelInvoke();
        Invoke("ChangeMove", Random.Range(0.4f, 0.7f));
    }
    private void Update()
    {
        if (movetoPlayer)
        {
            if(PlayerControl.Instance != null)
            {
                // With no player instance it holds position while in homing mode until one exists.
                transform.position = Vector3.MoveTowards(transform.position, PlayerControl.Instance.center.position, speed * Time.smoothDeltaTime);
            }
        }
        else transform.position += new Vector3(0,1,0) * speed * Time.smoothDeltaTime;
    }
    void ChangeMove()
    {
        movetoPlayer = true;
    }
    public void sTop()
    {
        _pa.Stop();
        Invoke("Des", 1);

    }

    void Des()
    {
        if (this.gameObject.activeInHierarchy)
        {
            PoolManager.Pools["effect"].Despawn(this.transform);

        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            sTop();
        }
    }
}
