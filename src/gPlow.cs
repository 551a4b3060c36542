using UnityEngine;

public class gPlow : MonoBehaviour
{
	/// <summary>
	/// Reports M3_T for each Field-tagged patch and then destroys that patch.
	/// </summary>
	void OnTriggerEnter (Collider coll) 
    {
        if (coll.tag == "Field")
        {
            gMissions.Instance.M3_T();
            Destroy(coll.gameObject);
        }
	}
}
