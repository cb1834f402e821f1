// Stand-in for EVP.VehicleCameraController, the follow camera of the vehicle-physics package that
// the renderer draws from: it holds its target and settings and draws nothing.
using UnityEngine;

namespace EVP
{
	public class VehicleCameraController : MonoBehaviour
	{
		public Transform target;
		public SmoothFollowSettings smoothFollowSettings = new SmoothFollowSettings ();
		public OrbitSettings orbitSettings = new OrbitSettings ();

		public class SmoothFollowSettings
		{
			public float distance, height, viewHeightRatio;
		}

		public class OrbitSettings
		{
			public float minVerticalAngle, maxVerticalAngle, minDistance, maxDistance;
		}
	}
}
