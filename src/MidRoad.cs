/*
 * Holds a serialized list of road pieces and shows or hides all of them at once;
 * RoadRollerRoadPave reaches each piece by its array position.
 */
using UnityEngine;

public class MidRoad : MonoBehaviour {

	public road[] roadpaths;

	[System.Serializable]
	public class road
	{
		public int index;
		public GameObject roadPiece;
	}

	public void ShowAll()
	{
		foreach(road rd in roadpaths)
		{
			rd.roadPiece.SetActive (true);
		}
	}

	public void HideAll()
	{
		foreach(road rd in roadpaths)
		{
			rd.roadPiece.SetActive (false);
		}
	}

}
