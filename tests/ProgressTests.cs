// Progress across runs - save and load, quests and groups, the 15-minute score quest,
// achievements, the daily distance goal.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ProgressTests
{
    /// <summary>
    /// Reads SaveGame._this each time, so after SaveAndRestart it returns the reloaded record.
    /// </summary>
    static SaveGame.DataSaveDetail Data
    {
        get { return SaveGame._this.dataSaveDetail; }
    }

    /// <summary>Changes the save through the game's own save, then restarts on the same folder.</summary>
    static void SaveAndRestart(string dir, Action<SaveGame.DataSaveDetail> change)
    {
        change(Data);
        SaveGame._this.DataSave();
        Play.Load(dir);
    }

    static void DailyDone(SaveGame.DataSaveDetail d)
    {
        // Marks the daily quest as done; the achievement test starts from this state.
        d.dailyQuest.QuestState = SaveGame.enumQuestState.Complete;
    }

    [Fact]
    public void SavedProgressIsThereAfterARestartAndAnOldSaveGainsNewDesignRows()
    {
        string dir = Play.AfterTutorial();
        // Sound is turned off through the button so that its saved value is checked too.
        Play.Run("wait 1", "click OnButtonSoundClicked");
        SaveAndRestart(dir, d =>
        {
            d.currentCoin = 4321;
            d.highScore = 777;
            d.bestDistance = 555;
            d.listCharacterShop[1].state = SaveGame.CharacterShop.enumCharacterShopState.bough;
            d.currentQuestGroup = 2;
            d.questState[1] = SaveGame.enumQuestState.Complete;
            d.dailyQuest.CurrentIndex = 3;
            // An old save: written before the last character and the last achievement were designed.
            d.listCharacterShop.RemoveAt(d.listCharacterShop.Count - 1);
            d.listAchivementDetail.RemoveAt(d.listAchivementDetail.Count - 1);
        });
        // Choosing character 1, skin 0, and reloading again shows that SetCharacterChoosing stores
        // the choice itself.
        SaveGame._this.SetCharacterChoosing(1, 0);
        Play.Load(dir);

        Assert.Equal(4321, Data.currentCoin);
        Assert.Equal(777, Data.highScore);
        Assert.Equal(555, Data.bestDistance);
        Assert.Equal(1, SaveGame._this.GetCharacterShopChoosingIndex());
        Assert.False(Data.isSoundOn);
        Assert.Equal(SaveGame.StateTutorial.Complete, Data.StateTutorial);
        Assert.Equal(2, Data.currentQuestGroup);
        Assert.Equal(SaveGame.enumQuestState.Complete, Data.questState[1]);
        Assert.Equal(3, Data.dailyQuest.CurrentIndex);
        // Quest group 2 gives a score multiplier of 3.
        Assert.Equal(3f, SaveGame._this.GetCurrentMultiScore());
        // The rows removed before saving are filled in again from the design sheets on load,
        // including the skins of the last character.
        Assert.Equal(GameDesign.Instance._FileDesign._SheetCharacter.totalData, Data.listCharacterShop.Count);
        Assert.NotEmpty(Data.listCharacterShop[Data.listCharacterShop.Count - 1].ListSkin);
        Assert.Equal(GameDesign.Instance._FileSkyDance_Challenges._Sheetachievements.totalData, Data.listAchivementDetail.Count);
        // The menu shows the loaded high score.
        Assert.Contains("highScore: 777", Play.Run("wait 1", "show"));
    }

    [Fact]
    public void OnTheLastGroupAQuestIsTickedTheGroupStaysAndThePanelTakesInputAgain()
    {
        string dir = Play.AtMenu();
        // Group 4 is the last group here, and its multiplier is 6.
        SaveAndRestart(dir, d => d.currentQuestGroup = 4);
        Assert.Equal(6f, SaveGame._this.GetCurrentMultiScore());
        // With quest 0 at PreCompete, InitTextComplete plays the tick and locks the challenge
        // panel until it ends.
        MainCharacter._this.listQuestStatus[0].state = SaveGame.enumQuestState.PreCompete;
        HudManager._this.QuestHudManagerChallenge.InitTextComplete();
        Assert.False(HudManager._this._canvasGroupChallengeHud.interactable);
        Play.Run("wait 2");

        // Two seconds later the panel takes input again. On the last group, the group number and
        // the multiplier text stay as they were.
        Assert.True(HudManager._this._canvasGroupChallengeHud.interactable);
        Assert.Equal(4, Data.currentQuestGroup);
        Assert.Equal("6", HudManager._this.ChallengeHudScoreMulti.text);
    }

    [Fact]
    public void TheFifteenMinuteSlicesAreKeptAcrossRuns()
    {
        string dir = Play.AfterTutorial();
        SaveAndRestart(dir, d =>
        {
            // Fourteen closed one-minute slices of 100 points each: the open slice is index 14 and
            // the total is 1,400.
            for (int i = 0; i < 14; i++)
            {
                d.listQuestScoreIn15MinDetail[i].SecondEnd = 60f;
                d.listQuestScoreIn15MinDetail[i].ScoreGet = 100;
            }
        });
        Assert.Equal(14, SaveGame._this.GetCurrentIndexOfStoreQuest15Min());
        Assert.Equal(1400, SaveGame._this.GetCurrentQuest15MinScoreTotalScore());

        // A 14-second run fills the open slice with its time, between 5 and 15 s, and a positive
        // score.
        Play.Run("wait 2", "click OnButtonStartClicked", "wait 14");
        SaveGame.QuestScoreIn15MinDetail open = Data.listQuestScoreIn15MinDetail[14];
        Assert.InRange(open.SecondEnd, 5f, 15f);
        Assert.True(open.ScoreGet > 0);
        // Saved and reloaded, the slice index stays at 14 and the open slice's score is added to
        // the total.
        SaveGame._this.DataSave();
        Play.Load(dir);
        Assert.Equal(14, SaveGame._this.GetCurrentIndexOfStoreQuest15Min());
        Assert.Equal(1400 + open.ScoreGet, SaveGame._this.GetCurrentQuest15MinScoreTotalScore());

        // The fifteenth minute ends the window: the total handed on counts its score.
        double total = 0;
        // The result goes to the callback. 1,650 is 1,400 from the closed slices plus the 250
        // passed in, so the open slice's earlier score is not added on top.
        SaveGame._this.OnCompleteIndexOfStorePool(250, t => total = t);
        Assert.Equal(1650, total);
    }

    [Fact]
    public void AnAchievementAtItsGoalIsReportedCompleteAndPartialProgressIsReported()
    {
        string dir = Play.AfterTutorial();
        SaveAndRestart(dir, d =>
        {
            DailyDone(d);
            // 3,598 seconds of play is reported as 99.9 and 50 perfect jumps as 50, while the
            // first achievement stays Doing.
            d.achivementSecondPlay = 3598f;
            d.achivementCountPerfectJump = 50;
        });
        string report = Play.Run("click ReportAchivement");
        Assert.Contains("achievement ach_play_1h progress 99.9", report);
        Assert.Contains("achievement ach_jump_100 progress 50", report);
        Assert.Equal(SaveGame.enumQuestState.Doing, Data.listAchivementDetail[0].state);

        // Nine seconds of run cover the 2 missing seconds: the progress reaches 100 and
        // achievement 0 completes, while achievement 3 stays Doing.
        string run = Play.Run("wait 2", "click OnButtonStartClicked", "wait 9");
        Assert.Contains("achievement ach_play_1h progress 100", run);
        Assert.Equal(SaveGame.enumQuestState.Complete, Data.listAchivementDetail[0].state);
        Assert.Equal(SaveGame.enumQuestState.Doing, Data.listAchivementDetail[3].state);
    }

    [Fact]
    public void TheDailyGoalCountsDownAndUnlocksInTheRun()
    {
        Play.AfterTutorial();
        // After 5 s of running 85 m are left. By the end of the inputs the unlock shows and the
        // daily quest is at PreCompete.
        string run = Play.Run("wait 2", "click OnButtonStartClicked", "wait 5", "show", "wait 4.5", "touch left", "wait 0.5", "release left", "wait 6.1", "show");
        Assert.Contains("DailyQuestGamePlayText: run 85m to unlock", run);
        Assert.Contains("DailyQuestUnlocked", run);
        Assert.Equal(SaveGame.enumQuestState.PreCompete, Data.dailyQuest.QuestState);
    }

    /// <summary>
    /// Each case saves a daily state and a reset time some hours ago, then reloads. A completed day
    /// reset 1 h ago moves to day 1 with 200 m, and one reset 50 h ago goes back to day 0 with 100
    /// m. An unfinished day stays at day 0. Every case ends Doing, with the next reset in the
    /// future.
    /// </summary>
    [Theory]
    [InlineData(SaveGame.enumQuestState.Complete, -1, 1, 200)]
    [InlineData(SaveGame.enumQuestState.Complete, -50, 0, 100)]
    [InlineData(SaveGame.enumQuestState.Doing, -1, 0, 100)]
    public void AfterTheResetTheNextDaysGoalIsSet(SaveGame.enumQuestState state, int hoursSinceReset, int day, int metres)
    {
        string dir = Play.AtMenu();
        SaveAndRestart(dir, d =>
        {
            d.StateTutorial = SaveGame.StateTutorial.Complete;
            d.dailyQuest.QuestState = state;
            d.dailyQuest.TimeToReset = DateTime.Now.AddHours(hoursSinceReset);
        });
        Assert.Equal(day, Data.dailyQuest.CurrentIndex);
        Assert.Equal(SaveGame.enumQuestState.Doing, Data.dailyQuest.QuestState);
        Assert.Equal(metres, MainCharacter._this.dailyQuest.GetCurrentMaxDistance());
        Assert.True(Data.dailyQuest.TimeToReset > DateTime.Now);
    }

    [Fact]
    public void HudDailyRewardCountsDownOnce()
    {
        Play.AtMenu();
        // ListDaily is non-public, so reflection reaches the day cards.
        List<HudDaily> days = (List<HudDaily>)typeof(HudDailyReward).GetField("ListDaily", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(HudDailyReward._this);
        // ConfigDaily is called twice on purpose: the countdown must still tick only once per
        // second.
        HudDailyReward._this.ConfigDaily();
        HudDailyReward._this.ConfigDaily();
        TimeSpan left = Data.dailyQuest.TimeToReset - DateTime.Now;
        Play.Run("wait 3");
        string shown = days[0].TimeDay.text;
        TimeSpan read = TimeSpan.Parse(shown);
        // After 3 s the shown time must be 1 to 5 s below the remaining time read earlier; a
        // countdown running at double speed would be about 6 s off and fail the range.
        Assert.InRange((left - read).TotalSeconds, 1, 5);

        // A card's box slides in while the game is paused too.
        Time.timeScale = 0;
        days[1].Circle.onClick.Invoke();
        Play.Run("wait 1");
        // timeScale is restored before the assert, so a failing check cannot leave time stopped.
        Time.timeScale = 1;
        Assert.Equal(0f, HudManager._this.DailyQuestButtonBoxUpHud.transform.localPosition.x, 1);
    }
}
