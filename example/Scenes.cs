/*
 * Builds the gameplay and intro scenes out of blank objects before Engine.Start, so adding
 * components and toggling objects here wakes nothing. Build fills every public GameObject and
 * Transform field of LevelManager by reflection with an object at its own spot. It then adds or
 * replaces the roads, machines, container sets, UI panels, crane controls and sounds that the
 * scripts and tests look up. BuildIntro wires LiveManager the same way. Guide reads the result
 * back by checking which shown arrow has exactly the rotation that LookAt toward a target gives.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gameplay and intro scenes as the editor would hold them, built in code with blank
/// placeholders for art.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Counter behind Point's spots. Build resets it, so repeated builds put the same points at the
	/// same places.
	/// </summary>
	private static int spot;

	/// <summary>
	/// The parent is set before SetActive, so an object under a hidden parent is inactive in the
	/// hierarchy even when its own flag is on.
	/// </summary>
	static GameObject Go (string name, GameObject parent = null, bool active = true)
	{
		GameObject g = new GameObject (name);
		if (parent != null) {
			g.transform.parent = parent.transform;
		}
		g.SetActive (active);
		return g;
	}

	// Spawn points, parking positions and arrows each stand at their own place, no three in a line.
	static GameObject Point (string name, bool active = true)
	{
		GameObject g = Go (name, null, active);
		spot++;
		// spot rises by one each call, so the third point stands at (30, 0, 9) and the fourth at
		// (40, 0, 16); x never repeats.
		g.transform.position = new Vector3 (spot * 10, 0, spot * spot);
		return g;
	}

	// A machine, or the truck's driven body, hidden at load when it is a root.
	static GameObject Machine (string name, GameObject parent = null)
	{
		// Every machine carries the Rigidbody, CarController and AudioSource that the tests later
		// find frozen, disabled or muted.
		GameObject g = Go (name, parent, parent != null);
		g.AddComponent<Rigidbody> ();
		g.AddComponent<CarController> ();
		g.AddComponent<AudioSource> ();
		return g;
	}

	static AudioSource Sound (string name, GameObject parent = null, bool active = true)
	{
		return Go (name, parent, active).AddComponent<AudioSource> ();
	}

	/// <summary>
	/// All three roads get 224 pieces named by their index, so one index picks matching pieces
	/// across the roads.
	/// </summary>
	static MidRoad.road[] Road (GameObject root, bool shown)
	{
		MidRoad.road[] pieces = new MidRoad.road[224];
		for (int i = 0; i < pieces.Length; i++) {
			pieces [i] = new MidRoad.road { index = i, roadPiece = Go (i.ToString (), root, shown) };
		}
		return pieces;
	}

	/// <summary>
	/// The gameplay scene, not yet started, with every public field of LevelManager, UiManager,
	/// SoundController and MobileCraneControlsManager filled.
	/// </summary>
	public static LevelManager Build ()
	{
		spot = 0;
		LevelManager lm = Go ("LevelManager").AddComponent<LevelManager> ();
		// GetFields with no flags returns public fields only. Arrays and other field types are
		// skipped here and set further down.
		foreach (FieldInfo f in typeof(LevelManager).GetFields ()) {
			if (f.FieldType == typeof(GameObject)) {
				// Arrows and the container place points show only when a level or mode asks.
				f.SetValue (lm, Point (f.Name, !f.Name.Contains ("Arrow") && !f.Name.Contains ("PlacePoint")));
			} else if (f.FieldType == typeof(Transform)) {
				f.SetValue (lm, Point (f.Name).transform);
			}
		}
		// The road fields were already filled as points above; here they get their pieces, and
		// only the before road starts shown.
		lm.beforeRoad.AddComponent<beforeRoad> ().roadpaths = Road (lm.beforeRoad, true);
		lm.midRoad.AddComponent<MidRoad> ().roadpaths = Road (lm.midRoad, false);
		lm.afterRoad.AddComponent<AfterRoad> ().roadpaths = Road (lm.afterRoad, false);
		// Each mid piece gets a child collider tagged MidRoad, which the roller test passes to
		// OnTriggerEnter.
		foreach (MidRoad.road rd in lm.midRoad.GetComponent<MidRoad> ().roadpaths) {
			Go ("Trigger", rd.roadPiece).AddComponent<Collider> ().gameObject.tag = "MidRoad";
		}

		// The truck root is bare and hidden. Its CarController sits on the active TruckBody child,
		// so it is reached through GetComponentInChildren.
		GameObject truck = Go ("Truck", null, false);
		Machine ("TruckBody", truck);
		GameObject crane = Machine ("MobileCrane");
		GameObject craneBase = Go ("CraneBase", crane);
		GameObject craneArm = Go ("CraneArm", craneBase);
		GameObject craneBoom = Go ("CraneBoom", craneArm);
		// The boom gets a Rigidbody of its own, separate from the crane body's.
		craneBoom.AddComponent<Rigidbody> ();
		GameObject mixer = Machine ("ConcreteMixer");
		Go ("MixerArms", mixer).AddComponent<ConcreteMixerArmsRotation> ();
		Go ("MixerDrum", mixer).AddComponent<ConcreteFill> ();
		GameObject roller = Machine ("RoadRoller");
		roller.AddComponent<Collider> ();
		roller.AddComponent<RoadRollerRoadPave> ();
		// Order matters: 0 truck, 1 crane, 2 forklift, 3 mixer, 4 dump truck, 5 roller, as the
		// tests index them.
		lm.configuredVehicles = new GameObject[] { truck, crane, Machine ("ForkLifter"), mixer, Machine ("DumpTruck"), roller };
		lm.imaginarVehicels = new GameObject[] { Go ("ImgTruck", null, false), Go ("ImgDumpTruck", null, false) };
		lm.imgTruckContainers = new GameObject[] { Go ("ImgTruckContainer", null, false) };
		// Two hidden sets of three containers each, with Container0 to Container2 in child order.
		lm.truckContainerSets = new GameObject[2];
		for (int s = 0; s < 2; s++) {
			lm.truckContainerSets [s] = Go ("ContainerSet" + s, null, false);
			for (int c = 0; c < 3; c++) {
				Go ("Container" + c, lm.truckContainerSets [s]);
			}
		}
		lm.boxes = new GameObject[] { Point ("Box0"), Point ("Box1") };
		lm.l5BoxPosition = new Transform[] { Point ("l5BoxPosition0").transform, Point ("l5BoxPosition1").transform };
		lm.l1BoxArrows = new GameObject[] { Point ("l1BoxArrow0", false), Point ("l1BoxArrow1", false) };
		lm.gameLevels = Enumerable.Range (0, 5).Select (i => Go ("GameLevel" + i, null, false)).ToArray ();
		lm.shiftButton = Go ("ShiftButton", null, false).AddComponent<Button> ();
		lm.timeText = Go ("TimeText").AddComponent<Text> ();
		lm.machinesNames = new string[] { "FixedCrane", "Crane", "ForkLifter", "ConcreteMixer" };
		Go ("Camera").AddComponent<EVP.VehicleCameraController> ();

		UiManager ui = Go ("UI").AddComponent<UiManager> ();
		// Seven hidden panels in the order UiManager documents; panel 3 also carries the crane
		// controls.
		ui.controlPanels = Enumerable.Range (0, 7).Select (i => Go ("ControlPanel" + i, ui.gameObject, false)).ToArray ();
		ui.completePanel = Go ("CompletePanel", ui.gameObject, false);
		ui.failPanel = Go ("FailPanel", ui.gameObject, false);
		ui.pausePanel = Go ("PausePanel", ui.gameObject, false);
		ui.warningPanel = Go ("WarningPanel", ui.gameObject, false);
		ui.VehicleControlPanel = Go ("VehicleControlPanel", ui.gameObject);
		ui.VehicleControlPanel.AddComponent<VehicleControlPanel> ();
		// The fill image sits under a hidden FillBar and is set empty here, because Image starts
		// full.
		ui.concretFillImage = Go ("Fill", Go ("FillBar", ui.gameObject, false)).AddComponent<Image> ();
		ui.concretFillImage.fillAmount = 0;

		// Because it sits on an inactive panel, the crane controls get no Start or Update until
		// panel 3 is shown.
		MobileCraneControlsManager controls = ui.controlPanels [3].AddComponent<MobileCraneControlsManager> ();
		controls.baseRotation = craneBase.AddComponent<CraneBaseRotation> ();
		controls.craneArmRotation = craneArm.AddComponent<CraneArmRotation> ();
		controls.craneInOut = craneBoom.AddComponent<CraneArmInOut> ();
		controls.myslider = Go ("Slider", ui.controlPanels [3]).AddComponent<Slider> ();
		controls.A1 = Sound ("A1", ui.controlPanels [3], false).gameObject;
		controls.A2 = Sound ("A2", ui.controlPanels [3], false).gameObject;

		// Sound adds an AudioSource first, so GetComponent<AudioSource> on this object returns the
		// one where result clips are recorded.
		SoundController sound = Sound ("Sound").gameObject.AddComponent<SoundController> ();
		sound.bgSound = Sound ("BgSound");
		// The clips are empty named objects; only their identity is compared.
		sound.onlevelcomplete = new AudioClip { name = "LevelComplete" };
		sound.onlevelFail = new AudioClip { name = "LevelFail" };
		sound.onMilnestone = new AudioClip { name = "Milestone" };
		sound.blast = new AudioClip { name = "Blast" };
		return lm;
	}

	/// <summary>
	/// The intro scene, not yet started: the truck drives in, then the hidden crane appears.
	/// </summary>
	public static LiveManager BuildIntro ()
	{
		// The truck and its four wheels start shown, and the crane and its wheels start hidden.
		// The intro test expects the crane to appear about waitForTruckAnimation seconds in.
		LiveManager live = Go ("LiveManager").AddComponent<LiveManager> ();
		GameObject truck = Go ("Truck");
		live.crane = Go ("Crane", null, false);
		live.truckWheels = Enumerable.Range (0, 4).Select (i => Go ("Wheel" + i, truck)).ToArray ();
		live.craneWheels = Enumerable.Range (0, 4).Select (i => Go ("Wheel" + i, live.crane)).ToArray ();
		live.truckAudio = Sound ("TruckAudio", truck).gameObject;
		live.craneAudio = Sound ("CraneAudio", live.crane).gameObject;
		live.waitForTruckAnimation = 3;
		live.speed = 6;
		return live;
	}

	/// <summary>
	/// Which parking position or area each shown guide arrow faces, or "" when none does.
	/// </summary>
	public static string Guide (LevelManager lm)
	{
		GameObject[] targets = { lm.l1TruckParkingpostion, lm.l2CraneParkingpostion, lm.l3ConcreteMixerParkingArea, lm.l3DalaParkingpostion, lm.l4RoadRollerArea, lm.l5TruckParkingpostion };
		GameObject[] arrows = { lm.truckArrow, lm.craneArrow, lm.concretemixerArrow, lm.dumperTruckArrow, lm.roadRollerArrow, lm.imgDumptruckArrow };
		// A detached Transform, used only for its position, rotation and LookAt math.
		Transform probe = new Transform ();
		// Each shown arrow is tested against all six targets by exact rotation equality. While
		// arrows and targets stay at their Point spots, no three of which lie in a line, an arrow
		// faces at most one target. If nothing matches, the join of nothing gives "".
		return string.Join ("; ", arrows.Where (a => a.activeSelf).SelectMany (arrow => targets.Where (target => {
			probe.position = arrow.transform.position;
			probe.LookAt (target.transform);
			return probe.rotation.Equals (arrow.transform.rotation);
		}).Select (target => arrow.name + " points at " + target.name)));
	}
}
