/*
 * Fades a black image out when enabled; once sunset is set, it fades the image back in and loads
 * LevelName. With garage set and contGarage at 1, LevelName comes from the saved level index.
 */
using UnityEngine;
using UnityEngine.UI;

public class fading : MonoBehaviour {
	public Image image;
	public float speedFading;
	private bool Dawn;
	[HideInInspector]
	public bool sunset;
	private Color fadingColor;
	public string LevelName;
	public bool garage;
	public int f;
	public static int contGarage;

	void OnEnable () {
		fadingColor = Color.black;
		Dawn = true;
		if(garage &&contGarage==1){
			switch (PlayerPrefs.GetInt("SelLevel")) {
			case 0 : LevelName= "Level 1";
				break;
			case 1 : LevelName= "Level 2";
				break;
			case 2 : LevelName= "Level 3"; 
				break;
			}
			}

	}
	
	// Update is called once per frame
	void Update () {
	
		if(Dawn && !sunset){
			// Alpha changes by deltaTime times speedFading, so a speed of 2 fades out in about
			// half a second.
			if(fadingColor.a>0){
				fadingColor.a -= Time.deltaTime*speedFading;
				image.color = fadingColor;
			}else{
				Dawn= false;
			}
		}
		
		if(sunset){
			// The level loads on the first frame alpha reaches 1, and sunset overrides the
			// fade-out.
			if(fadingColor.a <1){
				fadingColor.a += Time.deltaTime*speedFading;
				image.color = fadingColor;
			}else{if(garage &&contGarage==1){
					switch (PlayerPrefs.GetInt("SelLevel")) {
					case 0 : LevelName= "Level 1";
						break;
					case 1 : LevelName= "Level 2";
						break;
					case 2 : LevelName= "Level 3"; 
						break;
					}
				}
				Application.LoadLevel(LevelName);}
		}
	}
}
