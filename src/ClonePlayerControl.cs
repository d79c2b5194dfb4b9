/*
 * Shows a short-lived, fading afterimage of the player. Init plays the given animation state from
 * a normalized time and sets each skinned mesh material's _AlphaPower to 0.5. It then despawns the
 * object back into the "player" pool 0.2 seconds later, while Update lowers that value every
 * frame.
 */
using UnityEngine;
using PathologicalGames;

public class ClonePlayerControl : MonoBehaviour
{
    public Animator _ani;
    public Material[] m;
    
    public Transform HeadPos;

    SkinnedMeshRenderer[] sk;

    Transform head;

    public void Init(string anim, float time = 0){
        // The pooled helmet spawn and renderer lookup run only on the first Init, since head stays
        // set afterwards.
        if(head == null){
            head = PoolManager.Pools["helmet"].Spawn("helmet_Clone"+PlayerPrefs.GetInt("indexhelmet"));
            head.parent = HeadPos;
            head.localPosition = new Vector3(0.01738725f, 0.005064867f, 0.0f);
            head.localEulerAngles = new Vector3(-107.927f, 89.99999f, 0.0f);
            sk = GetComponentsInChildren<SkinnedMeshRenderer>();
        }
        _ani.Play(anim, 0, time);
        
        m = new Material[sk.Length];

        for(int i = 0; i < sk.Length; i++){
            m[i] = sk[i].material;
            m[i].SetFloat ("_AlphaPower", 0.5f);
        }

        Invoke("DeActive",0.2f);
    }
    void DeActive(){
        if(gameObject.activeInHierarchy){
            PoolManager.Pools["player"].Despawn(this.transform);
        }
    }

    void Update(){
        for(int i = 0; i < m.Length; i++){
            // Drops by 3 per second, so starting at 0.5 it reaches 0 after about 0.17 s, just
            // before the 0.2 s despawn.
            m[i].SetFloat ("_AlphaPower", m[i].GetFloat("_AlphaPower") - 3*Time.smoothDeltaTime);
        }
    }
}
