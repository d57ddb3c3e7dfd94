using UnityEngine;

public class NextLevel : MonoBehaviour {
	public string LevelName;
	public string LapNumber;

	public void NextLevelNum () {
		int levelNum=PlayerPrefs.GetInt("SelLevel");
		int levelOp = PlayerPrefs.GetInt("LevelOpen");
		// Levels 0 and 1 advance and unlock the next one; after level 2 play wraps to level 0 with
		// all three open.
		if(levelNum<2){levelNum++; if(levelOp<levelNum){levelOp=levelNum;}PlayerPrefs.SetInt("LevelOpen",levelOp);PlayerPrefs.SetInt("SelLevel",levelNum);}
		else if(levelNum>=2){levelNum =0;levelOp=2;PlayerPrefs.SetInt("LevelOpen",levelOp);PlayerPrefs.SetInt("SelLevel",levelNum);}
		// The timer is reset before the new scene loads because its static state outlives scenes.
		switch (levelNum) {
		case 0 : LevelName= "Level 1";Timer.resetTimer();
			break;
		case 1 : LevelName= "Level 2";Timer.resetTimer();
			break;
		case 2 : LevelName= "Level 3"; Timer.resetTimer();
			break;
			}
		Application.LoadLevel(LevelName);
	}
}
