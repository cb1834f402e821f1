// Stand-in for CnControls, the on-screen joystick (a touch device): each axis holds the value that
// the host last set for it.
using System.Collections.Generic;

namespace CnControls
{
	public static class CnInputManager
	{
		private static Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static float GetAxis (string axisName) { return axes.TryGetValue (axisName, out float value) ? value : 0; }

		/// <summary>
		/// What the player's thumb does on the device.
		/// </summary>
		public static void SetAxis (string axisName, float value) { axes [axisName] = value; }
	}
}
