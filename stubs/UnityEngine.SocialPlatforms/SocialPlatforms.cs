// Stand-in for Unity's social platform API (UnityEngine.Social, UnityEngine.SocialPlatforms):
// the user interface the game reads, and Social calls that only print and answer false, because
// the game never signs in to a social platform through Social.
using System;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>The signed-in player of a social platform.</summary>
    public interface ILocalUser
    {
        bool authenticated { get; }

        string userName { get; }
    }

    public enum TimeScope
    {
        Today,
        Week,
        AllTime
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static void ShowAchievementsUI()
        {
            Debug.Log("social: show achievements (not signed in, nothing shown)");
        }

        /// <summary>Prints a line and answers false at once: no one is signed in.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("social: report score " + score + " to " + board + " (not signed in)");
            if (callback != null)
            {
                callback(false);
            }
        }

        /// <summary>Prints a line and answers false at once: no one is signed in.</summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("social: report progress " + progress + " to " + achievementID + " (not signed in)");
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
