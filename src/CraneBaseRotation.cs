using UnityEngine;

/// <summary>
/// While enable, turns the base about Y each frame, one way when rotate is true and back when false.
/// </summary>
public class CraneBaseRotation : MonoBehaviour {

	public bool rotate;
	public bool enable;
	public float speed = 1;

	void Update () {
		if (enable) {
			transform.Rotate (new Vector3 (0, rotate ? speed : -speed, 0));
		}
	}
}
