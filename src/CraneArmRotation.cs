using UnityEngine;

/// <summary>
/// While enable, tilts the arm about X each frame, one way when rotate is true and back when false.
/// </summary>
public class CraneArmRotation : MonoBehaviour {

	public bool rotate;
	public bool enable;
	public float speed = 1;

	void Update () {
		if (enable) {
			transform.Rotate (new Vector3 (rotate ? speed : -speed, 0, 0));
		}
	}
}
