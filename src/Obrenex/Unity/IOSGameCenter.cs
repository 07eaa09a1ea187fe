/*
 * Wraps Apple Game Center through Unity's Social and GameCenterPlatform APIs, reached through the
 * static _this. Each call checks loginStatus, which Awake sets to NotLogin, against Loged. When
 * not logged in, it only logs the current status, except ReportAchivement, which reports false.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

namespace Obrenex.Unity
{
    public class IOSGameCenter : MonoBehaviour
    {
        public static IOSGameCenter _this;

        private enum enumLoginStatus
        {
            NotLogin = 0,
            Loging = 1,
            Loged = 2
        }
        #region monobehaviout
        private enumLoginStatus loginStatus;
        void Awake()
        {
            _this = this;
            loginStatus = enumLoginStatus.NotLogin;
        }

        public bool IsAuthenticated()
        {
            return loginStatus == enumLoginStatus.Loged;
        }

        #endregion

        #region public
        public void ShowLeaderBoard(string leaderBoardId)
        {
            if (loginStatus == enumLoginStatus.Loged)
            {
                // Opens the given leaderboard with all-time scores.
                GameCenterPlatform.ShowLeaderboardUI(leaderBoardId, TimeScope.AllTime);
            }
            else
            {
                Debug.Log("loginStatus = " + loginStatus.ToString());
            }
        }

        public void ShowAchivementBoard()
        {
            if (loginStatus == enumLoginStatus.Loged)
            {
                Social.ShowAchievementsUI();
            }
            else
            {
                Debug.Log("loginStatus = " + loginStatus.ToString());
            }
        }

        public void ReportScore(long score, string leaderBoardID)
        {
            if (loginStatus == enumLoginStatus.Loged)
            {
                Social.ReportScore(score, leaderBoardID, success =>
                {
                    if (success)
                    {
                        Debug.Log("Report score " + score + " to leaderboard " + leaderBoardID);
                    }
                    else
                    {
                        Debug.Log("FAIL : Report score " + score + " to leaderboard " + leaderBoardID);
                    }
                });
            }
            else
            {
                Debug.Log("loginStatus = " + loginStatus.ToString());
            }
        }

        /// <summary>
        /// onComplete is called exactly once, either with the Social result or immediately with
        /// false, and must not be null.
        /// </summary>
        public void ReportAchivement(string achivementId, double progress, Action<bool> onComplete)
        {
            if (loginStatus == enumLoginStatus.Loged)
            {
                Social.ReportProgress(achivementId, progress, success =>
                {
                    onComplete(success);
                });
            }
            else
            {
                onComplete(false);
            }
        }

        /// <summary>
        /// Not gated on login; it sets whether iOS shows its own banner when an achievement
        /// completes.
        /// </summary>
        public void OpenGamecenterCompleteBanner()
        {
            GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
        }
        #endregion
    }

}
