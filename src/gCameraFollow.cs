/*
 * Each frame, the camera is eased toward a point above the target, offset along its velocity, and
 * turned toward a spot above it. Faster speeds raise the camera and pull it back. Select swaps the
 * target and restarts a ramp of _followForce from 0 to 1 so the switch eases in.
 */
using UnityEngine;
using System.Collections;

public class gCameraFollow : MonoBehaviour {
 
    public  Transform follow;   
    private float _followForce = 1f;    
    public  Rigidbody   rigbody;

    public Vector3 offset;

    void Start()
    {
        rigbody = follow.GetComponent<Rigidbody>();
    }
	
	void Update ()
	{  
        // At a speed of 20, speedFactor is 0.2: height grows 20%, distance grows 4%, and the look point
        // drops from 2 to 1.2.
        float speedFactor = rigbody.velocity.magnitude * 0.01f;

        var side = rigbody.velocity.normalized;

        // Below speed 1, the offset follows the target's forward axis instead of its velocity
        // direction.
        if (rigbody.velocity.magnitude < 1f)
            side = follow.forward;


        var toPos = follow.position + new Vector3(0,offset.y,0) * (1f + speedFactor)
           + side * offset.z * (1f + speedFactor/5f); 

        transform.position = Vector3.Lerp(transform.position, toPos, Time.deltaTime * 3.5f * _followForce);

        var fromRotation = transform.rotation;
        transform.LookAt(follow.position +  new Vector3(0,2-speedFactor*4,0));
        var toRotation = transform.rotation;
        transform.rotation = Quaternion.Slerp(fromRotation, toRotation, _followForce * 3f * Time.deltaTime);
	}

    private void Select(GameObject go)
    {
        follow = go.transform;
        
        rigbody = follow.GetComponent<Rigidbody>();
        
        StartCoroutine("SlowFollow");
        
    }
        
    IEnumerator SlowFollow()
    {
        // f grows by elapsed time, so follow strength rises linearly over about one second and is
        // then set exactly to 1.
        for (float f = 0f; f < 1f; f += Time.deltaTime)
        {
            _followForce = f;
            yield return null;   
        }
        _followForce = 1f;
    }
}
