/*
 * A falling rock enemy: either Init holds it kinematic at height 5.4 over the target x, spawns
 * EffRockInit below it and shakes the camera, then Startroi releases it to fall after 1.5 seconds.
 * Touching the ground or the player ends it through die.
 */
using UnityEngine;

public class RockControl : EnemyBase {
	
	public override void Init (float Pos,int l) {
        base.Init(Pos,l);
        rbody.velocity = Vector3.zero;
        rbody.isKinematic = true;
        gameObject.layer = LayerMask.NameToLayer("attackPlDash");
        transform.position = new Vector3(Pos,5.4f,transform.position.z);
        PathologicalGames.PoolManager.Pools["effect"].Spawn("EffRockInit").position = new Vector3(Pos, -GameManager.Instance.ScreenHeight, 0);
        // Clears a release still pending from an earlier use of this object, so only this 1.5
        // second timer runs.
        CancelInvoke();
        Invoke("Startroi", 1.5f);
        CameraControl.Instance.Shake(1);
    }
    public override void Init(Vector3 Pos, Vector3 Force,int l)
    {
        base.Init(Pos, Force,l);
        rbody.velocity = Vector3.zero;
        rbody.isKinematic = true;
        gameObject.layer = LayerMask.NameToLayer("attackPlDash");
        transform.position = new Vector3(Pos.x, 5.4f, transform.position.z);
        PathologicalGames.PoolManager.Pools["effect"].Spawn("EffRockInit").position = new Vector3(Pos.x, -GameManager.Instance.ScreenHeight, 0);
        CancelInvoke();
        Invoke("Startroi", 1.5f);
        CameraControl.Instance.Shake(1);
    }
    void Startroi()
    {
        rbody.isKinematic = false;
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "ground")
        {
            die();
        }
        if (col.gameObject.tag == "Player")
        {
            // The player takes the rock's damage through the overload whose bool is named isStun,
            // set true, and then the rock dies.
            col.GetComponent<PlayerControl>().hit(damage,true);
            die();
        }
    }
    public override void die()
    {
        base.die();
        Des();
        CameraControl.Instance.Shake(0.3f);
        PathologicalGames.PoolManager.Pools["effect"].Spawn("EffRock").position = transform.position;
    }
    /// <summary>
    /// Same cleanup as die, without the camera shake.
    /// </summary>
    public override void DieCall()
    {
        base.DieCall();
        Des();
        PathologicalGames.PoolManager.Pools["effect"].Spawn("EffRock").position = transform.position;
    }
}
