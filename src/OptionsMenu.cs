/*
 * Keeps the music, sound and control settings in PlayerPrefs as 0 or 1 and colors each pair of
 * On/Off images to show the state. Start reads the saved values and finds the background music
 * source, which it stores in static fields. Update then plays or stops that music from the saved
 * music flag, VehicleLevelManager.ctrl and Pause.musicCont. Each toggle method flips its cached
 * state, saves it and plays the click sound, and the last two methods swap the main and options
 * panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenu : MonoBehaviour {
	public GameObject MainMenu;
	public GameObject OptionMenu;
	public AudioSource sound;
	private int musicstate;
	private int soundstate;
	private int controlstate;
	public Image Onmusic;
	public Image Offmusic;
	public Image Onsound;
	public Image Offsound;
	public Image Oncontrol;
	public Image Offcontrol;
	public Color colorOn;
	public Color colorOff;
	public static GameObject bgSoundObject;
	public static AudioSource bgSound;
	private bool audioOn;
		// Use this for initialization
		void Start () {
		// Any colors set in the Inspector are overwritten here, so the active image is white and
		// the inactive one is gray.
		colorOn = Color.white;
		colorOff = Color.gray;
		
		musicstate = PlayerPrefs.GetInt ("music");
		soundstate = PlayerPrefs.GetInt ("sound");
		controlstate = PlayerPrefs.GetInt ("control");
		
		if (musicstate == 1) {
			Onmusic.color = colorOn;
			Offmusic.color = colorOff;
				} else {
			Onmusic.color = colorOff;
			Offmusic.color = colorOn;
				}
		
		if (soundstate == 1) {
			Onsound.color = colorOn;
			Offsound.color = colorOff;
				} else {
			Onsound.color = colorOff;
			Offsound.color = colorOn;
				}
		
		if (controlstate == 1) {
			Oncontrol.color = colorOn;
			Offcontrol.color = colorOff;
				} else {
			Oncontrol.color = colorOff;
			Offcontrol.color = colorOn;
				}

		bgSoundObject = GameObject.Find ("BackGroundSound");
		bgSound = bgSoundObject.GetComponent <AudioSource>();
		}
	void Update () {
		// Music runs only when it is enabled in settings and ctrl is nonzero; otherwise a playing
		// source is stopped.
		if(PlayerPrefs.GetInt ("music") == 1 && VehicleLevelManager.ctrl!=0)
		{
			audioOn = true;

			if(!bgSound.isPlaying)
			{
				bgSound.Play();
			}
			
			// While Pause has musicCont at 0, the Play above is followed at once by Pause, so the
			// music stays paused during the pause menu.
			if(Pause.musicCont==0){
				bgSound.Pause();
			}
		}
		else
		{
			audioOn = false;
			if(bgSound.isPlaying)
			{
				bgSound.Stop();
			}
		}
	}

  public void musicState(){
		if (musicstate == 0) {
			musicstate = 1;
			PlayerPrefs.SetInt ("music", musicstate);
			Onmusic.color = colorOn;
			Offmusic.color = colorOff;
			bgSound.Play();
				} else {
			musicstate = 0;
			PlayerPrefs.SetInt ("music", musicstate);
			Onmusic.color = colorOff;
			Offmusic.color = colorOn;
			bgSound.Stop();
				}
		sound.Play();
		}
	
	public void soundState(){
		if (soundstate == 0) {
			soundstate = 1;
			PlayerPrefs.SetInt ("sound", soundstate);
			Onsound.color = colorOn;
			Offsound.color = colorOff;
				} else {
			soundstate = 0;
			PlayerPrefs.SetInt ("sound", soundstate);
			Onsound.color = colorOff;
			Offsound.color = colorOn;
				}
		sound.Play();
		}
	
	public void controlState(){
		if (controlstate == 0) {
			controlstate = 1;
			PlayerPrefs.SetInt ("control", controlstate);
			Oncontrol.color = colorOn;
			Offcontrol.color = colorOff;
				} else {
			controlstate = 0;
			PlayerPrefs.SetInt ("control", controlstate);
			Oncontrol.color = colorOff;
			Offcontrol.color = colorOn;
				}
		sound.Play();
		}

	public void ActivOptions () {
		sound.Play();
		MainMenu.SetActive (false);
		OptionMenu.SetActive (true);
		}
	
	public void deactivateOptions () {
		sound.Play();
		MainMenu.SetActive (true);
		OptionMenu.SetActive (false);
		}
}
