/*
 * Has no behaviour: both of its Unity callbacks are empty.
 */
using UnityEngine;

public class CameraSelCar : MonoBehaviour {

	void Start () 
	{
	
	}
	void Update () 
	{
	
	}
}
