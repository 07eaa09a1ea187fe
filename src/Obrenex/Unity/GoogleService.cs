/*
 * Wraps Google Play Games services for sign-in, leaderboards, achievements and saved games. Init
 * must run first, because it configures and activates PlayGamesPlatform, which every other method
 * reaches through PlayGamesPlatform.Instance. Leaderboard and achievement calls check
 * authentication first; if it is missing they only log, or report false. The saved-game flow opens
 * the GoogleDriveSave slot with CheckDataFromCloud to get metadata, then passes that metadata to
 * ReadDataFromCloud or SynDataToCloud.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.SavedGame;
using System;

namespace Obrenex.Unity
{
    public class GoogleService : MonoBehaviour
    {
        public static GoogleService _this;

        void Awake()
        {
            _this = this;
        }

        /// <summary>
        /// The SavedGame client is only enabled when IsEnableSaveGames is true. The final true
        /// makes the first authentication silent, with no sign-in UI.
        /// </summary>
        public void Init(Action<bool> signInCallBack, bool IsEnableSaveGames)
        {
            PlayGamesClientConfiguration config;
            if (IsEnableSaveGames)
            {
                config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
            }
            else
            {
                config = new PlayGamesClientConfiguration.Builder().Build();
            }
            
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();
            PlayGamesPlatform.Instance.Authenticate(signInCallBack, true);
        }

        public bool IsAuthenticated()
        {
            return PlayGamesPlatform.Instance.localUser.authenticated;
        }

        /// <summary>
        /// Passing false lets the sign-in UI appear, unlike the silent attempt in Init.
        /// </summary>
        public void SignInManual(Action<bool> signInCallBack)
        {
            PlayGamesPlatform.Instance.Authenticate(signInCallBack, false);
        }

        /// <summary>
        /// The outcome is only logged, and the caller gets no result.
        /// </summary>
        public void ReportScore(long score, string leaderBoardId)
        {
            if (IsAuthenticated())
            {
                PlayGamesPlatform.Instance.ReportScore(score, leaderBoardId, (bool success) =>
                {
                    if (success)
                    {
                        Debug.Log("Report score " + score + " to leaderboard " + leaderBoardId);
                    }
                    else
                    {
                        Debug.Log("FAIL : Report score " + score + " to leaderboard " + leaderBoardId);
                    }

                });
            }
            else
            {
                Debug.Log("Report score fail -> not login");
            }
        }

        public void ShowLeaderBoard()
        {
            if (IsAuthenticated())
            {
                PlayGamesPlatform.Instance.ShowLeaderboardUI();
            }
            else
            {
                Debug.Log("ShowLeaderBoard fail -> not login");
            }
        }

        public void ShowAchievements()
        {
            if (IsAuthenticated())
            {
                PlayGamesPlatform.Instance.ShowAchievementsUI();
            }
            else
            {
                Debug.Log("ShowAchievements fail -> not login");
            }
        }

        /// <summary>
        /// onComplete is called exactly once: with the service result when signed in, or at once
        /// with false otherwise. It must not be null.
        /// </summary>
        public void ReportAchivement(string achivementId, double progress, Action<bool> onComplete)
        {
            if (IsAuthenticated())
            {
                PlayGamesPlatform.Instance.ReportProgress(achivementId, progress, success =>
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
        /// When copies conflict, the slot keeps the one with the longest played time.
        /// SynDataToCloud relies on this by always raising the played time.
        /// </summary>
        public void CheckDataFromCloud(Action<SavedGameRequestStatus, ISavedGameMetadata> actionCallBack)
        {
            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            savedGameClient.OpenWithAutomaticConflictResolution(
                "GoogleDriveSave",
                DataSource.ReadCacheOrNetwork,
                ConflictResolutionStrategy.UseLongestPlaytime,
                actionCallBack);
        }

        public void ReadDataFromCloud(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
           
            PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(metadata, completedCallback);
        }

        public void SynDataToCloud(ISavedGameMetadata game, byte[] savedData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
            // With 12.7 minutes recorded, Floor gives 12 and adding 1 gives 13, so the new played
            // time always exceeds the old one and this commit wins later conflict resolution.
            builder = builder.WithUpdatedPlayedTime(TimeSpan.FromMinutes(Math.Floor(game.TotalTimePlayed.TotalMinutes) + 1))
                .WithUpdatedDescription("Saved at: " + System.DateTime.Now);


            SavedGameMetadataUpdate updatedMetadata = builder.Build();
            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            // game must be metadata obtained from an open call such as CheckDataFromCloud.
            savedGameClient.CommitUpdate(game, updatedMetadata, savedData, callback);
        }
    }
}
