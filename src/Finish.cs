/*
 * On each trigger entry, flags a lap for the parent ScoreManeger when the player controller is
 * enabled, otherwise counts an AI lap.
 */
using UnityEngine;

public class Finish : MonoBehaviour {
	private ScoreManeger score;
	public int pos;
	// Use this for initialization
	void Start () {score = transform.GetComponentInParent <ScoreManeger>();
	
	}
	
	void OnTriggerEnter (Collider coll){
		if(coll.transform.GetComponent <PlayerInputController>().enabled){
		score.nextLap =true;
		}else{coll.transform.GetComponent <AIinputController>().lapCount++;
		}
	}
}
