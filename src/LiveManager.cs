/*
 * Plays a timed sequence in which the truck wheels spin from the start. After
 * waitForTruckAnimation seconds the crane appears and its wheels spin; 2.5 s later the truck audio
 * and wheels stop, and 2.1 s after that the crane wheels and audio stop.
 */
using UnityEngine;
using System.Collections;

public class LiveManager : MonoBehaviour {

	public GameObject crane;
	public GameObject[] craneWheels;
	public GameObject[] truckWheels;
	public float waitForTruckAnimation;
	public GameObject truckAudio;
	public GameObject craneAudio;
	public float speed;

	void Awake()
	{
		// Restores normal speed in case an earlier scene left timeScale at 0.
		Time.timeScale = 1;
	}

	void Start () {
		StartCoroutine ("forCrane");
		StartCoroutine ("truckWheelsRotation");
	}

	void Update () {
	
	}

	IEnumerator forCrane()
	{
		yield return new WaitForSeconds (waitForTruckAnimation);

		crane.SetActive (true);
		StartCoroutine("CraneWheelsRotation");
		yield return new WaitForSeconds (2.5f);

		truckAudio.SetActive (false);
		StopCoroutine ("truckWheelsRotation");
		yield return new WaitForSeconds (2.1f);
		StopCoroutine ("CraneWheelsRotation");

		craneAudio.SetActive (false);
		StopCoroutine ("forCrane");
	
	}
	IEnumerator truckWheelsRotation()
	{
		while(true)
		{
			foreach (GameObject G in truckWheels) {
				// Turns each wheel by speed degrees per frame about its local X axis, so the spin
				// rate follows the frame rate.
				G.transform.Rotate (new Vector3 (-1 * speed,0,0));
			}
			yield return null;
		}
	}
	IEnumerator CraneWheelsRotation()
	{
		while(true)
		{
			foreach (GameObject G in craneWheels) {
				G.transform.Rotate (new Vector3 (-1 * speed,0, 0));
			}
			yield return null;
		}
	}
}
