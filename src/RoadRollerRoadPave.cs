/*
 * Counts the road pieces the roller passes over. Each trigger whose tag contains "MidRoad" is
 * retagged so it counts only once, and its parent's name gives the index of the midRoad piece to
 * hide and the afterRoad piece to show. The 224th piece completes the level.
 */
using UnityEngine;

public class RoadRollerRoadPave : MonoBehaviour {

	private MidRoad mr;
	private AfterRoad ar;

	private LevelManager levelmanager;

	private int count;

	private int indexer;

	void Start () {
	
		levelmanager = (LevelManager)FindObjectOfType (typeof(LevelManager));

		mr = (MidRoad)FindObjectOfType (typeof(MidRoad));
		ar = (AfterRoad)FindObjectOfType (typeof(AfterRoad));

	}
	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag.Contains("MidRoad")) {
			
			count++;
			col.gameObject.tag = "cargoNext";
			// int.Parse throws unless the parent name is a plain integer, and the result must fit
			// both roadpaths arrays.
			indexer = int.Parse (col.gameObject.transform.parent.name);
			Debug.Log (indexer);
			mr.roadpaths [indexer].roadPiece.SetActive (false);
			ar.roadpaths [indexer].roadPiece.SetActive (true);
			if (count == 224) {
				levelmanager.levelComplete ();
			}
		}
		else
		{
			return;
		}

	}
}
