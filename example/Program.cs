/*
 * Plays a level or the intro on the in-memory engine and logs the outcome. A level number is
 * stored as LevelToLoad before Scenes.Build, Engine.Start wakes the built scene, and 0.02 s frames
 * run until two seconds of scaled time have passed. Then the active machines, camera framing,
 * shown panel, road pieces and guide arrows are printed.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's part: builds a scene, starts it, runs frames and prints what a player would
/// see. "dotnet run --project example -- LEVEL" plays level 0 to 4, "-- intro" the intro cutscene.
/// </summary>
public static class Program {

	const float frameTime = 0.02f;

	public static void Main (string[] args)
	{
		if (args.Length > 0 && args [0] == "intro") {
			Intro ();
			return;
		}
		// Any other first argument must be an integer, or int.Parse throws before anything is
		// built.
		if (args.Length > 0) {
			// As the level-selection scene does.
			PlayerPrefs.SetInt ("LevelToLoad", int.Parse (args [0]));
		}
		LevelManager lm = Scenes.Build ();
		Engine.Start ();
		while (Time.time < 2) {
			Engine.Step (frameTime);
		}
		Debug.Log ("Level " + lm.currentlevel);
		// Only machines whose own active flag is on are listed, from both the configured and the
		// imaginarVehicels arrays.
		foreach (GameObject g in lm.configuredVehicles.Concat (lm.imaginarVehicels).Where (g => g.activeSelf)) {
			Debug.Log ("Machine " + g.name + " at " + g.transform.position);
		}
		EVP.VehicleCameraController cam = (EVP.VehicleCameraController)UnityEngine.Object.FindObjectOfType (typeof(EVP.VehicleCameraController));
		Debug.Log ("Camera on " + cam.target.name + ": distance " + cam.smoothFollowSettings.distance + ", height " + cam.smoothFollowSettings.height + ", view height ratio " + cam.smoothFollowSettings.viewHeightRatio);
		UiManager ui = (UiManager)UnityEngine.Object.FindObjectOfType (typeof(UiManager));
		// FindIndex gives -1 when no control panel is shown.
		Debug.Log ("Control panel " + Array.FindIndex (ui.controlPanels, p => p.activeSelf));
		Debug.Log ("Road pieces shown: before " + Shown (lm.beforeRoad) + ", mid " + Shown (lm.midRoad) + ", after " + Shown (lm.afterRoad));
		Debug.Log ("Guide arrow: " + Scenes.Guide (lm));
	}

	/// <summary>
	/// Counts only the road's direct children that are active. The road's own Transform and deeper
	/// objects, such as the trigger under each mid piece, fail the parent test, so a road of 224
	/// pieces counts 224 when every piece is shown and 0 when none is.
	/// </summary>
	static int Shown (GameObject road)
	{
		return road.GetComponentsInChildren<Transform> ().Count (t => t.parent == road.transform && t.gameObject.activeSelf);
	}

	static void Intro ()
	{
		LiveManager live = Scenes.BuildIntro ();
		Engine.Start ();
		// truckTurning starts true, so the truck's first still frame is logged once. The crane's
		// stop is logged only after its wheel was seen turning.
		bool craneShown = false, truckTurning = true, craneTurning = false;
		while (Time.time < live.waitForTruckAnimation + 5) {
			// These rotations are struct copies taken before the step, so the checks below tell
			// whether a wheel moved during that frame.
			Quaternion truckWheel = live.truckWheels [0].transform.rotation, craneWheel = live.craneWheels [0].transform.rotation;
			Engine.Step (frameTime);
			string now = Time.time.ToString ("F2") + " s: ";
			if (live.crane.activeSelf && !craneShown) {
				craneShown = true;
				Debug.Log (now + "the crane appears");
			}
			if (truckTurning && truckWheel.Equals (live.truckWheels [0].transform.rotation)) {
				truckTurning = false;
				Debug.Log (now + "the truck's wheels stop; truck audio on: " + live.truckAudio.activeSelf);
			}
			if (!craneWheel.Equals (live.craneWheels [0].transform.rotation)) {
				craneTurning = true;
			} else if (craneTurning) {
				craneTurning = false;
				Debug.Log (now + "the crane's wheels stop; crane audio on: " + live.craneAudio.activeSelf);
			}
		}
	}
}
