using UnityEngine;

public class gPulse : MonoBehaviour
{
    float _time;
    // Update is called once per frame
    void Update () 
    {
        _time += Time.deltaTime;
        float scale=Mathf.Sin(_time*10);
        scale = 1 + scale * 0.1f;

        transform.localScale = new Vector3(scale, scale, 1);
	}
}
