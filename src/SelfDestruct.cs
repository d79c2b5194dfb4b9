/*
 * Destroys its GameObject selfdestruct_in seconds after Start; a value of zero keeps it.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour
{
	public float selfdestruct_in = 4.0f;

	void Start()
	{
		if(selfdestruct_in != 0)
		Destroy(gameObject,selfdestruct_in);
	}
}
