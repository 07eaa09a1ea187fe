// The menu jobs (settings, reset, challenges, shop, characters, Google Play services,
// back key and pause, the daily reminder), each played through the scene.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.iOS;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Reads SaveGame._this on every access instead of keeping a reference, so it never holds a
    /// record from before a reload.
    /// </summary>
    static SaveGame.DataSaveDetail Data => SaveGame._this.dataSaveDetail;

    /// <summary>
    /// Buys the second character, Dash, from the character pages and returns to the menu; from the
    /// 2,000 starting coins this leaves 1,000, as the callers assert.
    /// </summary>
    static string[] BuyDash =
    {
        "click OnButtonCharactersClicked", "wait 2", "click SetTargetPage 1", "wait 3", "click OnclickButtonBuy", "wait 2",
        "click OnButtonDialogBuyCharacterSure", "wait 2", "click OnButtonCharactersBack", "wait 6",
    };

    [Fact]
    public void SettingsSaveSoundAndMusicOpenLinksAndSwitchQuality()
    {
        string dir = Play.AfterTutorial();
        // Sound and music are turned off from the settings menu, then each of the three contact
        // buttons prints the URL it opens.
        string output = Play.Run("wait 3", "click OnButtonMenuClicked", "wait 2", "click OnButtonSoundClicked", "click OnButtonMusicClicked",
            "click OnButtonSettingContactUs", "click OnButtonSettingFaceBook", "click OnButtonSettingTwitter");
        Assert.True(CharacterSoundPlay._this.Button.mute);
        Assert.True(SoundBackGroundManager._this._audioSource.mute);
        Assert.Contains("open url: mailto:support@studio.example", output);
        Assert.Contains("open url: https://www.facebook.com/ExampleStudio", output);
        Assert.Contains("open url: https://twitter.com/ExampleStudio", output);
        // Quality starts at level 5. Switching to 3 turns the character dust and the cloud smoke
        // off, while the projector shadow stays on.
        Assert.Equal(5, Data.currentQualitySetting);
        Play.Run("click ConfigQualitySetting 3");
        Assert.False(MainCharacter._this.ParticalDust.activeSelf);
        Assert.True(MainCharacter._this.ProjectorShadow.gameObject.activeSelf);
        Assert.False(ParticalCloudSmokeManager._this.gameObject.activeSelf);

        // The reload proves both toggles were saved, and the button sound is muted again from the
        // loaded setting.
        Play.Load(dir);
        Assert.False(Data.isSoundOn);
        Assert.False(Data.isMusicOn);
        Assert.True(CharacterSoundPlay._this.Button.mute);
    }

    [Fact]
    public void ResetProgressAsksThenLocksBoughtCharactersAgain()
    {
        Play.AfterTutorial();
        Play.Run("wait 3");
        Play.Run(BuyDash);
        // Buying Dash took 1,000 of the 2,000 starting coins.
        Assert.Equal(1000, Data.currentCoin);
        // Cancel on the reset dialog must leave everything as it was.
        Play.Run("click OnButtonMenuClicked", "wait 2", "click OnButtonSettingResetProgress", "wait 2",
            "click OnButtonDialogConfirmResetProgressCancel", "wait 2");
        Assert.Equal(1000, Data.currentCoin);
        // Confirming resets the coins to the 2,000 start and the high score to 0. It also clears
        // the tutorial state, sets the chosen character back to 0 and marks Dash not bought.
        Play.Run("click OnButtonSettingResetProgress", "wait 2", "click OnButtonDialogConfirmResetProgressSure", "wait 2");
        Assert.Equal(2000, Data.currentCoin);
        Assert.Equal(0, Data.highScore);
        Assert.NotEqual(SaveGame.StateTutorial.Complete, Data.StateTutorial);
        Assert.Equal(0, SaveGame._this.GetCharacterShopChoosingIndex());
        Assert.Equal(SaveGame.CharacterShop.enumCharacterShopState.notBough, Data.listCharacterShop[1].state);
        // Dash asks to be bought again instead of being chosen for free.
        string output = Play.Run("click OnButtonSettingBack", "wait 2", "click OnButtonCharactersClicked", "wait 2",
            "click SetTargetPage 1", "wait 3", "click OnclickButtonBuy", "wait 2", "show");
        Assert.Contains("unlock Dash? This costs 1000 coins", output);
    }

    [Fact]
    public void ChallengesShowTheGroupsQuestsMultiplierAndNumber()
    {
        Play.AfterTutorial();
        // The first group opens with a score multiplier of 2 and group level 1.
        string output = Play.Run("wait 3", "click OnButtonChallengesClicked", "wait 2", "show");
        Assert.Contains("ChallengeHudScoreMulti: 2", output);
        Assert.Contains("ChallengeHudGroupQuestLevel: 1", output);
        // The texts of the challenge panel's three quest rows, in their on-screen order.
        string[] rows = HudManager._this.QuestHudManagerChallenge.listQuestHud.Select(q => q.text.text).ToArray();
        Assert.Equal(new[] { "Collect 10 coins in one run", "Score 200 points in one run", "Survive for 1 min in one run" }, rows);
    }

    [Fact]
    public void ShopListsItemsAndAnUnpaidPurchaseGrantsNothing()
    {
        Play.AfterTutorial();
        // ShopIAP1 is the starter pack, as the paid test below shows. Without PayNextPurchase set
        // the purchase is cancelled, and Restore reports that the platform has no support.
        string output = Play.Run("wait 3", "click OnButtonShopClicked", "wait 2", "show", "click ShopIAP1", "wait 2", "click ShopRestore", "wait 2", "show");
        Assert.Contains("TitleText: Starter Pack", output);
        Assert.Contains("ValueText: 5,000", output);
        Assert.Contains("PriceText: $2.99", output);
        Assert.Contains("not paid (UserCancelled)", output);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform", output);
        // Only the last panels line counts: the loading screen must not be left open after the
        // failed purchase and restore.
        Assert.DoesNotContain("IAPLoadingHud", output.Substring(output.LastIndexOf("panels:")));
        Assert.False(Data.isHasStarterPack);
        // Nothing was granted, so the coins are still the starting 2,000.
        Assert.Equal(2000, Data.currentCoin);
    }

    [Fact]
    public void PaidPurchasesGrantAndSave()
    {
        string dir = Play.AfterTutorial();
        Play.Run("wait 3", "click OnButtonShopClicked", "wait 2");
        // The flag is set again before each purchase below, and each paid purchase grants its
        // goods.
        StandInStore.PayNextPurchase = true;
        Play.Run("click ShopIAP1", "wait 2");
        Assert.True(Data.isHasStarterPack);
        // The starter pack adds 5,000 coins, the ValueText the shop shows (2,000 to 7,000). It
        // also unlocks the first skin of character 10.
        Assert.Equal(7000, Data.currentCoin);
        Assert.Equal(SaveGame.SkinCharacter.enumSkinState.unLock, Data.listCharacterShop[10].ListSkin[0].state);
        StandInStore.PayNextPurchase = true;
        Play.Run("click ShopIAP0", "wait 2");
        StandInStore.PayNextPurchase = true;
        Play.Run("click ShopIAP2", "wait 2");
        // After the reload the other two products show as double coins on and 2,000 more coins,
        // 9,000 in all, so every grant was saved.
        Play.Load(dir);
        Assert.True(Data.isDoubleCoin);
        Assert.Equal(9000, Data.currentCoin);
    }

    [Fact]
    public void ChestAndSkipQuestCostCoinsAndTooFewCoinsDoNothing()
    {
        Play.AfterTutorial();
        // ShopSkipQuest2 completes the second quest (index 1) for 1,000 coins, and its score quest
        // text leaves the list.
        string output = Play.Run("wait 3", "click OnButtonShopClicked", "wait 2", "click ShopSkipQuest2", "wait 1", "show");
        Assert.Equal(SaveGame.enumQuestState.Complete, Data.questState[1]);
        Assert.Equal(1000, Data.currentCoin);
        Assert.DoesNotContain("QuestText: Score 200 points", output);
        // The chest costs 500 more, from 1,000 to 500, and opens the treasure panel.
        output = Play.Run("click ShopChest", "wait 3", "show");
        Assert.Equal(500, Data.currentCoin);
        Assert.Contains("PanelTreasure", output);

        // A fresh save set to 400 coins, below the 500 chest price. Both buttons must do nothing:
        // no coins spent, every quest still Doing, and no exception printed.
        Play.AfterTutorial();
        Data.currentCoin = 400;
        output = Play.Run("wait 3", "click OnButtonShopClicked", "wait 2", "click ShopChest", "wait 1", "click ShopSkipQuest1", "wait 1");
        Assert.DoesNotContain("exception", output);
        Assert.Equal(400, Data.currentCoin);
        Assert.All(Data.questState, q => Assert.Equal(SaveGame.enumQuestState.Doing, q));
    }

    [Fact]
    public void CharactersAreBoughtWithEnoughCoinsAndChosenWithATeleport()
    {
        string dir = Play.AfterTutorial();
        Play.Run("wait 3");
        Play.Run(BuyDash);
        Assert.Equal(1000, Data.currentCoin);
        // Confirming the buy also chooses Dash, and the runner model is swapped to Dash's.
        Assert.Equal(1, SaveGame._this.GetCharacterShopChoosingIndex());
        Assert.StartsWith("Man_2_Skin_1", MainCharacter._this._currentCharacterModel.name);
        // Blaze costs 2,500: the buy button opens no dialog.
        string output = Play.Run("click OnButtonCharactersClicked", "wait 2", "click SetTargetPage 3", "wait 3", "click OnclickButtonBuy", "wait 2", "show");
        Assert.DoesNotContain("DialogBuyCharacterHud", output);
        // Back to the owned Rookie: chosen, swapped in and saved.
        Play.Run("click SetTargetPage 0", "wait 3", "click OnclickButtonBuy", "wait 6");
        Assert.StartsWith("Man_1_Skin_1", MainCharacter._this._currentCharacterModel.name);
        // After the reload the choice of Rookie is kept, and selecting it spent no coins.
        Play.Load(dir);
        Assert.Equal(0, SaveGame._this.GetCharacterShopChoosingIndex());
        Assert.Equal(1000, Data.currentCoin);
    }

    [Fact]
    public void GoogleServicesReportTheHighScoreAndDriveOffersANewerCopy()
    {
        string dir = Play.AfterTutorial();
        // The leaderboard and achievement buttons print what the game service receives; the
        // reported score is the high score, 0 on this save.
        string output = Play.Run("wait 3", "click OnButtonGameServiceClicked", "wait 2", "click OnButtonGoogleServiceLeaderboard",
            "click OnButtonGoogleServiceAchivement");
        Assert.Contains("play games: score 0 reported to YOUR_LEADERBOARD_ID", output);
        Assert.Contains("play games: leaderboards: YOUR_LEADERBOARD_ID=", output);
        Assert.Contains("play games: achievements:", output);
        // This device plays on and uploads; the other one (the older local save) then syncs.
        byte[] older = File.ReadAllBytes(Path.Combine(dir, "data.obrenex"));
        Play.Run("click OnButtonGoogleServiceBack", "wait 2");
        Play.Run(BuyDash);
        // Sync from this device uploads the progress made after the purchase.
        output = Play.Run("click OnButtonGameServiceClicked", "wait 2", "click OnButtonGoogleServiceGoogleSync", "wait 3", "show");
        Assert.Contains("Your progress is uploaded to Google Drive!", output);
        // Writing the older bytes back and reloading gives a local save older than the uploaded
        // one, with 2,000 coins again.
        File.WriteAllBytes(Path.Combine(dir, "data.obrenex"), older);
        Play.Load(dir);
        Assert.Equal(2000, Data.currentCoin);
        output = Play.Run("wait 3", "click OnButtonGameServiceClicked", "wait 2", "click OnButtonGoogleServiceGoogleSync", "wait 3", "show");
        Assert.Contains("We found a newer data of your progress on Google Drive", output);
        // Accepting the newer copy loads it: 1,000 coins and Dash chosen, and the newer-data
        // prompt is gone.
        output = Play.Run("click OnButtonDialogIcloudSynYes", "wait 3", "show");
        Assert.Contains("Sync Completed!", output);
        Assert.DoesNotContain("We found a newer data", output);
        Assert.Equal(1000, Data.currentCoin);
        Assert.Equal(1, SaveGame._this.GetCharacterShopChoosingIndex());

        // An upload that fails is not reported as done, and the loading screen goes away.
        Directory.Delete(Path.Combine(dir, "cloud"), true);
        // A directory with the save file's name makes writing a file at that path fail, so the
        // upload cannot finish.
        Directory.CreateDirectory(Path.Combine(dir, "cloud", "GoogleDriveSave.sav"));
        output = Play.Run("click OnButtonGoogleServiceGoogleSync", "wait 3", "show");
        Assert.DoesNotContain("uploaded", output);
        Assert.DoesNotContain("IAPLoadingHud", output.Substring(output.LastIndexOf("panels:")));
        // Without saved games the open fails: the loading screen goes away.
        Obrenex.Unity.GoogleService._this.Init(null, false);
        output = Play.Run("click OnButtonGoogleServiceGoogleSync", "wait 3", "show");
        Assert.DoesNotContain("IAPLoadingHud", output.Substring(output.LastIndexOf("panels:")));
    }

    [Fact]
    public void BackKeyClosesScreensAndAsksToQuit()
    {
        Play.AfterTutorial();
        // Escape on the settings screen goes back one level to the main menu.
        string output = Play.Run("wait 3", "click OnButtonMenuClicked", "wait 2", "key Escape", "wait 2", "show");
        Assert.Contains("panels: MainMenuHud", output);
        // Escape on the main menu opens the quit dialog and stops time.
        output = Play.Run("key Escape", "wait 1", "show");
        Assert.Contains("DialogAnroidBackKey", output);
        Assert.Equal(0f, Time.timeScale);
        // No closes the dialog and time runs again.
        Play.Run("click OnButtonDialogAnroidBackKeyNo", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        // Yes quits instead of closing the dialog.
        output = Play.Run("key Escape", "wait 1", "click OnButtonDialogAnroidBackKeyYes");
        Assert.Contains("application quit", output);
    }

    [Fact]
    public void PauseAndLeavingTheAppInARunWaitForTheCountdown()
    {
        Play.AfterTutorial();
        // Four seconds into a run, the pause button stops time.
        Play.Run("wait 3", "click OnButtonStartClicked", "wait 4", "click OnButtonPauseClick", "wait 1");
        Assert.Equal(0f, Time.timeScale);
        // Back key while paused, No: the countdown runs and the run goes on.
        Play.Run("key Escape", "wait 1", "click OnButtonDialogAnroidBackKeyNo", "wait 5");
        Assert.Equal(1f, Time.timeScale);
        // Leaving the app during the resume countdown: the quit dialog holds the run.
        string output = Play.Run("click OnButtonPauseClick", "wait 1", "click OnButtonResume", "wait 2", "pause", "resume", "wait 4", "show");
        Assert.Contains("DialogAnroidBackKey", output);
        Assert.Equal(0f, Time.timeScale);
        // Answering No lets the countdown finish, and the run goes on.
        Play.Run("click OnButtonDialogAnroidBackKeyNo", "wait 5");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LeavingTheAppSchedulesTheDailyReminderAndComingBackClearsIt()
    {
        Play.AfterTutorial();
        // Sending the app to the background schedules one reminder with the daily reward text.
        string output = Play.Run("wait 3", "pause");
        Assert.Contains("notifications: scheduled \"Your daily reward is ready to unlock!", output);
        LocalNotification n = Assert.Single(NotificationServices.scheduledLocalNotifications);
        // Its fire time matches the daily quest's reset time to within one second.
        Assert.InRange((n.fireDate - Data.dailyQuest.TimeToReset).TotalSeconds, -1, 1);
        // Coming back cancels it and leaves no scheduled notification.
        output = Play.Run("resume");
        Assert.Contains("notifications: cancelled 1 scheduled", output);
        Assert.Empty(NotificationServices.scheduledLocalNotifications);
    }
}
