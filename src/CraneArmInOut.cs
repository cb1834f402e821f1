using UnityEngine;

/// <summary>
/// While enable, slides the arm along its own Z each frame, out when inOut is true and in when false.
/// </summary>
public class CraneArmInOut : MonoBehaviour {

	public bool inOut;
	public bool enable;
	public float speed = 0.05f;

	void Update () {
		if (enable) {
			transform.position += transform.forward * (inOut ? speed : -speed);
		}
	}
}
