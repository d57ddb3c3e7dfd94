/*
 * Every half second, stores the squared distance to the selected car and whether the two face
 * roughly the same way.
 */
using UnityEngine;

public class PointRank : MonoBehaviour {
	public Transform[] pleyerCar;
	private Transform PointTrans;
	public float distans;
	private int carNum;
	public bool forward;
	// Use this for initialization
	void Start () {
		PointTrans = transform;
		// The random first delay spreads the many points' updates across the first half second.
		InvokeRepeating("PointUpdate",Random.Range(0f,0.5f),0.5f); //отложеный старт
		carNum = PlayerPrefs.GetInt("SelectCar");
				}
		
	void PointUpdate () {
	distans =(PointTrans.position-pleyerCar[carNum].position).sqrMagnitude;
		// A dot product above -0.3 counts as forward, so the car can turn about 107 degrees away
		// before it reads as backward.
		if(Vector3.Dot(PointTrans.forward,pleyerCar[carNum].forward)>-0.3f){
			forward =true;
		}else{
			forward =false;
		}
	}
}
