/*
 * Marks the cargo drop-off and pulses cyl. When the object named CAR enters during mission 5, it
 * calls M5_T and destroys itself so the report happens only once.
 */
using UnityEngine;

public class gM5_triggerTo : MonoBehaviour {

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
            gMissions.Instance.M5_T();
            Destroy(gameObject);
        }
    }
}
