/*
 * Activates Play Games at start; LeaderShow reports the selected level's saved best time and opens
 * the leaderboard after a successful report.
 */
using UnityEngine;
using GooglePlayGames;

public class LeaderBoardGooglePlay : MonoBehaviour {
	public string leaderBoardID;
	public int BestScore;

	// Use this for initialization
	void Start () {
		PlayGamesPlatform.Activate();
	}

public void LeaderShow(){
		// The key is "BestScore" plus the level index, for example "BestScore1", the same key
		// ScoreManeger saves.
		BestScore = PlayerPrefs.GetInt("BestScore" + PlayerPrefs.GetInt("SelLevel"));
		if (Social.localUser.authenticated) {
			Social.ReportScore(BestScore, leaderBoardID, (bool success) => {
				if(success){
					(Social.Active as PlayGamesPlatform).ShowLeaderboardUI(leaderBoardID);
				}
			});
		}
	}
}
