using UnityEngine;

/// <summary>
/// Pressing M calls Pause, which flips audioManager's GameObject between active and inactive.
/// </summary>
public class MusicManager : MonoBehaviour {

	public Transform audioManager;

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.M)) {
			Pause ();
		}
	}

	public void Pause(){
		if (!audioManager.gameObject.activeInHierarchy) {
			audioManager.gameObject.SetActive (true);
		} else {
			
			audioManager.gameObject.SetActive (false);
		}
	}
}
