/*
 * Destroys each Corn-tagged collider it touches and reports every one through M6_T.
 */
using UnityEngine;

public class gCornDeleter : MonoBehaviour
{
	void OnTriggerEnter (Collider coll) 
    {
        if (coll.tag == "Corn")
        {
            gMissions.Instance.M6_T();
            Destroy(coll.gameObject);
        }
	}
}
