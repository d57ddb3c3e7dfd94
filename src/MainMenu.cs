/*
 * On first run, saves music, sound and control as on; it also resets LevelName, starts the fade on
 * car selection, and quits.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	public fading fad;

		void OnEnable() {
		PlayerPrefs.SetString ("LevelName", "Level 1");
		// GetInt returns 0 for a missing key, so this branch runs only until Start is saved as 1.
		if (PlayerPrefs.GetInt ("Start") == 0) {
			PlayerPrefs.SetInt ("Start", 1);
			PlayerPrefs.SetInt ("music", 1);
			PlayerPrefs.SetInt ("sound", 1);
			PlayerPrefs.SetInt ("control", 1);
						}
	}
		
	public void SelectCar()
	{fad.sunset = true;
	}

	public void exitgame()
	{
		Application.Quit();
		Debug.Log ("Quit");
	}
}
