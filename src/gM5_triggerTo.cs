using UnityEngine;

public class gM5_triggerTo : MonoBehaviour {

    public Transform cyl;
    private float _c;
    void Update()
    {
        _c += Time.deltaTime;
        float f = Mathf.Sin(_c * 10) * 0.15f + 1;
        cyl.localScale = new Vector3(f, cyl.localScale.y, f);
    }

    void OnTriggerEnter(Collider coll)
    {
        // Same CAR-only check as the pickup; the trigger is destroyed so the delivery counts once.
        if (gMissions.Instance.mission5.isStarted && coll.attachedRigidbody.tag == "Player" && coll.attachedRigidbody.gameObject.name == "CAR")

        {
            gMissions.Instance.M5_T();
            Destroy(gameObject);
        }
    }
}
