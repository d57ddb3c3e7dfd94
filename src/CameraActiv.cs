/*
 * Disables this object at start unless NumCar equals the saved selected car.
 */
using UnityEngine;

public class CameraActiv : MonoBehaviour {
	public int NumCar;
	// Use this for initialization
	void Start () {
		
		if(PlayerPrefs.GetInt("SelectCar")!=NumCar){
			gameObject.SetActive(false);
		}
	}
}
