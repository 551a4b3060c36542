/*
 * The first time this trigger meets a collider tagged Connect, it clears the shared mission target
 * and reconfigures the joint. Linear motion is locked, X rotation is freed and Y rotation is
 * limited. isConnected stops repeats.
 */
using UnityEngine;

public class gConnector : MonoBehaviour {

    public ConfigurableJoint joint;
    public  bool isConnected;
    
    void OnTriggerEnter(Collider coll)
    {
        if (!isConnected  && coll.tag == "Connect")
        {
            Connect();
            isConnected = true;
        }
    }

    void Connect()
    {
        gMissions.Instance.target = null;

        Debug.Log("+++++");

        joint.xMotion = ConfigurableJointMotion.Locked;
        joint.yMotion = ConfigurableJointMotion.Locked;
        joint.zMotion = ConfigurableJointMotion.Locked;
        joint.angularXMotion = ConfigurableJointMotion.Free;
        joint.angularYMotion = ConfigurableJointMotion.Limited;
    }
}
