// Stand-in for Google Play Games saved games: each saved game is kept as files under
// Path.Combine(Application.persistentDataPath, "cloud"): "<name>.sav" holds the bytes and
// "<name>.info" the played time (ticks, first line) and description (rest). Callbacks answer at
// once.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success,
        TimeoutError,
        InternalError,
        AuthenticationError,
        BadInputError
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime,
        UseOriginal,
        UseUnmerged
    }

    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }

        string Filename { get; }

        string Description { get; }

        TimeSpan TotalTimePlayed { get; }
    }

    public class SavedGameMetadataUpdate
    {
        private SavedGameMetadataUpdate(TimeSpan? updatedPlayedTime, string updatedDescription)
        {
            UpdatedPlayedTime = updatedPlayedTime;
            UpdatedDescription = updatedDescription;
        }

        /// <summary>The new total played time, or null to keep it.</summary>
        public TimeSpan? UpdatedPlayedTime { get; private set; }

        /// <summary>The new description, or null to keep it.</summary>
        public string UpdatedDescription { get; private set; }

        public class Builder
        {
            private TimeSpan? playedTime;
            private string description;

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
            {
                playedTime = newPlayedTime;
                return this;
            }

            public Builder WithUpdatedDescription(string newDescription)
            {
                description = newDescription;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate(playedTime, description);
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
    }

    /// <summary>An opened saved game. A commit updates it in place, so it stays usable afterwards.</summary>
    internal class FileSavedGameMetadata : ISavedGameMetadata
    {
        internal FileSavedGameMetadata(string filename, string description, TimeSpan totalTimePlayed)
        {
            Filename = filename;
            Description = description;
            TotalTimePlayed = totalTimePlayed;
            IsOpen = true;
        }

        public bool IsOpen { get; private set; }

        public string Filename { get; private set; }

        public string Description { get; internal set; }

        public TimeSpan TotalTimePlayed { get; internal set; }
    }

    internal class FileSavedGameClient : ISavedGameClient
    {
        private readonly PlayGamesPlatform platform;

        internal FileSavedGameClient(PlayGamesPlatform platform)
        {
            this.platform = platform;
        }

        /// <summary>Opens the saved game; a missing one opens with zero played time and no data.</summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            // The source and resolutionStrategy arguments are ignored in this stub, which keeps
            // one local copy per name, so no conflict ever comes up; the Play Games client reads
            // from cache or network as asked and settles conflicts by the chosen strategy.
            SavedGameRequestStatus status = CheckReady("open " + filename);
            if (status != SavedGameRequestStatus.Success)
            {
                completedCallback(status, null);
                return;
            }
            // Only a null or empty name is refused here, and SafeName turns other bad characters
            // into '_'. The Play Games client also answers BadInputError for a name that breaks
            // its rules on characters and length.
            if (string.IsNullOrEmpty(filename))
            {
                Debug.Log("play games saved game: open failed, no name");
                completedCallback(SavedGameRequestStatus.BadInputError, null);
                return;
            }

            FileSavedGameMetadata metadata;
            try
            {
                TimeSpan played = TimeSpan.Zero;
                string description = string.Empty;
                string infoPath = InfoPath(filename);
                if (File.Exists(infoPath))
                {
                    string[] lines = File.ReadAllLines(infoPath);
                    if (lines.Length > 0)
                    {
                        played = TimeSpan.FromTicks(long.Parse(lines[0], CultureInfo.InvariantCulture));
                    }
                    if (lines.Length > 1)
                    {
                        description = string.Join("\n", lines, 1, lines.Length - 1);
                    }
                }
                metadata = new FileSavedGameMetadata(filename, description, played);
            }
            catch (Exception e)
            {
                Debug.Log("play games saved game: open " + filename + " failed: " + e.Message);
                completedCallback(SavedGameRequestStatus.InternalError, null);
                return;
            }
            Debug.Log("play games saved game: opened " + filename + ", played " + metadata.TotalTimePlayed
                + (File.Exists(DataPath(filename)) ? "" : " (new)"));
            completedCallback(SavedGameRequestStatus.Success, metadata);
        }

        /// <summary>Reads the stored bytes; an empty array when nothing was stored yet.</summary>
        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            SavedGameRequestStatus status = CheckOpen(metadata, "read");
            if (status != SavedGameRequestStatus.Success)
            {
                completedCallback(status, null);
                return;
            }
            byte[] data;
            try
            {
                string dataPath = DataPath(metadata.Filename);
                data = File.Exists(dataPath) ? File.ReadAllBytes(dataPath) : new byte[0];
            }
            catch (Exception e)
            {
                Debug.Log("play games saved game: read " + metadata.Filename + " failed: " + e.Message);
                completedCallback(SavedGameRequestStatus.InternalError, null);
                return;
            }
            Debug.Log("play games saved game: read " + metadata.Filename + ", " + data.Length + " bytes");
            completedCallback(SavedGameRequestStatus.Success, data);
        }

        /// <summary>Writes the bytes and the updated played time and description; answers with the updated metadata.</summary>
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            SavedGameRequestStatus status = CheckOpen(metadata, "commit");
            if (status != SavedGameRequestStatus.Success)
            {
                completedCallback(status, null);
                return;
            }
            FileSavedGameMetadata game = (FileSavedGameMetadata)metadata;
            TimeSpan played = game.TotalTimePlayed;
            string description = game.Description;
            if (updateForMetadata != null && updateForMetadata.UpdatedPlayedTime.HasValue)
            {
                played = updateForMetadata.UpdatedPlayedTime.Value;
            }
            if (updateForMetadata != null && updateForMetadata.UpdatedDescription != null)
            {
                description = updateForMetadata.UpdatedDescription;
            }
            byte[] data = updatedBinaryData ?? new byte[0];
            try
            {
                Directory.CreateDirectory(CloudFolder());
                File.WriteAllBytes(DataPath(game.Filename), data);
                File.WriteAllText(InfoPath(game.Filename),
                    played.Ticks.ToString(CultureInfo.InvariantCulture) + "\n" + description);
            }
            catch (Exception e)
            {
                Debug.Log("play games saved game: commit " + game.Filename + " failed: " + e.Message);
                completedCallback(SavedGameRequestStatus.InternalError, null);
                return;
            }
            // The metadata stays open after the commit here, so it can be read or committed again.
            // In the Play Games client a commit closes the saved game, and it must be opened again
            // before further use.
            game.TotalTimePlayed = played;
            game.Description = description;
            Debug.Log("play games saved game: committed " + game.Filename + ", " + data.Length + " bytes, played "
                + played + ", \"" + description + "\"");
            completedCallback(SavedGameRequestStatus.Success, game);
        }

        private SavedGameRequestStatus CheckReady(string what)
        {
            if (!platform.localUser.authenticated)
            {
                Debug.Log("play games saved game: " + what + " failed, not signed in");
                return SavedGameRequestStatus.AuthenticationError;
            }
            if (!platform.SavedGamesEnabled)
            {
                Debug.Log("play games saved game: " + what + " failed, saved games not enabled in the configuration");
                return SavedGameRequestStatus.InternalError;
            }
            return SavedGameRequestStatus.Success;
        }

        private SavedGameRequestStatus CheckOpen(ISavedGameMetadata metadata, string what)
        {
            FileSavedGameMetadata game = metadata as FileSavedGameMetadata;
            if (game == null || !game.IsOpen)
            {
                Debug.Log("play games saved game: " + what + " failed, the saved game is not open");
                return SavedGameRequestStatus.BadInputError;
            }
            return CheckReady(what + " " + game.Filename);
        }

        private static string CloudFolder()
        {
            return Path.Combine(Application.persistentDataPath, "cloud");
        }

        private static string DataPath(string filename)
        {
            return Path.Combine(CloudFolder(), SafeName(filename) + ".sav");
        }

        private static string InfoPath(string filename)
        {
            return Path.Combine(CloudFolder(), SafeName(filename) + ".info");
        }

        private static string SafeName(string filename)
        {
            char[] chars = filename.ToCharArray();
            char[] invalid = Path.GetInvalidFileNameChars();
            for (int i = 0; i < chars.Length; i++)
            {
                if (Array.IndexOf(invalid, chars[i]) >= 0)
                {
                    chars[i] = '_';
                }
            }
            return new string(chars);
        }
    }
}
