/*
 * Hides the close image when the saved unlocked level is at least levelNum, otherwise shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseEnabled : MonoBehaviour {
	public int levelNum;
	public Image close;



	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt("LevelOpen")>=levelNum){
			close.enabled=false;
		}else{close.enabled=true;}
	
}
}
