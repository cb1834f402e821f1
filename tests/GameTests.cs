/*
 * Drives the game's scripts through the in-memory engine and checks what a player would see after
 * each action. Load resets the engine's objects, coroutines, PlayerPrefs and time, clears the
 * analytics log, stores the level, and builds and starts the scene. It then steps one frame so
 * that Start has run before the UI, sound and camera are looked up. Tests then call the level
 * manager's button methods, change PlayerPrefs or joystick axes, and step 0.02 s frames so that
 * Update and coroutines can act. Parallel runs are switched off because all of this state is
 * static and shared.
 */
using System;
using System.Linq;
using CnControls;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test runs the example's scene, started and stepped as the engine would.
/// </summary>
public class GameTests {

	/// <summary>
	/// These are set by Load and are valid only for the scene it built.
	/// </summary>
	LevelManager lm;
	UiManager ui;
	SoundController sound;
	EVP.VehicleCameraController cam;

	void Load (int level)
	{
		// Engine.Reset leaves ContainerUnloading's flags and CnInputManager's axes as the last
		// test set them.
		Engine.Reset ();
		GameAnalytics.events.Clear ();
		PlayerPrefs.SetInt ("LevelToLoad", level);
		lm = Scenes.Build ();
		Engine.Start ();
		// Start runs only inside a step, and FindObjectOfType sees only components on objects that
		// are active in the hierarchy.
		Frames (1);
		ui = (UiManager)UnityEngine.Object.FindObjectOfType (typeof(UiManager));
		sound = (SoundController)UnityEngine.Object.FindObjectOfType (typeof(SoundController));
		cam = (EVP.VehicleCameraController)UnityEngine.Object.FindObjectOfType (typeof(EVP.VehicleCameraController));
	}

	/// <summary>
	/// Each frame adds 0.02 s of scaled time, or nothing while Time.timeScale is 0.
	/// </summary>
	static void Frames (int count)
	{
		for (int i = 0; i < count; i++) {
			Engine.Step (0.02f);
		}
	}

	/// <summary>
	/// Time advances only while Time.timeScale is above zero, so callers need a running, unpaused
	/// game.
	/// </summary>
	static void Until (float time)
	{
		while (Time.time < time) {
			Engine.Step (0.02f);
		}
	}

	/// <summary>
	/// Returns -1 when no control panel is shown.
	/// </summary>
	int Panel () { return Array.FindIndex (ui.controlPanels, p => p.activeSelf); }

	/// <summary>
	/// Each row gives, for one level, which machine stands on which spawn point, the camera's
	/// target and distance, the shown panel and the guide text. Levels are logged from 1, so level
	/// 2 expects "Start Level 3". An empty guide means no shown arrow faces a target.
	/// </summary>
	[Theory]
	[InlineData (0, "ImgTruck", "l1TruckPoint", "fixedCrane", 26.59f, 0, "")]
	[InlineData (1, "MobileCrane", "l2Cranepoint", "MobileCrane", 9.02f, 2, "craneArrow points at l2CraneParkingpostion")]
	[InlineData (2, "ConcreteMixer", "l3ConcreteMixerPoint", "ConcreteMixer", 6.68f, 1, "concretemixerArrow points at l3ConcreteMixerParkingArea")]
	[InlineData (3, "RoadRoller", "l4RoadrollerPoint", "RoadRoller", 6.68f, 2, "roadRollerArrow points at l4RoadRollerArea")]
	[InlineData (4, "ForkLifter", "l5ForklifterPoint", "ForkLifter", 4f, 4, "")]
	public void LevelStartPlacesMachineCameraPanelAndArrow (int level, string machine, string point, string target, float distance, int panel, string guide)
	{
		Load (level);
		GameObject m = lm.configuredVehicles.Concat (lm.imaginarVehicels).Single (g => g.name == machine);
		Assert.True (m.activeSelf);
		// The spawn point is looked up by field name, so each row's point must name a LevelManager
		// field.
		Assert.Equal (((GameObject)typeof(LevelManager).GetField (point).GetValue (lm)).transform.position, m.transform.position);
		Assert.Equal (target, cam.target.name);
		Assert.Equal (distance, cam.smoothFollowSettings.distance);
		Assert.Equal (panel, Panel ());
		Assert.Equal (guide, Scenes.Guide (lm));
		Assert.True (lm.gameLevels [level].activeSelf);
		// The mid road shows only in level 3 and the after road only in level 4; piece 0 stands
		// for the whole road.
		Assert.Equal (level == 3, lm.midRoad.GetComponent<MidRoad> ().roadpaths [0].roadPiece.activeSelf);
		Assert.Equal (level == 4, lm.afterRoad.GetComponent<AfterRoad> ().roadpaths [0].roadPiece.activeSelf);
		Assert.Equal ("Start Level " + (level + 1), GameAnalytics.events.Last ());
	}

	/// <summary>
	/// After "CraneController" the distance is 10.72 and "Excavator" leaves it there. OrbitToggler
	/// 0 then 1 gives a maxDistance of 86.3, and 6 gives 10.
	/// </summary>
	[Fact]
	public void CraneControllerFramingKeepsTargetUnknownNameAndOrbitOneChangeNothing ()
	{
		Load (1);
		lm.CamToggler ("CraneController");
		Assert.Equal ("MobileCrane", cam.target.name);
		Assert.Equal (10.72f, cam.smoothFollowSettings.distance);
		lm.CamToggler ("Excavator");
		Assert.Equal (10.72f, cam.smoothFollowSettings.distance);
		lm.OrbitToggler (0);
		lm.OrbitToggler (1);
		Assert.Equal (86.3f, cam.orbitSettings.maxDistance);
		lm.OrbitToggler (6);
		Assert.Equal (10f, cam.orbitSettings.maxDistance);
	}

	/// <summary>
	/// ContainerSet 1 shows set 0, and ContainerSet 0 shows set 1. A set starts as Container0,
	/// Container1, Container2, so Container2 at child 0 means the first two have left that set.
	/// </summary>
	[Theory]
	[InlineData (1, 0)]
	[InlineData (0, 1)]
	public void TruckModeInLevelZeroSwapsPlaceholderAndFreesTwoContainers (int containerSet, int shownSet)
	{
		Load (0);
		PlayerPrefs.SetInt ("ContainerSet", containerSet);
		lm.ControlerToggler (1);
		Frames (1);
		GameObject truck = lm.configuredVehicles [0];
		Assert.True (lm.truckContainerSets [shownSet].activeSelf);
		Assert.False (lm.truckContainerSets [1 - shownSet].activeSelf);
		Assert.Equal ("Container2", lm.truckContainerSets [shownSet].transform.GetChild (0).name);
		Assert.False (lm.imaginarVehicels [0].activeSelf);
		Assert.True (truck.activeSelf);
		Assert.Equal (lm.l1TruckPoint.transform.position, truck.transform.position);
		Assert.Equal ("TruckBody", cam.target.name);
		Assert.Equal (1, Panel ());
		// The driving panel must hold the truck body's own CarController, found under the hidden
		// root.
		Assert.Same (truck.GetComponentInChildren<CarController> (), ui.VehicleControlPanel.GetComponent<VehicleControlPanel> ().myCurrentVehicle);
		Assert.Equal ("truckArrow points at l1TruckParkingpostion", Scenes.Guide (lm));
	}

	[Fact]
	public void TruckModeInLevelFourReplacesForkLifterAndPutsBoxesBack ()
	{
		Load (4);
		// Box 1 is moved away first, so its return to l5BoxPosition[1] can be seen.
		lm.boxes [1].transform.position = new Vector3 (1, 2, 3);
		lm.ControlerToggler (1);
		Frames (1);
		Assert.False (lm.configuredVehicles [2].activeSelf);
		Assert.Equal (lm.l5ImgTruckPoint.transform.position, lm.configuredVehicles [0].transform.position);
		Assert.Equal (lm.l5BoxPosition [1].position, lm.boxes [1].transform.position);
		Assert.True (lm.boxes [1].activeSelf);
		Assert.Equal ("truckArrow points at l5TruckParkingpostion", Scenes.Guide (lm));
	}

	[Fact]
	public void CraneParkingModeFreezesAndMutesCraneThenModeFourFreezesEveryBody ()
	{
		Load (1);
		GameObject crane = lm.configuredVehicles [1];
		lm.ControlerToggler (3);
		Assert.True (crane.GetComponent<Rigidbody> ().isKinematic);
		Assert.False (crane.GetComponent<CarController> ().enabled);
		Assert.True (crane.GetComponent<AudioSource> ().mute);
		Assert.True (lm.l2ContinerPlacePoint1.activeSelf);
		Assert.Equal (3, Panel ());
		// Mode 3 freezes only the crane body; the boom's Rigidbody stays free until mode 4.
		Assert.Contains (crane.GetComponentsInChildren<Rigidbody> (), r => !r.isKinematic);
		lm.ControlerToggler (4);
		Assert.All (crane.GetComponentsInChildren<Rigidbody> (), r => Assert.True (r.isKinematic));
	}

	[Fact]
	public void DumperModeReplacesPlaceholderAndResetsMixer ()
	{
		Load (2);
		GameObject mixer = lm.configuredVehicles [3];
		Transform arms = mixer.GetComponentInChildren<ConcreteMixerArmsRotation> ().transform;
		Quaternion start = arms.rotation;
		// A 40 degree yaw that mode 7 must undo.
		arms.Rotate (new Vector3 (0, 40, 0));
		lm.ControlerToggler (7);
		Frames (1);
		Assert.Equal (start, arms.rotation);
		Assert.False (mixer.GetComponentInChildren<ConcreteFill> ().enabled);
		Assert.False (lm.imaginarVehicels [1].activeSelf);
		Assert.Equal (lm.l3ImgDalaPoint.transform.position, lm.configuredVehicles [4].transform.position);
		Assert.True (ui.concretFillImage.transform.parent.gameObject.activeSelf);
		Assert.False (lm.concreteMixerPartice.activeSelf);
		Assert.Equal (6, Panel ());
		Assert.Equal ("DumpTruck", cam.target.name);
		Assert.Contains ("dumperTruckArrow points at l3DalaParkingpostion", Scenes.Guide (lm));
	}

	[Fact]
	public void ShiftButtonFreezesMixerThenRestoresIt ()
	{
		Load (2);
		GameObject mixer = lm.configuredVehicles [3];
		// The shift button toggles. The first press freezes and mutes the mixer and shows panel 5,
		// and the second press undoes that and shows panel 1.
		lm.OnShiftClick ();
		Assert.True (mixer.GetComponent<Rigidbody> ().isKinematic && mixer.GetComponent<AudioSource> ().mute);
		Assert.Equal (5, Panel ());
		lm.OnShiftClick ();
		Assert.False (mixer.GetComponent<Rigidbody> ().isKinematic || mixer.GetComponent<AudioSource> ().mute);
		Assert.Equal (1, Panel ());
	}

	[Fact]
	public void GuideArrowFollowsItsTargetEveryFrame ()
	{
		Load (1);
		// The target moves after the arrow was aimed, and one frame later the arrow must face it
		// again.
		lm.l2CraneParkingpostion.transform.position = new Vector3 (-50, 0, 7);
		Frames (1);
		Assert.Equal ("craneArrow points at l2CraneParkingpostion", Scenes.Guide (lm));
	}

	[Fact]
	public void LevelCompleteShowsPanelAfterHalfASecondWithLoopingSound ()
	{
		Load (1);
		lm.levelComplete ();
		// 20 frames are 0.4 s, still inside the half-second delay; 10 more frames reach 0.6 s,
		// past it.
		Frames (20);
		Assert.False (ui.completePanel.activeSelf);
		Frames (10);
		Assert.True (ui.completePanel.activeSelf);
		Assert.Equal (-1, Panel ());
		AudioSource audio = sound.GetComponent<AudioSource> ();
		Assert.True (audio.isPlaying && audio.loop && audio.clip == sound.onlevelcomplete);
		Assert.True (sound.bgSound.mute);
		Assert.Equal ("Complete Level 2", GameAnalytics.events.Last ());
	}

	/// <summary>
	/// unlocklevel becomes the larger of its value and level + 1, at most 4: (1, 0) gives 2, (1, 3)
	/// stays 3 and (4, 4) stays 4.
	/// </summary>
	[Theory]
	[InlineData (1, 0, 2)]
	[InlineData (1, 3, 3)]
	[InlineData (4, 4, 4)]
	public void UnlockedLevelOnlyRisesAndStaysAtMostFour (int level, int unlocked, int expected)
	{
		Load (level);
		PlayerPrefs.SetInt ("unlocklevel", unlocked);
		lm.levelComplete ();
		Assert.Equal (expected, PlayerPrefs.GetInt ("unlocklevel"));
	}

	[Fact]
	public void NoCompletePanelWhileTimeIsStopped ()
	{
		Load (1);
		lm.onPause ();
		lm.levelComplete ();
		// With timeScale 0 from the pause, 100 frames add no time, so the delay never ends; after
		// resume, 30 frames reach 0.6 s.
		Frames (100);
		Assert.False (ui.completePanel.activeSelf);
		lm.OnResume ();
		Frames (30);
		Assert.True (ui.completePanel.activeSelf);
	}

	[Fact]
	public void LevelFailClearsFlagsStopsTimeAndArrow ()
	{
		Load (1);
		// Both flags are set by hand so that levelFail has something to clear.
		ContainerUnloading.placed1 = ContainerUnloading.placed2 = true;
		lm.levelFail ();
		Assert.False (ContainerUnloading.placed1 || ContainerUnloading.placed2);
		Assert.Equal (0, Time.timeScale);
		Assert.True (ui.failPanel.activeSelf);
		Assert.Contains (sound.onlevelFail, sound.GetComponent<AudioSource> ().played);
		Assert.Equal ("Fail Level 2", GameAnalytics.events.Last ());
		// Updates still run at timeScale 0, so moving the target checks that no shown arrow
		// follows it any more.
		lm.l2CraneParkingpostion.transform.position = new Vector3 (-50, 0, 7);
		Frames (1);
		Assert.Equal ("", Scenes.Guide (lm));
	}

	[Fact]
	public void PauseResumeWarningAndSceneButtons ()
	{
		Load (2);
		AudioSource engine = lm.configuredVehicles [3].GetComponent<AudioSource> ();
		lm.onPause ();
		Assert.True (ui.pausePanel.activeSelf && sound.bgSound.mute && engine.mute);
		Assert.Equal (0, Time.timeScale);
		lm.OnResume ();
		Assert.False (ui.pausePanel.activeSelf || sound.bgSound.mute || engine.mute);
		Assert.Equal (1, Time.timeScale);
		// By this point in level 2 the fill bar must have risen above empty.
		Assert.True (ui.concretFillImage.fillAmount > 0);
		lm.warning ();
		Assert.True (ui.warningPanel.activeSelf);
		// StopSound mutes the background first, so HitOkay is checked for unmuting it as well as
		// the engine.
		sound.StopSound ();
		lm.HitOkay ();
		Assert.False (ui.warningPanel.activeSelf || sound.bgSound.mute || engine.mute);
		lm.onRestart ();
		Assert.Equal ("Gameplay", SceneManager.lastRequested);
		lm.OnMainMenu ();
		Assert.Equal ("MainMenu", SceneManager.lastRequested);
		lm.OnNext ();
		Assert.Equal ("LevelSelection", SceneManager.lastRequested);
	}

	[Fact]
	public void RollerPavesEachMidPieceOnceAndTheLastCompletesTheLevel ()
	{
		Load (3);
		MidRoad.road[] mid = lm.midRoad.GetComponent<MidRoad> ().roadpaths;
		GameObject roller = lm.configuredVehicles [5];
		// Pieces 0 to 222 and then 0 again make 224 entries but only 223 distinct pieces. The
		// repeat must not count, and the level stays open until piece 223.
		foreach (int i in Enumerable.Range (0, 223).Append (0)) {
			// SendMessage calls OnTriggerEnter on every script of the roller that has one, passing
			// that piece's trigger collider.
			roller.SendMessage ("OnTriggerEnter", mid [i].roadPiece.GetComponentInChildren<Collider> ());
		}
		Assert.False (mid [5].roadPiece.activeSelf);
		Assert.True (lm.afterRoad.GetComponent<AfterRoad> ().roadpaths [5].roadPiece.activeSelf);
		Assert.DoesNotContain ("Complete Level 4", GameAnalytics.events);
		roller.SendMessage ("OnTriggerEnter", mid [223].roadPiece.GetComponentInChildren<Collider> ());
		Assert.Equal ("Complete Level 4", GameAnalytics.events.Last ());
	}

	[Fact]
	public void CraneControlsFollowSliderAndJoystickOutsideTheDeadZone ()
	{
		Load (1);
		lm.ControlerToggler (3);
		MobileCraneControlsManager controls = ui.controlPanels [3].GetComponent<MobileCraneControlsManager> ();
		// Slider -1 should pull the boom in, Vertical 1 should tilt the arm with rotate true, and
		// Horizontal -1 should turn the base with rotate false. Frames(1) lets the controls on the
		// now-shown panel run Start and Update.
		controls.myslider.value = -1;
		CnInputManager.SetAxis ("Vertical", 1);
		CnInputManager.SetAxis ("Horizontal", -1);
		Frames (1);
		Assert.True (controls.craneInOut.enable && !controls.craneInOut.inOut);
		Assert.True (controls.craneArmRotation.enable && controls.craneArmRotation.rotate);
		Assert.True (controls.baseRotation.enable && !controls.baseRotation.rotate);
		Assert.True (controls.A1.activeSelf && controls.A2.activeSelf);
		controls.reset ();
		// Axis values of size 0.29 fall inside the dead zone, so after reset nothing moves and
		// both sounds go off.
		CnInputManager.SetAxis ("Vertical", -0.29f);
		CnInputManager.SetAxis ("Horizontal", 0.29f);
		Frames (1);
		Assert.False (controls.craneInOut.enable || controls.craneArmRotation.enable || controls.baseRotation.enable);
		Assert.False (controls.A1.activeSelf || controls.A2.activeSelf);
	}

	[Fact]
	public void CranePartsMoveOnlyWhileEnabledEachWay ()
	{
		Load (1);
		GameObject crane = lm.configuredVehicles [1];
		CraneBaseRotation craneBase = crane.GetComponentInChildren<CraneBaseRotation> ();
		CraneArmRotation arm = crane.GetComponentInChildren<CraneArmRotation> ();
		CraneArmInOut boom = crane.GetComponentInChildren<CraneArmInOut> ();
		Frames (1);
		// All three values start at zero and the parts are disabled, so one frame must leave their
		// sum at zero.
		Assert.Equal (new Vector3 (), craneBase.transform.rotation.eulerAngles + arm.transform.rotation.eulerAngles + boom.transform.position);
		craneBase.enable = arm.enable = boom.enable = true;
		craneBase.rotate = arm.rotate = boom.inOut = true;
		Frames (1);
		Assert.Equal (new Vector3 (0, 1, 0), craneBase.transform.rotation.eulerAngles);
		Assert.Equal (new Vector3 (1, 0, 0), arm.transform.rotation.eulerAngles);
		// The boom's rotation is zero, so its forward is (0, 0, 1) and one step moves it 0.05
		// along Z.
		Assert.Equal (new Vector3 (0, 0, 0.05f), boom.transform.position);
		craneBase.rotate = arm.rotate = boom.inOut = false;
		// Two frames back from +1 give -1 degree. The boom ends at 0.05 - 0.1 = -0.05, compared to
		// four places because of float sums.
		Frames (2);
		Assert.Equal (new Vector3 (0, -1, 0), craneBase.transform.rotation.eulerAngles);
		Assert.Equal (new Vector3 (-1, 0, 0), arm.transform.rotation.eulerAngles);
		Assert.Equal (-0.05f, boom.transform.position.z, 4);
	}

	[Fact]
	public void VehicleSoundsLeaveBackgroundAndResultSoundsPlayOnce ()
	{
		Load (2);
		AudioSource engine = lm.configuredVehicles [3].GetComponent<AudioSource> ();
		// stopVehicleSounds mutes only the vehicles. ResumeVehicleSounds unmutes them and leaves
		// the background as StopSound muted it.
		sound.stopVehicleSounds ();
		Assert.True (engine.mute);
		Assert.False (sound.bgSound.mute);
		sound.StopSound ();
		sound.ResumeVehicleSounds ();
		Assert.False (engine.mute);
		Assert.True (sound.bgSound.mute);
		sound.Milestone ();
		sound.onBlast ();
		// The milestone and blast clips are recorded once each, in call order, on the sound
		// object's own AudioSource.
		Assert.Equal (new[] { sound.onMilnestone, sound.blast }, sound.GetComponent<AudioSource> ().played);
	}

	[Fact]
	public void IntroShowsCraneThenStopsTruckThenCrane ()
	{
		Engine.Reset ();
		LiveManager live = Scenes.BuildIntro ();
		Engine.Start ();
		Transform truckWheel = live.truckWheels [0].transform, craneWheel = live.craneWheels [0].transform;
		// The crane is still hidden just before waitForTruckAnimation (3 s) and shown just after,
		// and the truck's wheels have turned by then.
		Until (2.9f);
		Assert.False (live.crane.activeSelf);
		Assert.NotEqual (new Quaternion (), truckWheel.rotation);
		Until (3.1f);
		Assert.True (live.crane.activeSelf);
		Until (5.4f);
		Assert.True (live.truckAudio.activeSelf);
		// By 5.7 s the truck's wheels have stopped and stay still to 7.5 s with truck audio off,
		// while the crane's wheels turn with its audio on. By 7.8 s the crane's wheels stay still
		// for five frames and its audio is off.
		Until (5.7f);
		Quaternion truckStopped = truckWheel.rotation, craneTurning = craneWheel.rotation;
		Until (7.5f);
		Assert.Equal (truckStopped, truckWheel.rotation);
		Assert.NotEqual (craneTurning, craneWheel.rotation);
		Assert.False (live.truckAudio.activeSelf);
		Assert.True (live.craneAudio.activeSelf);
		Until (7.8f);
		Quaternion craneStopped = craneWheel.rotation;
		Frames (5);
		Assert.Equal (craneStopped, craneWheel.rotation);
		Assert.False (live.craneAudio.activeSelf);
	}
}
