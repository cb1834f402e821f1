using UnityEngine;

public class ConcreteMixerArmsRotation : MonoBehaviour {

	private Quaternion startRotation;

	void Start () {
		startRotation = transform.rotation;
	}

	/// <summary>
	/// Puts the arms back to the rotation they started with.
	/// </summary>
	public void resetPosition()
	{
		transform.rotation = startRotation;
	}
}
