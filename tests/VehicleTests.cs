/*
 * Plays the game scene to check driving: the pedal input's ramp, the selected vehicle's motion and
 * steering, braking into reverse, and the dashboard labels. It also checks axles placed between
 * their wheels, the camera easing behind the chosen vehicle, the plow's hitch joint, and the pulse
 * and sphere effects at the buy trigger.
 */
using UnityEngine;
using Xunit;
using static Play;

public class VehicleTests
{
    [Fact]
    public void PedalRampsUpWhileHeldAndDownWhenReleased()
    {
        Open(2);
        var gas = Get<RCCUIController>("Gas");
        // The pedal moves at 3 per second both ways: 0.3 after holding for 0.1 s, capped at 1,
        // then 0.7 after releasing for 0.1 s, floored at 0.
        Run("hold Gas", "wait 0.1");
        Assert.Equal(0.3f, gas.input, 3);
        Run("wait 1");
        Assert.Equal(1, gas.input);
        Run("release Gas", "wait 0.1");
        Assert.Equal(0.7f, gas.input, 3);
        Run("wait 1");
        Assert.Equal(0, gas.input);
    }

    [Fact]
    public void SelectedVehicleDrivesBrakesReversesAndTurnsWithTheDashboard()
    {
        Open(2);
        var tractor = Find("Tractor").transform;
        // Two seconds of gas must move only the selected tractor more than 3 units along z, above
        // 20 km/h, above 800 rpm and into second gear.
        Run("tap Missions SelectTracktor", "hold Gas", "wait 2");
        Assert.True(tractor.position.z > 3);
        Assert.True(float.Parse(Label("KMH")) > 20);
        Assert.True(float.Parse(Label("RPM")) > 800);
        Assert.Equal("2", Label("Gear"));
        Assert.Equal(0, Find("CAR").transform.position.z);
        Assert.Equal(0, Find("Combine").transform.position.z);
        Run("hold Right", "wait 1");
        // Steering right for a second turns the heading to between 1 and 90 degrees.
        Assert.InRange(tractor.rotation.eulerAngles.y, 1, 90);
        // Holding the brake from forward motion must end in reverse after 4 s. The velocity is
        // above 1 and points opposite the tractor's forward within 0.01, and the gear reads R.
        Run("release Gas", "release Right", "hold Brake", "wait 4");
        Assert.True(tractor.GetComponent<Rigidbody>().velocity.magnitude > 1);
        Assert.True((tractor.GetComponent<Rigidbody>().velocity.normalized + tractor.forward).magnitude < 0.01f);
        Assert.Equal("R", Label("Gear"));
    }

    [Fact]
    public void AxlesStayCentredBetweenTheirWheels()
    {
        Open(2);
        Find("TractorWheelFL").transform.localPosition = new Vector3(-2, 1, 2);
        Find("TractorWheelFL").transform.localRotation = Quaternion.Euler(30, 20, 0);
        Find("TractorWheelBR").transform.localPosition = new Vector3(3, 0, -1);
        Run("wait 0.02");
        // If each axle sits at the midpoint of its wheels, the untouched right front wheel is at
        // (1, 0, 1.5) and the left back wheel at (-1, 0, -1.5). For example, (-2 + 1)/2 = -0.5.
        Assert.True((Find("TractorAxleF").transform.localPosition - new Vector3(-0.5f, 0.5f, 1.75f)).magnitude < 0.001f);
        Assert.True((Find("TractorAxleB").transform.localPosition - new Vector3(1, 0, -1.25f)).magnitude < 0.001f);
        // The axle copies the wheel's 30 degree roll about x but not its 20 degree steering about
        // y.
        Assert.Equal(30, Find("TractorAxleF").transform.localRotation.eulerAngles.x, 2);
        Assert.Equal(0, Find("TractorAxleF").transform.localRotation.eulerAngles.y, 2);

        // A 120 degree x angle reads back from eulerAngles as a different triple, so the axle's up
        // vector is compared with a pure 120 degree x rotation instead.
        Find("TractorWheelFL").transform.localRotation = Quaternion.Euler(120, 20, 0);
        Run("wait 0.02");
        Vector3 up = Find("TractorAxleF").transform.localRotation * new Vector3(0, 1, 0);
        Assert.True((up - Quaternion.Euler(120, 0, 0) * new Vector3(0, 1, 0)).magnitude < 0.001f);
    }

    [Fact]
    public void CameraEasesOntoTheSelectedVehicle()
    {
        Open(2);
        var camera = Find("Main Camera").transform;
        // The camera's goal is 4 above and 8 behind the combine along -z. It starts more than 15
        // away, gets within 0.5 after 4 s, and looks at a point 2 above the vehicle.
        var behind = Find("Combine").transform.position + new Vector3(0, 4, -8);
        Run("tap Missions SelectCombine", "wait 0.1");
        Assert.True((camera.position - behind).magnitude > 15);
        Run("wait 4");
        Assert.True((camera.position - behind).magnitude < 0.5f);
        Assert.True((camera.forward - (Find("Combine").transform.position + new Vector3(0, 2, 0) - camera.position).normalized).magnitude < 0.05f);
    }

    [Fact]
    public void HitchLocksOnTheFirstConnectOnly()
    {
        Open(2);
        var joint = Get<ConfigurableJoint>("Plow");
        // Only the hitch connects the plow: a tractor contact leaves the joint free.
        Run("enter Plow Tractor");
        Assert.Equal(ConfigurableJointMotion.Free, joint.xMotion);
        // The first hitch contact prints +++++, locks z and limits the y swing; a second contact
        // prints nothing.
        Assert.Contains("+++++", Run("enter Plow Hitch"));
        Assert.Equal(ConfigurableJointMotion.Locked, joint.zMotion);
        Assert.Equal(ConfigurableJointMotion.Limited, joint.angularYMotion);
        Assert.DoesNotContain("+++++", Run("enter Plow Hitch"));
    }

    [Fact]
    public void PulseAndSphereEffects()
    {
        Reach(2);
        Run("enter M2_trigger Tractor", "wait 0.5");
        // The buy button pulses while a vehicle is in the trigger, and the sphere hovers at height
        // 9 over the tractor's x and z.
        Assert.NotEqual(1, Find("BtnBuy").transform.localScale.x);
        var tractor = Find("Tractor").transform.position;
        Assert.True((Find("TractorSphere").transform.position - new Vector3(tractor.x, 9, tractor.z)).magnitude < 0.001f);
    }
}
