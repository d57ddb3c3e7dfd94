using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {
	
	public Text textTimer;
	public static int timeScore =0;
	public static int min =0;
	public static int sec =0;
	public static int msec =0;
	public static bool start;
	float lastTick, hundredths;
			
	void OnEnable () {
		// Ticks every 0.01 s, but at most once per frame, so each tick counts the hundredths that
		// have passed since the last one.
		// The HUD is enabled again after each pause, so the old repeat goes first.
		CancelInvoke("time");
		lastTick = Time.time;
		InvokeRepeating("time", 0.01f, 0.01f);
			}
		
	private void time () {
		hundredths += (Time.time - lastTick) * 100;
		lastTick = Time.time;
		// Static and shared, so the race start and stop control every Timer instance.
		if(!start){ hundredths = 0; return;  }

		int passed = Mathf.RoundToInt(hundredths);
		timeScore += passed;
		hundredths -= passed;
		DePackage();
		textTimer.text = ""+ (min<10 ? "0":"" ) + min + ":" + (sec<10 ? "0":"" ) + sec + ":"+ (msec<10 ? "0":"" ) + msec;
		}

public static	void startTimer (){
		start = true;
	}

public	static void stopTimer (){
		start =false;
	}

public	static void resetTimer (){
	start =false;
	timeScore = 0;
	min = 0;
	sec = 0;
	msec = 0;
	}


private void DePackage () {
	// 6000 hundredths per minute: 7250 becomes 1 min, 12 s, 50.
	min=timeScore/(100*60);
	sec = (timeScore - min*(100*60))/100;
	msec = timeScore - (min*(100*60) + sec*100);
		}
	}
