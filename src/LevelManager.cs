/*
 * Sets up and runs one level of the construction-machine scene. Start reads the zero-based level
 * from PlayerPrefs, and levelmanaging places and activates that level's drivable and placeholder
 * vehicles, points the follow camera and selects the control UI. ControlerToggler's other cases
 * hand control between machines part-way through a level, so CamToggler, ControlerToggler and
 * SoundController all depend on carsindex naming the active entry of configuredVehicles. The
 * ArrowPointing coroutine turns a guide arrow each frame using the shared arrowGameObject and
 * targetToLookAtl fields. Completion and failure report progression to GameAnalytics and show
 * panels through UiManager and SoundController.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class LevelManager : MonoBehaviour {

	/// <summary>
	/// Found once in Start, and every UI and sound call below goes through them, so Start must run
	/// before any public method here is used.
	/// </summary>
	private UiManager uimanager;
	private SoundController soundcontroller;
	/// <summary>
	/// Its target, smoothFollowSettings and orbitSettings are rewritten for each machine by
	/// CamToggler and OrbitToggler.
	/// </summary>
	private EVP.VehicleCameraController vehicelCam;
    /// <summary>
    /// Looked up only when ControlerToggler case 7 runs.
    /// </summary>
    private ConcreteMixerArmsRotation cmar;
    private ConcreteFill concfill;
    //------------
    public GameObject[] gameLevels;

	/// <summary>
	/// Set alongside carsindex to an OrbitToggler case number, for example 2 on the crane level and
	/// 1 once the truck takes over.
	/// </summary>
	public int orbitVehicleIndex;
	/// <summary>
	/// Zero-based, and reported to analytics as currentlevel + 1, so index 0 is sent as "Level 1".
	/// </summary>
	public int currentlevel;
	public Text timeText;
	public bool timefail;
	public bool hitfail;
	public Button shiftButton;
	/// <summary>
	/// Seconds left, counted down by Timing.
	/// </summary>
	private int timeAmount;


	/// <summary>
	/// Indexed by carsindex. The code spawns 0 as the truck, 1 at the crane point, 2 at the
	/// forklift point, 3 at the concrete mixer point, 4 at the dala point and 5 at the road roller
	/// point.
	/// </summary>
	public GameObject[] configuredVehicles;
	/// <summary>
	/// Two alternative container sets, chosen in ControlerToggler case 1 by PlayerPrefs
	/// "ContainerSet".
	/// </summary>
	public GameObject[] truckContainerSets;
	public GameObject[] imaginarVehicels;
	public GameObject[] imgTruckContainers;
	public GameObject fixedCrane;

	/// <summary>
	/// Must already name the machine to act on before CamToggler, OnShiftClick or the
	/// SoundController mute calls run.
	/// </summary>
	public int carsindex;

	public GameObject concreteMixerPartice;

	/// <summary>
	/// Passed to CamToggler, so each entry must equal one of its case labels, or the camera is left
	/// unchanged.
	/// </summary>
	public string[] machinesNames;


	public Transform containerOnePos;
	public Transform containerTwoPos;



	/// <summary>
	/// These objects are arrow targets for ArrowPointing, while the ...Point objects below supply
	/// spawn position and rotation.
	/// </summary>
	public GameObject l1TruckParkingpostion;
	public GameObject l2CraneParkingpostion;

	public GameObject l2ContinerPlacePoint1;
	public GameObject l2ContinerPlacePoint2;

	public GameObject l3ConcreteMixerParkingArea;
	public GameObject l3DalaParkingpostion;

	public GameObject l4RoadRollerArea;

	public GameObject l5TruckParkingpostion;

	public GameObject l1TruckPoint;
	public GameObject l2Cranepoint;
	public GameObject l2ImgTruckPoint;
	public GameObject l3ConcreteMixerPoint;
	public GameObject l3ImgDalaPoint;
	public GameObject l4RoadrollerPoint;
	public GameObject l5ForklifterPoint;
	public GameObject l5ImgTruckPoint;

	/// <summary>
	/// Poses for boxes[0] and boxes[1] when ControlerToggler case 1 spawns the truck outside level
	/// 0.
	/// </summary>
	public Transform[] l5BoxPosition;
	public GameObject[] boxes;


	/// <summary>
	/// Road groups switched per level: index 3 shows midRoad and hides beforeRoad, and index 4
	/// shows only afterRoad.
	/// </summary>
	public GameObject beforeRoad;
	public GameObject midRoad;
	public GameObject afterRoad;

	/// <summary>
	/// Both are read by ArrowPointing on every frame, so both must be set before it starts.
	/// </summary>
	private GameObject arrowGameObject;
	private GameObject targetToLookAtl;

	public GameObject[] l1BoxArrows;
	public GameObject truckArrow;
	public GameObject craneArrow;
	public GameObject concretemixerArrow;
	public GameObject dumperTruckArrow;
	public GameObject roadRollerArrow;
	public GameObject imgDumptruckArrow;

	void Awake()
	{
		// Restores normal speed because fail() sets timeScale to 0, and that value persists into
		// the next scene load.
		Time.timeScale = 1;
        ConsoliAds.Instance.HideBanner();
	}

	void Start()
	{

		uimanager = (UiManager)FindObjectOfType(typeof(UiManager));
		soundcontroller = (SoundController)FindObjectOfType(typeof(SoundController));
		vehicelCam = (EVP.VehicleCameraController)FindObjectOfType(typeof(EVP.VehicleCameraController));

		currentlevel = PlayerPrefs.GetInt("LevelToLoad",0);
		// Runs after the three lookups above because it calls CamToggler and ControlerToggler,
		// which use vehicelCam and uimanager.
		levelmanaging(currentlevel);
		// ConcreteFill is on the mixer, which only levelmanaging shows, so it is looked up after.
		concfill = (ConcreteFill)FindObjectOfType (typeof(ConcreteFill));
		// Reports the level's start to GameAnalytics.
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level " + (currentlevel + 1));
	}

	/// <summary>
	/// Builds the scene for levelNo by choosing carsindex, placing vehicles at that level's points,
	/// setting the camera and UI, aiming an arrow and activating gameLevels[levelNo]. Values
	/// outside 0 to 4 match no case and change nothing.
	/// </summary>
	public void levelmanaging(int levelNo)
	{
		switch (levelNo)
		{
		// Only the placeholder truck appears here, and ControlerToggler(0) just shows UI 0. The
		// configured truck and its arrow come later through ControlerToggler(1).
		case 0:
			
			orbitVehicleIndex = 0;
			carsindex = 0;
			// carsindex is set just above, so CamToggler already reads index 0.
			CamToggler (machinesNames[0]);
			ControlerToggler (levelNo);

			imaginarVehicels[carsindex].transform.position = l1TruckPoint.transform.position;
			imaginarVehicels[carsindex].transform.rotation = l1TruckPoint.transform.rotation;
			imaginarVehicels[carsindex].SetActive(true);

			foreach (GameObject item in l1BoxArrows) {
				item.SetActive (true);
			}

            gameLevels[0].SetActive(true);
            break;
		// The configured crane (index 1) is driven while placeholder truck 0 waits with its
		// container, and ControlerToggler(2) binds the crane's CarController.
		case 1:
			carsindex = 1;

			orbitVehicleIndex = 2;

			configuredVehicles[carsindex].transform.position = l2Cranepoint.transform.position;
			configuredVehicles[carsindex].transform.rotation = l2Cranepoint.transform.rotation;
			configuredVehicles [carsindex].SetActive (true);

			imaginarVehicels [0].transform.position = l2ImgTruckPoint.transform.position;
			imaginarVehicels [0].transform.rotation = l2ImgTruckPoint.transform.rotation;
			imaginarVehicels [0].SetActive (true);
			imgTruckContainers [0].SetActive (true);

			CamToggler(machinesNames[1]);
			ControlerToggler (2);

			arrowGameObject = craneArrow;
			craneArrow.SetActive (true);
			targetToLookAtl = l2CraneParkingpostion;
			// Started by name so that levelFail's StopCoroutine("ArrowPointing") can stop it,
			// since a coroutine started from a string can only be stopped with that string.
			StartCoroutine ("ArrowPointing");

                gameLevels[1].SetActive(true);
                break;
		// The concrete mixer (index 3) sits beside placeholder 1 at the dala point, and the shift
		// button is shown for OnShiftClick. ControlerToggler(7) later puts the vehicle at index 4
		// at that same point.
		case 2:
			carsindex = 3;
			orbitVehicleIndex = 4;
			configuredVehicles[carsindex].transform.position = l3ConcreteMixerPoint.transform.position;
			configuredVehicles[carsindex].transform.rotation = l3ConcreteMixerPoint.transform.rotation;
			configuredVehicles [carsindex].SetActive (true);

			imaginarVehicels [1].transform.position = l3ImgDalaPoint.transform.position;
			imaginarVehicels [1].transform.rotation = l3ImgDalaPoint.transform.rotation;
			imaginarVehicels [1].SetActive (true);

			shiftButton.gameObject.SetActive (true);


			CamToggler(machinesNames[3]);
			ControlerToggler (6);
			arrowGameObject = concretemixerArrow;
			concretemixerArrow.SetActive (true);
			targetToLookAtl = l3ConcreteMixerParkingArea;
			StartCoroutine ("ArrowPointing");

                gameLevels[2].SetActive(true);
                break;
		// The road roller (index 5) starts with every midRoad piece shown, ready for
		// RoadRollerRoadPave to swap each one for its afterRoad twin.
		case 3:
			carsindex = 5;
			orbitVehicleIndex = 6;
			configuredVehicles [carsindex].transform.position = l4RoadrollerPoint.transform.position;
			configuredVehicles[carsindex].transform.rotation = l4RoadrollerPoint.transform.rotation;
			configuredVehicles [carsindex].SetActive (true);

			midRoad.GetComponent<MidRoad>().ShowAll();
			beforeRoad.GetComponent<beforeRoad>().HideAll();
			// Uses the literal "RoadRoller" rather than an entry of machinesNames.
			CamToggler ("RoadRoller");
			ControlerToggler (2);
			arrowGameObject = roadRollerArrow;
			roadRollerArrow.SetActive (true);
			targetToLookAtl = l4RoadRollerArea;
			StartCoroutine ("ArrowPointing");

            gameLevels[3].SetActive(true);
            break;

		// The forklift (index 2) is driven beside placeholder truck 0. No arrow starts here;
		// ControlerToggler(1) starts one later and aims it at l5TruckParkingpostion because
		// currentlevel is not 0.
		case 4:
			carsindex = 2;
			orbitVehicleIndex = 3;
			configuredVehicles[carsindex].transform.position = l5ForklifterPoint.transform.position;
			configuredVehicles[carsindex].transform.rotation = l5ForklifterPoint.transform.rotation;
			configuredVehicles [carsindex].SetActive (true);

			imaginarVehicels [0].transform.position = l5ImgTruckPoint.transform.position;
			imaginarVehicels [0].transform.rotation = l5ImgTruckPoint.transform.rotation;
			imaginarVehicels [0].SetActive (true);
			CamToggler(machinesNames[2]);
			ControlerToggler (5);

                gameLevels[4].SetActive(true);

			midRoad.GetComponent<MidRoad>().HideAll();
			beforeRoad.GetComponent<beforeRoad>().HideAll();
			afterRoad.GetComponent<AfterRoad>().ShowAll();
			break;
		}
	}

	/// <summary>
	/// Sets the follow target, distance, height and view-height ratio; an unknown name changes
	/// nothing. "Truck" follows child 0 of the active vehicle, the same child whose CarController
	/// case 1 of ControlerToggler binds, while "CraneController" keeps the current target and
	/// changes only the offsets.
	/// </summary>
	public void CamToggler(string machineName)
	{
		
		switch (machineName) {
		case "FixedCrane":
			vehicelCam.target = fixedCrane.transform;
			vehicelCam.smoothFollowSettings.distance = 26.59f;
			vehicelCam.smoothFollowSettings.height= 16.19f;
			vehicelCam.smoothFollowSettings.viewHeightRatio = 0.26f;
			break;
		case "Truck":
			vehicelCam.target = configuredVehicles [carsindex].transform.GetChild(0);
			vehicelCam.smoothFollowSettings.distance = 22;
			vehicelCam.smoothFollowSettings.height= 5.54f;
			vehicelCam.smoothFollowSettings.viewHeightRatio = -1.26f;
			break;
		case "Crane":
			vehicelCam.target = configuredVehicles [carsindex].transform;
			vehicelCam.smoothFollowSettings.distance = 9.02f;
			vehicelCam.smoothFollowSettings.height= 5.59f;
			vehicelCam.smoothFollowSettings.viewHeightRatio = 0.16f;
			break;
		case "ForkLifter":
			vehicelCam.target = configuredVehicles [carsindex].transform;
			vehicelCam.smoothFollowSettings.distance = 4;
			vehicelCam.smoothFollowSettings.height= 3;
			vehicelCam.smoothFollowSettings.viewHeightRatio = 0.3f;
			break;
		case "CraneController":
			vehicelCam.smoothFollowSettings.distance = 10.72f;
			vehicelCam.smoothFollowSettings.height= 11.88f;
			vehicelCam.smoothFollowSettings.viewHeightRatio = 0.2f;
			break;
		case "ConcreteMixer":
			vehicelCam.target = configuredVehicles [carsindex].transform;
			vehicelCam.smoothFollowSettings.distance = 6.68f;
			vehicelCam.smoothFollowSettings.height= 4.15f;
			vehicelCam.smoothFollowSettings.viewHeightRatio = 0.21f;
			break;
		case "DumpTruck":
			vehicelCam.target = configuredVehicles [carsindex].transform;
			vehicelCam.smoothFollowSettings.distance = 6.68f;
			vehicelCam.smoothFollowSettings.height= 5f;
			vehicelCam.smoothFollowSettings.viewHeightRatio = 0.21f;
			break;
		case "RoadRoller":
			vehicelCam.target = configuredVehicles [carsindex].transform;
			vehicelCam.smoothFollowSettings.distance = 6.68f;
			vehicelCam.smoothFollowSettings.height= 5f;
			vehicelCam.smoothFollowSettings.viewHeightRatio = 0.21f;
			break;
		}
	}



	/// <summary>
	/// Sets orbit angle and distance limits. Case 1 and any unlisted value change nothing, and
	/// cases 4 to 6 share the same 6 to 10 distance range.
	/// </summary>
	public void OrbitToggler (int index)
	{

		switch(index)
		{
		case 0:
				vehicelCam.orbitSettings.minVerticalAngle = 5;
				vehicelCam.orbitSettings.maxVerticalAngle = 80;
				vehicelCam.orbitSettings.minDistance = 29.4f;
				vehicelCam.orbitSettings.maxDistance = 86.3f;
			break;
			// truck
		case 1:
				break;
		case 2: 
				vehicelCam.orbitSettings.minVerticalAngle = 5;
				vehicelCam.orbitSettings.maxVerticalAngle = 85;
				vehicelCam.orbitSettings.minDistance = 25;
				vehicelCam.orbitSettings.maxDistance = 85;
				break;

			//forklifter
		case 3:
				vehicelCam.orbitSettings.minVerticalAngle = 5;
				vehicelCam.orbitSettings.maxVerticalAngle = 80;
				vehicelCam.orbitSettings.minDistance = 2.0f;
				vehicelCam.orbitSettings.maxDistance = 5.0f;
				break;
		case 4:
				vehicelCam.orbitSettings.minVerticalAngle = 5;
				vehicelCam.orbitSettings.maxVerticalAngle = 80;
				vehicelCam.orbitSettings.minDistance = 6.0f;
				vehicelCam.orbitSettings.maxDistance = 10.0f;
				break;
			case 5:
				vehicelCam.orbitSettings.minVerticalAngle = 5;
				vehicelCam.orbitSettings.maxVerticalAngle = 80;
				vehicelCam.orbitSettings.minDistance = 6.0f;
				vehicelCam.orbitSettings.maxDistance = 10.0f;
				break;
			case 6:
				vehicelCam.orbitSettings.minVerticalAngle = 5;
				vehicelCam.orbitSettings.maxVerticalAngle = 80;
				vehicelCam.orbitSettings.minDistance = 6.0f;
				vehicelCam.orbitSettings.maxDistance = 10.0f;
				break;

		}
	}

	public void levelComplete()
	{
		// The panel appears half a second later through forlevelcomplete, while the unlock and the
		// analytics event below happen at once.
		StartCoroutine ("forlevelcomplete");

        // unlocklevel only grows, and only from the highest unlocked level below the last index 4.
        // For example, finishing level 2 with unlocklevel 2 stores 3, while later replaying level
        // 1 leaves it at 3.
        if (currentlevel < 4 && currentlevel >= PlayerPrefs.GetInt("unlocklevel",0)) {
			PlayerPrefs.SetInt ("unlocklevel", (currentlevel + 1));
				}

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Level " + (currentlevel + 1));
    }
    /// <summary>
    /// Waits 0.5 s of scaled time, then silences background and vehicle audio, starts the looping
    /// completion clip and swaps all game panels for the complete panel.
    /// </summary>
    IEnumerator forlevelcomplete()
	{
		yield return new WaitForSeconds (0.5f);


		soundcontroller.StopSound ();
		soundcontroller.LevelCompleteSound ();
		uimanager.AllGamePanelOff ();
		uimanager.CompletePannel ();
		StopCoroutine ("forlevelcomplete");

	}

	public void levelFail()
	{
		// Clears ContainerUnloading's two static placement flags, so a retry starts with neither
		// container counted as placed.
		ContainerUnloading.placed1 = false;
		ContainerUnloading.placed2 = false;
		StopCoroutine ("Timing");
		StartCoroutine ("fail");
		StopCoroutine ("ArrowPointing");
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Level " + (currentlevel + 1));
    }

	/// <summary>
	/// Everything runs before the first yield, so the fail panel and sound come at once even though
	/// timeScale has just been set to 0; Awake restores it on the next load.
	/// </summary>
	IEnumerator fail()
	{
		Time.timeScale=0;

		uimanager.FailPannel ();
			soundcontroller.StopSound ();
			soundcontroller.LevelFailSound ();
		
		StopCoroutine ("fail");
		yield return null;
	}

	/// <summary>
	/// Mutes background and current-vehicle audio; OnResume and HitOkay unmute them through
	/// ResumeSound.
	/// </summary>
	public void onPause()
	{

			soundcontroller.StopSound ();
			uimanager.OnPausePannel ();

		}

		public void onRestart()
		{
			uimanager.OnRestart ();
		}

		public void OnMainMenu()
		{
			uimanager.MainMenu ();


	}

	public void OnNext ()
	{
		uimanager.onLevelSelection ();

	}


		public void OnResume()
		{
			uimanager.OnResume ();
		// On level index 2 this restarts the Increase coroutine on the ConcreteFill found in
		// Start, by name.
		if (currentlevel == 2) {
			concfill.StartCoroutine ("Increase");
		}
			soundcontroller.ResumeSound ();
		}

	public void HitOkay()
	{
		uimanager.onOK ();
		soundcontroller.ResumeSound ();

	}

	public void warning()
	{
		uimanager.planewarning ();
	}

	/// <summary>
	/// Shows timeAmount as minutes:seconds without zero padding, so 65 displays " 1:5", then
	/// decrements once per scaled second. When the value reaches -1, one second after "0:0" was
	/// shown, it sets timefail and fails the level.
	/// </summary>
	IEnumerator Timing()
	{
		
		while (true) {
			mint = timeAmount / 60;
			sec = timeAmount % 60;
			timeText.text = " " + mint + ":" + sec;
			timeAmount = timeAmount - 1;
			yield return new WaitForSeconds (1);
			if (timeAmount == -1) {
				timefail = true;
				levelFail ();
				StopCoroutine ("Timing");
			}
			yield return null;
		}
	}
	private int mint, sec;


	/// <summary>
	/// Reads both fields on every frame, so reassigning them retargets a running loop, while
	/// another StartCoroutine call adds a second loop on the same fields.
	/// </summary>
	IEnumerator ArrowPointing()
	{
		while (true) {
			arrowGameObject.transform.LookAt (targetToLookAtl.transform);
			yield return null;
		}
	}

	/// <summary>
	/// The argument is a control-step number, not a level number. Each case shows a
	/// uimanager.levelUi panel, and the driving cases hand the active vehicle's CarController to
	/// VehicleControlPanel. Cases 2 to 6 act on the current carsindex; case 1 sets it to 0 and case
	/// 7 sets it to 4.
	/// </summary>
	public void ControlerToggler(int i)
	{
        switch (i)
        {
            case 0:
                uimanager.levelUi(0);
                break;
            // Swaps the placeholder truck for drivable truck 0. On level 0 it spawns at
            // l1TruckPoint; otherwise it replaces the forklift at l5ImgTruckPoint and the two
            // boxes are placed at l5BoxPosition.
            case 1:
                arrowGameObject = truckArrow;
                truckArrow.SetActive(true);
                uimanager.levelUi(1);
                // The boxes are hidden first, so on level 0 they stay hidden; only the other
                // branch shows them again.
                boxes[0].SetActive(false);
                boxes[1].SetActive(false);
                carsindex = 0;
                imaginarVehicels[0].SetActive(false);
                if (currentlevel == 0)
                {
                    configuredVehicles[carsindex].transform.position = l1TruckPoint.transform.position;
                    configuredVehicles[carsindex].transform.rotation = l1TruckPoint.transform.rotation;
                    configuredVehicles[carsindex].SetActive(true);
                    // A stored value of 1 picks set 0, and any other value, including the default
                    // 0, picks set 1.
                    if (PlayerPrefs.GetInt("ContainerSet").Equals(1))
                    {
                        truckContainerSets[0].SetActive(true);
                        // Each detach removes child 0, so two calls free the first two children
                        // into the scene root, where they no longer move with the set.
                        truckContainerSets[0].transform.GetChild(0).parent = null;
                        truckContainerSets[0].transform.GetChild(0).parent = null;
                    }
                    else
                    {
                        truckContainerSets[1].SetActive(true);
                        truckContainerSets[1].transform.GetChild(0).parent = null;
                        truckContainerSets[1].transform.GetChild(0).parent = null;
                    }
                    


                    targetToLookAtl = l1TruckParkingpostion;
                }
                else
                {

                    configuredVehicles[2].SetActive(false);
                    configuredVehicles[carsindex].transform.position = l5ImgTruckPoint.transform.position;
                    configuredVehicles[carsindex].transform.rotation = l5ImgTruckPoint.transform.rotation;
                    configuredVehicles[carsindex].SetActive(true);
                    boxes[0].transform.position = l5BoxPosition[0].position;
                    boxes[0].transform.rotation = l5BoxPosition[0].rotation;

                    boxes[1].transform.position = l5BoxPosition[1].position;
                    boxes[1].transform.rotation = l5BoxPosition[1].rotation;

                    boxes[0].SetActive(true);
                    boxes[1].SetActive(true);

                    

                    targetToLookAtl = l5TruckParkingpostion;
                }
                CamToggler("Truck");
			orbitVehicleIndex = 1;
		
				// The truck's CarController is on child 0, not on the root.
				uimanager.VehicleControlPanel.GetComponent<VehicleControlPanel> ().myCurrentVehicle = configuredVehicles [carsindex].transform.GetChild(0).gameObject.GetComponent <CarController>();
				StartCoroutine ("ArrowPointing");
			break;
		case 2:

			uimanager.levelUi (2);
				uimanager.VehicleControlPanel.GetComponent<VehicleControlPanel> ().myCurrentVehicle = configuredVehicles [carsindex].GetComponent <CarController>();
				break;
		// Stops the active vehicle with a kinematic body and a disabled CarController, mutes it,
		// reveals the first container place point and moves the camera to crane-control offsets
		// with UI 3.
		case 3:
				configuredVehicles [carsindex].GetComponent<Rigidbody> ().isKinematic = true;
				configuredVehicles [carsindex].GetComponent<CarController>().enabled = false;
				soundcontroller.stopVehicleSounds ();


				l2ContinerPlacePoint1.SetActive (true);
				CamToggler ("CraneController");
				uimanager.levelUi (3);

				break;
		// Makes every Rigidbody under the active vehicle, children included, kinematic, and leaves
		// the UI unchanged.
		case 4:
				foreach(Rigidbody r in configuredVehicles [carsindex].GetComponentsInChildren<Rigidbody>())
				{
					r.isKinematic = true;
				}
			
			break;
		case 5:

			uimanager.levelUi(4);
				uimanager.VehicleControlPanel.GetComponent<VehicleControlPanel> ().myCurrentVehicle = configuredVehicles [carsindex].GetComponent <CarController>();
				break;
		case 6:
				uimanager.levelUi (1);
				uimanager.VehicleControlPanel.GetComponent<VehicleControlPanel> ().myCurrentVehicle = configuredVehicles [carsindex].GetComponent <CarController>();
				break;
		// ConcreteFill is disabled on the mixer while carsindex still points at it. Then carsindex
		// becomes 4 and that vehicle replaces placeholder 1 at l3ImgDalaPoint, with the mixer arms
		// reset, the shift button hidden, the fill meter's parent shown and the mixer particles
		// off.
		case 7:
				Debug.Log ("in case 7");
				cmar = (ConcreteMixerArmsRotation)FindObjectOfType (typeof(ConcreteMixerArmsRotation));
				configuredVehicles [carsindex].GetComponentInChildren<ConcreteFill> ().enabled = false;

				carsindex = 4;
				Debug.Log(" in case 7");
				orbitVehicleIndex = 5;
				imaginarVehicels [1].SetActive (false);
				configuredVehicles [carsindex].transform.position = l3ImgDalaPoint.transform.position;
				configuredVehicles[carsindex].transform.rotation = l3ImgDalaPoint.transform.rotation;
				configuredVehicles [carsindex].SetActive (true);

					uimanager.levelUi(6);
				shiftButton.gameObject.SetActive (false);
				cmar.resetPosition ();
				CamToggler ("DumpTruck");



				uimanager.VehicleControlPanel.GetComponent<VehicleControlPanel> ().myCurrentVehicle = configuredVehicles [carsindex].GetComponent <CarController>();
				uimanager.concretFillImage.transform.parent.gameObject.SetActive (true);
				concreteMixerPartice.SetActive (false);

				arrowGameObject = dumperTruckArrow;
				dumperTruckArrow.SetActive (true);
				targetToLookAtl = l3DalaParkingpostion;
				StartCoroutine ("ArrowPointing");
				break;
		}


	}

	/// <summary>
	/// 0 while the machine is driven, 1 while OnShiftClick holds it frozen.
	/// </summary>
	private int shiftState;

	/// <summary>
	/// Needs a Rigidbody and an AudioSource on the root of configuredVehicles[carsindex].
	/// </summary>
	public void OnShiftClick()
	{
		// shiftState alternates between 0 and 1. The first press freezes and mutes the current
		// machine and shows UI 5, and the next press restores it and shows UI 1.
		if (shiftState == 0) {

			configuredVehicles [carsindex].GetComponent<Rigidbody> ().isKinematic = true;
			configuredVehicles [carsindex].GetComponent<AudioSource> ().mute = true;


			shiftState = 1;
			uimanager.levelUi (5);
		} 
		else {
			configuredVehicles [carsindex].GetComponent<Rigidbody> ().isKinematic = false;
			configuredVehicles [carsindex].GetComponent<AudioSource> ().mute = false;


			shiftState = 0;
			uimanager.levelUi(1);
		}
	}
}
