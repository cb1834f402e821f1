/*
 * Each frame, maps a slider and a joystick onto three crane parts: the slider drives craneInOut,
 * the vertical axis craneArmRotation and the horizontal axis baseRotation. Past ±0.3 a bool sets
 * the direction and the part is enabled; inside that dead zone it is disabled. A1 is active while
 * the slider moves the arm in or out, and A2 while either rotation runs.
 */
using UnityEngine;

using UnityEngine.UI;

public class MobileCraneControlsManager : MonoBehaviour
{
	public CraneBaseRotation   baseRotation;
	public CraneArmRotation    craneArmRotation;
	public CraneArmInOut       craneInOut;

	private bool               isEnabled = true;

	private float              joy_X_Value, joy_Y_Value;

	public Slider myslider;

	private bool forAudio1,forAudio2,forAudio22;

	public GameObject A1, A2;

	void Start()
	{
	}

	void OnEnable()
	{
		isEnabled = true;
	}

	void Update()
	{
		joy_X_Value =  CnControls.CnInputManager.GetAxis ("Horizontal");
		joy_Y_Value =  CnControls.CnInputManager.GetAxis ("Vertical");




		if(isEnabled)
		{
			// For example, a slider value of 0.5 sets inOut true, -0.5 sets it false, and 0.2
			// stops in/out motion.
			if(myslider.value > 0.3f)
			{
				craneInOut.inOut  = true;
				craneInOut.enable = true;
				forAudio1 = true;
			}
			else if(myslider.value < -0.3f)
			{
				craneInOut.inOut  = false;
				craneInOut.enable = true;
				forAudio1 = true;
			}
			else
			{
				craneInOut.enable = false;
				forAudio1 = false;
			}
			if(joy_Y_Value > 0.3f)
			{
				craneArmRotation.rotate = true;
				craneArmRotation.enable = true;
				forAudio2 = true;
			}
			else if (joy_Y_Value < -0.3f)
			{
				craneArmRotation.rotate = false;
				craneArmRotation.enable = true;
				forAudio2 = true;
			}
			else
			{
				craneArmRotation.enable = false;
				forAudio2 = false;
			}

			if(joy_X_Value > 0.3f)
			{
				baseRotation.rotate = true;
				baseRotation.enable = true;
				forAudio2 = true;
			}
			else if (joy_X_Value < -0.3f)
			{
				baseRotation.rotate = false;
				baseRotation.enable = true;
				forAudio22 = true;
			}
			else
			{
				baseRotation.enable = false;
				forAudio22 = false;
			}

			if(forAudio1)
			{
				A1.SetActive (true);
			}
			else {
				A1.SetActive (false);
			}
			if (forAudio2 || forAudio22) {
				A2.SetActive (true);
			}
			else if (!forAudio2 && !forAudio22)
			{
				A2.SetActive (false);
			}
		}
	}

	void OnDisable()
	{
		isEnabled = false;
	}

	/// <summary>
	/// Centres the slider, so the next Update disables in/out motion.
	/// </summary>
	public void reset()
	{
		myslider.value = 0;
	}
}
