/*
 * Sets up a race and runs its start countdown. On enable it gives the car chosen in PlayerPrefs
 * player input and points the camera and speedometer at it, while every other car gets AI input. A
 * repeating call then lights one traffic-light image per second. After three ticks it starts the
 * timer and the cars, and sets the shared static ctrl to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehicleLevelManager : MonoBehaviour {
	
	public Transform[] Vehicle;
	public AIinputController[] VehicleAi;
	public PlayerInputController[] VehiclePlayer;
	public VehicleController[] vehicleControll;
	public MotorCamera camera;
	public Speedometr speedometr;
	public int SelCar;
	public Transform[] CamView;

	public Image[] trafficLight;
	/// <summary>
	/// Counts finished countdown ticks and doubles as the index of the lit light; OnEnable does not
	/// reset it.
	/// </summary>
	int trafficCount;

	
	public AudioClip SoundCount;
	public AudioClip SoundStart;
	private AudioSource sound;
	public AudioSource BackGround;
	
	public static int ctrl;

	void OnEnable () 
	{
		ctrl = 0;
		sound = transform.GetComponent<AudioSource>();
		sound.clip = SoundCount;
		for (int i=0; i<trafficLight.Length; i++) 
		{
			if (i!= 0)
			{
				trafficLight[i].enabled = false;
			}
			else
			{
				trafficLight[i].enabled = true;
			}
		}
		// If the key is missing, this is 0; the value indexes all four vehicle arrays, so it must
		// be in range for each.
		SelCar = PlayerPrefs.GetInt("SelectCar");
		speedometr.CarControl = vehicleControll[SelCar];
		camera.target = Vehicle[SelCar];
		for (int i = 0; i < Vehicle.Length; i++) {
			if(SelCar != i)
			{
				VehicleAi[i].enabled = true;
				VehiclePlayer[i].enabled = false;
			}
			else
			{
				VehicleAi[i].enabled = false;
				VehiclePlayer[i].enabled = true;
			}
		}
		InvokeRepeating("trafficUpdate", 1.2f, 1f);
		
	}
	void trafficUpdate()
	{
		// Ticks at 1.2s, 2.2s and 3.2s light indices 1, 2 and 3; the fourth call, at 4.2s, starts
		// the race, so at least four lights are needed.
		if (trafficCount < 3)
		{
			ctrl = 0;
			trafficCount++;
			if(PlayerPrefs.GetInt("sound") == 1)
			{
				sound.Play();
			}
			
			for (int i=0; i<trafficLight.Length; i++) 
			{
				if (i!=trafficCount)
				{
					trafficLight[i].enabled = false;
				}
				else
				{
					trafficLight[i].enabled = true;
				}
			}

		}
		else
		{
			sound.clip = SoundStart;
			if(PlayerPrefs.GetInt("sound") == 1)
			{
				sound.Play();
			}
			trafficLight[3].enabled = false;
			Timer.start = true;
			// Loops to Vehicle.Length but indexes both input arrays, so all three arrays must
			// match in length.
			for (int i = 0; i < Vehicle.Length; i++) {
				if(VehicleAi[i].enabled)
				{
					VehicleAi[i].startRace =true;
				}
				if(VehiclePlayer[i].enabled)
				{
					VehiclePlayer[i].startRace =true;
				}
			}
			
			CancelInvoke("trafficUpdate");
			ctrl=1;
			if(PlayerPrefs.GetInt("music") == 1)
			{
				BackGround.Play();
			}
		}
	}
}
