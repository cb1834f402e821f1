/*
 * Plays level-result clips on its own AudioSource and mutes or unmutes audio. StopSound and
 * ResumeSound cover the background source and every AudioSource under the active vehicle, while
 * the Vehicle variants leave the background alone. The vehicle is read from LevelManager's
 * configuredVehicles[carsindex] on each call, so it follows machine swaps.
 */
using UnityEngine;
public class SoundController : MonoBehaviour
{
	private LevelManager levelmanager;
	 public AudioSource[] temp;
	public AudioSource bgSound;
    public AudioClip onlevelcomplete,onlevelFail,onMilnestone,blast;
    private AudioSource audioT;

    void Awake()
    {
        audioT = GetComponent<AudioSource>();
        levelmanager = (LevelManager)FindObjectOfType(typeof(LevelManager));
    }
    public void StopSound()
	{
		bgSound.mute = true;
		// temp is refilled on each call and holds only the most recently queried vehicle's
		// sources.
		temp = levelmanager.configuredVehicles[levelmanager.carsindex].GetComponentsInChildren<AudioSource> ();
		foreach (AudioSource AS in temp) {
			AS.mute = true;
		}
	}

	public void ResumeSound()
	{
		bgSound.mute = false;
		temp = levelmanager.configuredVehicles[levelmanager.carsindex].GetComponentsInChildren<AudioSource> ();
		foreach (AudioSource AS in temp) {
			AS.mute = false;
		}
	}
	public void stopVehicleSounds()
	{
		temp = levelmanager.configuredVehicles [levelmanager.carsindex].GetComponentsInChildren<AudioSource> ();
		foreach (AudioSource AS in temp) {
			AS.mute = true;
		}
	}
	public void ResumeVehicleSounds()
	{
		temp = levelmanager.configuredVehicles [levelmanager.carsindex].GetComponentsInChildren<AudioSource> ();
		foreach (AudioSource AS in temp) {
			AS.mute = false;
		}
	}
    public void LevelCompleteSound()
    {
        audioT.clip = onlevelcomplete;
        // The completion clip loops until the source is stopped or given a new clip, while the
        // other clips play once over whatever is already playing.
        audioT.loop = true;
        audioT.Play();
    }

    public  void LevelFailSound()
    {
        audioT.PlayOneShot(onlevelFail);
        
    }
    public void Milestone()
    {
        audioT.PlayOneShot(onMilnestone);
    }
    public void onBlast()
    {
        audioT.PlayOneShot(blast);
    }
}
