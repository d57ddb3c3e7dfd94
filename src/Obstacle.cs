using UnityEngine;

public class Obstacle : MonoBehaviour {
	public AudioSource audio;
	public float deActivePos;
	public Collider collider;
	private Rigidbody rigid;
	private Rigidbody rigidCar;
	private Vector3 velo;
	private bool knocked;
	private bool audioOn;
	// Use this for initialization
	void Start () {
		audio = GetComponent <AudioSource>();
		rigid = GetComponent <Rigidbody>();
		rigid.isKinematic = true;
		if(PlayerPrefs.GetInt("sound")==1)
		{
			audioOn = true;
		}
		else
		{
			audioOn = false;
			if(audio.isPlaying)
			{
				audio.Stop();
			}
		}
	
	}

	void Update()
	{
				if (PlayerPrefs.GetInt("sound")==1)
				{
					audioOn = true;
				}
				else
				{
					audioOn = false;
					if(audio.isPlaying)
					{
						audio.Stop();
					}
				}
	}

	void collUpdate(){
		if (!knocked) {
			return;
		}
		// Once the knocked obstacle has fallen below deActivePos it stops polling and disables
		// itself; knocked keeps this check from running before any hit.
		if (rigid.transform.localPosition.y < deActivePos) {
			CancelInvoke ("collUpdate");
			gameObject.SetActive (false);
		}
	}
	void OnTriggerEnter(Collider coll){ 
		if (coll.transform.GetComponent <Rigidbody>()) {

			// The check starts 1 second after the hit and repeats every second until the obstacle
			// drops out.
			InvokeRepeating ("collUpdate", 1, 1);
			knocked = true;
			velo = coll.transform.GetComponent <Rigidbody>().velocity;
			// The body stays kinematic until hit, so cars can't nudge it earlier; here it is made
			// dynamic so the force applies.
			rigid.isKinematic = false;
			audio.Play();
			// The push follows the car's velocity, scaled by 100, plus an upward kick of 300.
			rigid.AddForce (velo * 100 + Vector3.up * 300 , ForceMode.Acceleration);
			collider.isTrigger = true;
		} 
	}
	
}
