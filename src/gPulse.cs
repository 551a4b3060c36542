using UnityEngine;

public class gPulse : MonoBehaviour
{
    float _a;
    // Update is called once per frame
    void Update () 
    {
        _a += Time.deltaTime;
        float a=Mathf.Sin(_a*10);
        a = 1 + a * 0.1f;

        transform.localScale = new Vector3(a, a, 1);
	}
}
