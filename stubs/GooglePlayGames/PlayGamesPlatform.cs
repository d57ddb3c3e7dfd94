// Stand-in for the Play Games sign-in and leaderboard service, not the service itself: it signs its
// local user in when activated, keeps the reported scores in memory and writes a board to the log.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;
        readonly Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();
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
            if (signedIn)
            {
                if (!boards.ContainsKey(board)) boards[board] = new List<long>();
                boards[board].Add(score);
            }
            callback(signedIn);
        }

        /// <summary>Writes the board's scores, lowest first: the game reports times.</summary>
        public void ShowLeaderboardUI(string board)
        {
            Debug.Log("Leaderboard " + board + ":");
            foreach (long score in boards.GetValueOrDefault(board, new List<long>()).OrderBy(s => s))
                Debug.Log("  " + score);
        }
    }
}
