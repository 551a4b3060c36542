/*
 * Marks the cargo pickup and pulses cyl. When the object named CAR enters during mission 5, it
 * retargets the shared marker to m5_finish, activates target and destroys itself, so it fires
 * once.
 */
using UnityEngine;

public class gM3_triggerFrom : MonoBehaviour {
    
    public GameObject target;
    public Transform cyl;
    private float _time;

    void Update()
    {
        _time += Time.deltaTime;
        float scale = Mathf.Sin(_time * 10) * 0.15f + 1;
        cyl.localScale = new Vector3(scale, cyl.localScale.y, scale);
    }

    void OnTriggerEnter(Collider coll)
    {
        if (gMissions.Instance.mission5.isStarted && coll.attachedRigidbody.tag == "Player" && coll.attachedRigidbody.gameObject.name == "CAR")
        {
            gMissions.Instance.target = gMissions.Instance.m5_finish.transform;

            target.SetActive(true);
            Destroy(gameObject);
        }
    }
}
