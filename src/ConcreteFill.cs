using UnityEngine;
using System.Collections;

public class ConcreteFill : MonoBehaviour {

	public float speed = 0.005f;

	/// <summary>
	/// Started by name. Raises the fill bar a little each frame until it is full.
	/// </summary>
	IEnumerator Increase()
	{
		UiManager uimanager = (UiManager)FindObjectOfType (typeof(UiManager));
		while (uimanager.concretFillImage.fillAmount < 1) {
			uimanager.concretFillImage.fillAmount += speed;
			yield return null;
		}
	}
}
