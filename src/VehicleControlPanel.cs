using UnityEngine;

/// <summary>
/// The driving controls act on myCurrentVehicle.
/// </summary>
public class VehicleControlPanel : MonoBehaviour {

	public CarController myCurrentVehicle;
}
