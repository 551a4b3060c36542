/*
 * Each frame, moves sphere above this object at height 9.
 */
using UnityEngine;

public class gSphere : MonoBehaviour 
{
    public Transform sphere;
    void Update()
    {
        sphere.position = new Vector3(transform.position.x,9,transform.position.z);
    }
}
