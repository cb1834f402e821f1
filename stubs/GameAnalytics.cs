// Stand-in for the GameAnalytics SDK (an analytics service): keeps and logs the progression events
// and sends nothing.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus { Start, Complete, Fail }

	public static class GameAnalytics
	{
		public static List<string> events = new List<string> ();

		public static void NewProgressionEvent (GAProgressionStatus progressionStatus, string progression01)
		{
			events.Add (progressionStatus + " " + progression01);
			Debug.Log ("GameAnalytics " + events [events.Count - 1]);
		}
	}
}
