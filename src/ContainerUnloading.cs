using UnityEngine;

public class ContainerUnloading : MonoBehaviour {

	/// <summary>
	/// Whether each container has been dropped in place.
	/// </summary>
	public static bool placed1, placed2;
}
