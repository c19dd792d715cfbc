// Stand-in for the Google Play Games plugin (a sign-in and leaderboard service): activating it
// makes it Social.Active, sign-in always succeeds, each board keeps its best reported score.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        private readonly Dictionary<string, long> _boards = new Dictionary<string, long>();

        public static PlayGamesPlatform Instance { get; private set; }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("[Play Games] signed in");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!_boards.TryGetValue(board, out long best) || score > best) _boards[board] = score;
            callback(true);
        }

        public void ShowLeaderboardUI(string board, Action<UIStatus> callback)
        {
            _boards.TryGetValue(board, out long best);
            Debug.Log("[Play Games] leaderboard " + board + ": you " + best);
            callback(UIStatus.Valid);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum UIStatus { Valid = 1 }
}
