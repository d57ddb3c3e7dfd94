/*
 * Switches a pause state. PauseOn hides the in-game panels, moves rectPanels aside, shows the
 * pause menu, sets the time scale to zero, pauses the background music and zeroes the static
 * soundCont, brakeCont and musicCont flags. PauseOff reverses all of this and resumes the music
 * only when VehicleLevelManager.ctrl is 1. OnEnable calls PauseOff, so the object starts unpaused.
 * ExitMenu fades to the main menu, and restart resets Timer and reloads the current scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pause : MonoBehaviour {
	
	public GameObject pauseMenu;
	public GameObject[] gameMenu;
	private bool pause;
	public fading fad;
	public static GameObject clickSoundObject;
	private AudioSource clickSound;
	public static int soundCont;
	public static int brakeCont;
	public static int musicCont;
	private GameObject backSoundObject;
	private AudioSource backSound;
	public RectTransform rectPanels;
	// Use this for initialization
	public void Start () {
		clickSoundObject = GameObject.Find ("Sound");
		clickSound = clickSoundObject.GetComponent <AudioSource>();
		
		backSoundObject = GameObject.Find ("BackGroundSound");
		backSound = backSoundObject.GetComponent <AudioSource>();

	}

	void OnEnable () {
		PauseOff ();
	}
	
	public void PauseOn () {
		// Only x and y are replaced; z keeps this object's world z, so the panels go to local (13,
		// -500).
		Vector3 posTransform = transform.position;
		posTransform.x = 13;
		posTransform.y = -500;
		clickSoundObject = GameObject.Find ("Sound");
		clickSound = clickSoundObject.GetComponent <AudioSource>();
		
		backSoundObject = GameObject.Find ("BackGroundSound");
		backSound = backSoundObject.GetComponent <AudioSource>();

		for(int i=0; i<gameMenu.Length; i++){
				gameMenu[i].SetActive(false);
			rectPanels.localPosition = posTransform;
		clickSound.Play();}
		pauseMenu.SetActive(true);
		Time.timeScale = 0f;
		pause = true;
		backSound.Pause();
		soundCont = 0;
		brakeCont = 0;
		musicCont = 0;
}
	
	public void PauseOff () {
		Vector3 posTransform = transform.position;
		posTransform.x = 13;
		posTransform.y = 37;
		clickSoundObject = GameObject.Find ("Sound");
		clickSound = clickSoundObject.GetComponent <AudioSource>();
		
		backSoundObject = GameObject.Find ("BackGroundSound");
		backSound = backSoundObject.GetComponent <AudioSource>();
		for(int i=0; i<gameMenu.Length; i++){
				gameMenu[i].SetActive(true);
			rectPanels.localPosition = posTransform;
			clickSound.Play();}
		pauseMenu.SetActive(false);
		Time.timeScale = 1f;
		pause = false;
		clickSound.Stop();
		soundCont = 1;
		brakeCont = 1;
		musicCont = 1;
		if(VehicleLevelManager.ctrl==1)
		{
		backSound.Play();
		}
	}
	
	public void ExitMenu () {
		clickSound.Play();
		fad.LevelName = "MainMenu";
		fad.sunset=true;
		// The time scale is restored here because fading advances with Time.deltaTime, which stays
		// zero while paused.
		Time.timeScale = 1f;

	}

	public void restart () {
		Timer.resetTimer();
		clickSound.Play();
		Application.LoadLevel (Application.loadedLevelName);
		}
}
