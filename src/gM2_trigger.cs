/*
 * Drives the mission 2 purchase zone. Update pulses the width of cyl. A Player entering while
 * mission 2 is running and incomplete opens the panel with a spring tween. Leaving shrinks it over
 * 0.25 s, after which Hide deactivates it.
 */
using UnityEngine;
using System.Collections;

public class gM2_trigger : MonoBehaviour {
 
    public GameObject   panelBUY_F1;
    public Transform    cyl;
    private float _time;

    void Update()
    {
        _time += Time.deltaTime;
        // Width swings between 0.85 and 1.15, about 1.6 times per second.
        float scale = Mathf.Sin(_time * 10) * 0.15f + 1;
        cyl.localScale = new Vector3(scale, cyl.localScale.y, scale);
    }

    public void Show(bool res)
    {
        if (res)
            iTween.ScaleTo(panelBUY_F1, iTween.Hash("x", 1f, "y", 1f, "time", 0.25f, "easetype", iTween.EaseType.spring));
        else
        {
            iTween.ScaleTo(panelBUY_F1, iTween.Hash("x", 0f, "y", 0f, "time", 0.25f, "easetype", iTween.EaseType.spring));
            StartCoroutine("Hide");
        }
    }

    void Start()
    {
        panelBUY_F1.transform.localScale = new Vector3(0f, 0f, 1f);
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(0.25f);
        panelBUY_F1.SetActive(false);
    }

    void OnTriggerEnter(Collider coll)
    {
        if (gMissions.Instance.mission2.isStarted && coll.attachedRigidbody.tag == "Player" && !gMissions.Instance.mission2.completed)
        {
            // Stopping a pending Hide keeps a quick exit and re-entry from deactivating the panel
            // after it reopens.
            StopCoroutine("Hide");
            panelBUY_F1.SetActive(true);
            Show(true);
        }
    }

    void OnTriggerExit(Collider coll)
    {
        if (coll.attachedRigidbody.tag == "Player")
        {
            Show(false);
        }
    }
}
