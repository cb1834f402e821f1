using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows one control panel at a time (0 fixed crane, 1 truck and mixer, 2 crane driving and road
/// roller, 3 crane arm, 4 forklift, 5 mixer arms, 6 dumper) and the result, pause and warning panels.
/// </summary>
public class UiManager : MonoBehaviour {

	public GameObject VehicleControlPanel;
	public Image concretFillImage;
	public GameObject[] controlPanels;
	public GameObject completePanel;
	public GameObject failPanel;
	public GameObject pausePanel;
	public GameObject warningPanel;

	public void levelUi(int i)
	{
		for (int j = 0; j < controlPanels.Length; j++) {
			controlPanels [j].SetActive (j == i);
		}
	}

	public void AllGamePanelOff()
	{
		levelUi (-1);
	}

	public void CompletePannel()
	{
		completePanel.SetActive (true);
	}

	public void FailPannel()
	{
		failPanel.SetActive (true);
	}

	public void OnPausePannel()
	{
		pausePanel.SetActive (true);
		Time.timeScale = 0;
	}

	public void OnResume()
	{
		pausePanel.SetActive (false);
		Time.timeScale = 1;
	}

	public void planewarning()
	{
		warningPanel.SetActive (true);
	}

	public void onOK()
	{
		warningPanel.SetActive (false);
	}

	public void OnRestart()
	{
		SceneManager.LoadScene ("Gameplay");
	}

	public void MainMenu()
	{
		SceneManager.LoadScene ("MainMenu");
	}

	public void onLevelSelection()
	{
		SceneManager.LoadScene ("LevelSelection");
	}
}
