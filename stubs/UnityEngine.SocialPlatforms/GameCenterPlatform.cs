// Stand-in for Apple Game Center (UnityEngine.SocialPlatforms.GameCenter): the game never signs
// in to it, so these calls only print a line.
namespace UnityEngine.SocialPlatforms.GameCenter
{
    public static class GameCenterPlatform
    {
        public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope)
        {
            Debug.Log("game center: show leaderboard " + leaderboardID + " (" + timeScope + ", not signed in, nothing shown)");
        }

        public static void ShowDefaultAchievementCompletionBanner(bool value)
        {
            Debug.Log("game center: default achievement completion banner " + (value ? "on" : "off"));
        }
    }
}
