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
		// Past a quarter turn the angles come back as (180 - x, y + 180, z + 180).
		Vector3 angles = wheelsF[0].localRotation.eulerAngles;
		wheelFront.localRotation = Quaternion.Euler(angles.z > 90 && angles.z < 270 ? 180 - angles.x : angles.x, 0, 0);
		wheelBack.rotation = wheelsB [0].rotation;
		wheelFront.position = (wheelsF[0].position + wheelsF[1].position) / 2;
		wheelBack.position = (wheelsB[0].position + wheelsB[1].position) / 2;
	}
}
