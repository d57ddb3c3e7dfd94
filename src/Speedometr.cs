/*
 * Turns the speed, RPM and fuel needles from the car each frame and burns fuel in proportion to
 * speed. At zero fuel it zeroes the car's top speeds, shows fuelOff and stops Timer.
 */
using UnityEngine;

public class Speedometr : MonoBehaviour {
	public VehicleController CarControl;
	public RectTransform ArowSpeed;
	public RectTransform ArowRPM;
	public RectTransform ArowFuel;
	public static float fuel;
	public float speedFuelDown;
	public GameObject fuelOff;
	private AudioSource audio;
	// Use this for initialization
	void OnEnable () {
		fuelOff.SetActive(false);
		audio = GetComponent<AudioSource>();
		fuel = 272;
		}
	
	void Update()
	{
		// A refuel request is used up every frame, but it refills fuel to 272 only when fuel is
		// below 100.
		if(CarControl.fullFuel && fuel< 100){
			CarControl.fullFuel=false;
			fuel = 272;
			if (!audio.isPlaying && PlayerPrefs.GetInt ("sound") ==1) {
				audio.Play();}
			}else if(CarControl.fullFuel){CarControl.fullFuel=false;}

		if(fuel>0){
			fuel-=Time.deltaTime*speedFuelDown*Mathf.Abs(CarControl.speed);
			fuelOff.SetActive(false);
		}else{
			CarControl.maxSpeedForward=0;
			CarControl.maxSpeedReverse=0;
			fuelOff.SetActive(true);
			Timer.stopTimer();
			}

		ArowSpeed.localEulerAngles = Vector3.back * Mathf.Abs(CarControl.speed * 3.14f);
		ArowFuel.localEulerAngles = Vector3.back * fuel;
		ArowRPM.localEulerAngles = Vector3.back * (CarControl.RPM/20);
		}
}
