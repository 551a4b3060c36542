/*
 * Plain values that RCCUIDashboardDisplay reads each frame to fill its labels.
 */
using UnityEngine;

public class RCCDashboardInputs : MonoBehaviour
{
    public float RPM;
    public float KMH;
    public float Gear;
}
