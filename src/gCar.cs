using UnityEngine;

/// <summary>
/// The vehicle's own driving: while selected it reads the on-screen pedals each fixed step and fills the dashboard.
/// </summary>
public class gCar : MonoBehaviour
{
    public RCCUIController gas;
    public RCCUIController brake;
    public RCCUIController left;
    public RCCUIController right;
    public RCCDashboardInputs dashboard;

    public float acceleration = 5f;
    public float brakeForce = 10f;
    public float maxSpeed = 20f;
    public float maxReverseSpeed = 5f;
    public float turnSpeed = 60f;
    public float gearSpeed = 5f;

    bool isSelected;
    float speed;

    void Select()
    {
        isSelected = true;
    }

    void UnSelect()
    {
        isSelected = false;
        speed = 0;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    void FixedUpdate()
    {
        if (!isSelected) return;

        // Braking past a stop drives backwards.
        speed += (gas.input * acceleration - brake.input * brakeForce) * Time.deltaTime;
        speed = Mathf.Clamp(speed, -maxReverseSpeed, maxSpeed);

        // Turning follows the speed, so a standing vehicle does not turn and a reversing one turns the other way.
        float turn = (right.input - left.input) * turnSpeed * Time.deltaTime * speed / maxSpeed;
        transform.rotation = transform.rotation * Quaternion.Euler(0, turn, 0);
        GetComponent<Rigidbody>().velocity = transform.forward * speed;

        dashboard.KMH = Mathf.Abs(speed) * 3.6f;
        dashboard.Gear = speed < 0 ? -1 : (int)(speed / gearSpeed);
        dashboard.RPM = 800 + Mathf.Abs(speed) % gearSpeed / gearSpeed * 5200;
    }
}
