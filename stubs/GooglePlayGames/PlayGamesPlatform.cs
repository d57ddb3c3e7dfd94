// Stand-in for the Play Games sign-in and leaderboard service, not the service itself: it signs its
// local user in when activated, keeps the player's best score of each board in memory and writes a board
// to the log.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;
        readonly Dictionary<string, long> boards = new Dictionary<string, long>();
        bool signedIn;

        public ILocalUser localUser => this;
        public bool authenticated => signedIn;

        /// <summary>Becomes Social.Active and signs in, as the service does at launch.</summary>
        public static PlayGamesPlatform Activate()
        {
            instance = instance ?? new PlayGamesPlatform();
            instance.signedIn = true;
            Social.Active = instance;
            return instance;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // One entry a player on each board, that player's best: the lowest, as the boards hold times.
            if (signedIn && (!boards.TryGetValue(board, out long best) || score < best)) boards[board] = score;
            callback(signedIn);
        }

        /// <summary>Writes the board's entries: the local player's is the only one.</summary>
        public void ShowLeaderboardUI(string board)
        {
            Debug.Log("Leaderboard " + board + ":");
            if (boards.TryGetValue(board, out long best)) Debug.Log("  " + best);
        }
    }
}
