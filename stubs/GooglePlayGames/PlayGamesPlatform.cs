// Stand-in for Google Play Games services: signs in a local player at once, keeps leaderboard
// scores and achievement progress in memory and prints them; saved games go to files (see
// SavedGame.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;
        private static PlayGamesClientConfiguration configuration;

        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        private readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
        private readonly Dictionary<string, double> achievementProgress = new Dictionary<string, double>();
        private readonly FileSavedGameClient savedGameClient;

        private PlayGamesPlatform()
        {
            savedGameClient = new FileSavedGameClient(this);
        }

        /// <summary>
        /// The stub never reads this flag and logs every call. In Google Play Games, the flag turns
        /// the plugin's debug logging on or off.
        /// </summary>
        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
            configuration = config;
        }

        /// <summary>
        /// Returns the instance and nothing more. In Google Play Games, Activate also makes this
        /// platform Social.Active, which this stub never sets.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        /// <summary>Saved games kept as files; they answer an error unless signed in with saved games enabled.</summary>
        public ISavedGameClient SavedGame
        {
            get { return savedGameClient; }
        }

        internal bool SavedGamesEnabled
        {
            get { return configuration != null && configuration.EnableSavedGames; }
        }

        /// <summary>Signs in the local player at once and calls back true.</summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            user.SignIn();
            Debug.Log("play games: signed in " + user.userName + (silent ? " (silent)" : ""));
            if (callback != null)
            {
                callback(true);
            }
        }

        /// <summary>Keeps the best score for the leaderboard and prints it; answers false when not signed in.</summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                Debug.Log("play games: report score " + score + " to " + board + " failed, not signed in");
                Answer(callback, false);
                return;
            }
            long best;
            if (!bestScores.TryGetValue(board, out best) || score > best)
            {
                best = score;
                bestScores[board] = score;
            }
            Debug.Log("play games: score " + score + " reported to " + board + ", best " + best);
            Answer(callback, true);
        }

        /// <summary>Keeps the highest progress for the achievement and prints it; answers false when not signed in.</summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                Debug.Log("play games: report progress " + Format(progress) + " to " + achievementID + " failed, not signed in");
                Answer(callback, false);
                return;
            }
            double kept;
            if (!achievementProgress.TryGetValue(achievementID, out kept) || progress > kept)
            {
                kept = progress;
                achievementProgress[achievementID] = progress;
            }
            Debug.Log("play games: achievement " + achievementID + " progress " + Format(progress) + ", kept " + Format(kept)
                + (kept >= 100.0 ? " (unlocked)" : ""));
            Answer(callback, true);
        }

        /// <summary>
        /// Logs the kept best scores instead of opening the Google Play Games leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            Debug.Log("play games: leaderboards: " + Describe(bestScores.Select(p => p.Key + "=" + p.Value)));
        }

        /// <summary>
        /// Logs the kept progress values instead of opening the achievements screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            Debug.Log("play games: achievements: " + Describe(achievementProgress.Select(p => p.Key + "=" + Format(p.Value))));
        }

        private static string Describe(IEnumerable<string> items)
        {
            string text = string.Join(", ", items.ToArray());
            return text.Length == 0 ? "(none)" : text;
        }

        private static string Format(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        private static void Answer(Action<bool> callback, bool result)
        {
            if (callback != null)
            {
                callback(result);
            }
        }

        private class PlayGamesLocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public string userName
            {
                get { return authenticated ? "Local Player" : string.Empty; }
            }

            public void SignIn()
            {
                authenticated = true;
            }
        }
    }
}
