/*
 * Handles a sword skill's visuals. CallGround drops a ground effect under the chosen sword, shakes
 * the camera, plays an attack sound and counts one hit, and DeActive returns the object to the
 * "player" pool.
 */
using PathologicalGames;
using UnityEngine;

public class Skill1RenderControl : MonoBehaviour
{
    public Transform[] ListSword;

    void DeActive()
    {
        if (this.gameObject.activeInHierarchy)
        {
            PoolManager.Pools["player"].Despawn(this.transform);
        }
    }

    void CallGround(int index)
    {
        // Takes x from the sword but y and z from this object, so the effect lands on this
        // object's line.
        PoolManager.Pools["effect"].Spawn("EffSwordSkill1").position = new Vector3(ListSword[index].position.x, transform.position.y, transform.position.z);
        CameraControl.Instance.Shake(0.3f);
        AudioControl.Instance.OpenPlayerAttack(8);
        InitUIPlayerControl.Instance.hitTextControl.Hit(1);
    }
}
