/*
 * Runs the race for the player. Each frame it finds the nearest child PointRank, shows a wrong-way
 * image when that point reports backward, and moves pointMarker along the track. When Finish sets
 * nextLap and the marker is at least 5, it counts a lap and refuels. After the last lap it stops
 * the cars and Timer, opens the finish menu with the position, this time and the best time, and
 * saves a new best. Times are whole hundredths of a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManeger : MonoBehaviour {
	public PlayerInputController[] car;
	public int lapNum =0;
	private int lapLimit;
	public static int lapMax;
	public PointRank[] pointRank;
	public int rank;
	public int minDistans;
	private float distans;
	public string vector;
	public int pointMarker;
	public bool nextLap;
	public Text lapText;
	public Image forv;
	public GameObject[] GameMenu;
	public GameObject FinishMenu;
	public GameObject nextLevelButton;
	public Material StartFinish;
	public Texture2D textureStart;
	public Texture2D textureFinish;
	public Text yourScore;
	public Text BestScore;
	public Text YouPos;
	public int scores;
	public int min;
	public int sec;
	public int msec;
	private int recBestScore;
	public static int lapEndCar;
	public int youPosFinish;
	public GameObject electric;
	public static int control;
	public static GameObject[] allChild;
	public GameObject pass;
	// Use this for initialization
	void Start () {
		lapEndCar = 1;
		lapLimit =VehicleManager.lapControl + 1;
		lapMax=lapLimit;
		// pointRank holds the children's PointRank scripts in hierarchy order, which must follow
		// the track.
		pointRank = GetComponentsInChildren <PointRank>();
		lapNum =0;
		lapText.text = lapNum + 1 +" / "+ lapMax +" Lap" ;
		FinishMenu.SetActive(false);
		StartFinish.mainTexture = textureStart;
		recBestScore = PlayerPrefs.GetInt("BestScore" + PlayerPrefs.GetInt("SelLevel"));
		// A saved 0 means there is no best yet, so 50000 hundredths (08:20:00) is used and any
		// faster finish is saved.
		if (recBestScore==0){recBestScore = 50000;}
		DePackage();
		control = 0;
		electric.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(control>0){	electric.SetActive(true);	}
		for (int i=0; i<pointRank.Length; i++){
			if(i==0){
				distans = pointRank[i].distans;
				minDistans=0;
			}else{
				if(distans > pointRank[i].distans){
					distans = pointRank[i].distans;
					minDistans=i;
				}
			}
		}
		
		if(pointRank[minDistans].forward){
			vector = "Forward";
			forv.enabled =false;
		}else{
			vector = "Back";
			forv.enabled = true;
		}
		
		// The marker moves forward at most one point per frame but any distance backward; for
		// example, from 3 it can go to 4 or to 0, but not to 6.
		if(minDistans - pointMarker<=1){
			pointMarker=minDistans;
		}

		if(nextLap && pointMarker >= 5){
			nextLap = false;
			lapNum++;
			Speedometr.fuel =272;
			if(lapNum < lapMax){
				lapText.text =lapNum+1 +"/"+lapMax +" Lap";
			}else{Speedometr.fuel =272;
				for(int i =0; i<car.Length; i++){
					if(car[i].enabled==true){
						car[i].finish();}
					}
				Timer.stopTimer();
				for(int i=0; i<GameMenu.Length; i++){
					GameMenu[i].SetActive(false);
				}

				// A youPosFinish still at 0 takes lapEndCar, which Start sets to 1; any position
				// above 1 hides the next-level button.
				if(youPosFinish==0){youPosFinish = lapEndCar;}
				YouPos.text =""+youPosFinish;
				if(youPosFinish>1){nextLevelButton.SetActive(false);}

			FinishMenu.SetActive(true);
				yourScore.text = ""+ (Timer.min<10 ? "0":"" ) + Timer.min + ":" + (Timer.sec<10 ? "0":"" ) 
					+ Timer.sec + ":"+ (Timer.msec<10 ? "0":"" ) + Timer.msec;
				BestScore.text = ""+ (min<10 ? "0":"" ) + min + ":" + (sec<10 ? "0":"" ) + sec + ":"+ (msec<10 ? "0":"" ) + msec;
				if(Timer.timeScore<recBestScore)
				{PlayerPrefs.SetInt("BestScore" + PlayerPrefs.GetInt("SelLevel") ,Timer.timeScore);}
				}
				
			}else{nextLap=false;}
		
		if(pointMarker >= pointRank.Length - 2 && lapMax-lapNum<=1){
			StartFinish.mainTexture = textureFinish;
		} 
	}

/// <summary>
/// Splits hundredths into parts; for example, 7512 gives min 1, sec 15 and msec 12.
/// </summary>
private void DePackage () {
	min=recBestScore/(100*60);
	sec = (recBestScore - min*(100*60))/100;
	msec = recBestScore - (min*(100*60) + sec*100);
		}
}
