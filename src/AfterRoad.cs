using UnityEngine;

/// <summary>
/// The paved pieces, addressed by the same index as MidRoad's.
/// </summary>
public class AfterRoad : MonoBehaviour {

	public MidRoad.road[] roadpaths;

	public void ShowAll()
	{
		foreach(MidRoad.road rd in roadpaths)
		{
			rd.roadPiece.SetActive (true);
		}
	}
}
