using UnityEngine;

/// <summary>
/// The road as it is before the roller's level.
/// </summary>
public class beforeRoad : MonoBehaviour {

	public MidRoad.road[] roadpaths;

	public void HideAll()
	{
		foreach(MidRoad.road rd in roadpaths)
		{
			rd.roadPiece.SetActive (false);
		}
	}
}
