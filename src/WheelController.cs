using UnityEngine;

public class WheelController : MonoBehaviour
{
	public Transform wheelFront;
	public Transform[] wheelsF;
	public Transform wheelBack;
	public Transform[] wheelsB;

	/// <summary>
	/// Centres each axle between its two wheels; wheelsF and wheelsB need at least two entries.
	/// </summary>
	void FixedUpdate()
	{
		// Only the x angle is copied, while the back axle copies the full rotation.
		wheelFront.localRotation = Quaternion.Euler(wheelsF[0].localRotation.eulerAngles.x, 0, 0);
		wheelBack.rotation = wheelsB [0].rotation;
		wheelFront.position = (wheelsF[0].position + wheelsF[1].position) / 2;
		wheelBack.position = (wheelsB[0].position + wheelsB[1].position) / 2;
	}
}
