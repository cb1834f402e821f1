// Stand-in for CarController, the driving component of the vehicle-physics package: the game only
// switches it off and hands it to the control panel.
using UnityEngine;

public class CarController : MonoBehaviour
{
}
