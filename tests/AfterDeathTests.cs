// The jobs after a death, played through the scene: game over, revive, restart now,
// daily chests, rating, challenge result and the way back to the menu.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test drives the game through Play.Run command strings (wait, click, show, pause, resume)
/// and checks the text dump that show returns, the live HudManager and MainCharacter objects, and
/// the SaveGame data. Play.AfterTutorial or Play.AtMenu sets up each test, and RunToDeath or
/// DieWithDailyGoal then brings the run to its end. Until polls in quarter-second steps wherever
/// the game moves on by itself. Play.Load reloads from the persistentDataPath captured earlier, so
/// the asserts that follow it check only what was saved.
/// </summary>
public class AfterDeathTests
{
    /// <summary>
    /// Both shortcuts read the singleton again on every use, so after Play.Load they point at
    /// whatever instance SaveGame._this holds by then.
    /// </summary>
    static HudManager Hud { get { return HudManager._this; } }
    static SaveGame.DataSaveDetail Save { get { return SaveGame._this.dataSaveDetail; } }

    /// <summary>Runs 0.25 s steps until the condition holds (at most the given seconds).</summary>
    static void Until(Func<bool> done, float seconds = 15f)
    {
        // The condition is checked before each step, so a condition that already holds costs no
        // time; the default of 15 s allows at most 60 steps. The final Assert calls done once
        // more, so a timeout fails the test, and any side effect of done runs again.
        for (float t = 0; t < seconds && !done(); t += 0.25f)
        {
            Play.Run("wait 0.25");
        }
        Assert.True(done());
    }

    static bool ChestReady()
    {
        // The chest panel must be shown and no effect may still be playing, or a click on it could
        // land mid-animation.
        return Hud.EffectTreasureBox.gameObject.activeSelf && !Hud.IsEffectDoing;
    }

    /// <summary>A normal run from the menu that ends in a fall ~15 s after the start, with canyon
    /// tricks of 100 points each first; returns the game-over screen.</summary>
    static string RunToDeath(int tricks)
    {
        // Three seconds in the menu, then five seconds of running before any trick is counted.
        Play.Run("wait 3", "click OnButtonStartClicked", "wait 5");
        // Five tricks make 500 points, the least score that gets a revive offer; seven make 700,
        // the score the rating prompt needs.
        for (int i = 0; i < tricks; i++)
        {
            Play.Run("click CompleteTrickShot PassThroughCanyon");
        }
        // The run is never steered, so it ends by itself; 20 s leaves room for the fall.
        Until(() => Hud.GameOver1Hud.gameObject.activeSelf, 20f);
        return Play.Run("wait 0.5", "show");
    }

    /// <summary>Dies after the daily goal of the given day (index 0–4) was reached.</summary>
    static void DieWithDailyGoal(int day)
    {
        Play.AfterTutorial();
        Save.dailyQuest.CurrentIndex = day;
        // These two coins are the "+2" that later asserts add to the saved total shown by TopHud.
        Play.Run("wait 3", "click OnButtonStartClicked", "wait 5", "click AddCoin", "click AddCoin");
        // Set after the run has started, so the game-over flow treats the daily goal as reached in
        // this run.
        Save.dailyQuest.QuestState = SaveGame.enumQuestState.PreCompete;
        // The run has to end by itself before the chest appears, hence the longer limit.
        Until(ChestReady, 25f);
    }

    [Fact]
    public void GameOverShowsADeathTextAndMovesOnWithoutOfferBelow500()
    {
        Play.AfterTutorial();
        // No tricks, so the score stays below 500 and no revive is offered.
        string over = RunToDeath(0);
        Assert.Contains("panels: GameOver1Hud", over);
        GameDesign.FileText.SheetDie_MissPlatform sheet = GameDesign.Instance._FileText._SheetDie_MissPlatform;
        // The death text must match one row of the missed-platform sheet, whichever row was
        // chosen.
        Assert.Contains(sheet._propertyDetail, row => over.Contains("GameOver1TextDie: " + row.Text));
        string after = Play.Run("wait 3.2", "show");
        Assert.DoesNotContain("GameOver1Hud", after);
        Assert.DoesNotContain("GameOver2Hud", after);
        Assert.Contains("SkipRestartHud", after);
    }

    [Fact]
    public void ReviveWithCoinsTakesThePriceAndTheRunGoesOnOnce()
    {
        Play.AfterTutorial();
        RunToDeath(5);
        string offer = Play.Run("click OnGameOverTapToContinue", "wait 0.6", "show");
        Assert.Contains("GameOver2Hud", offer);
        Assert.Contains("GameOver2Coin: 500", offer);
        double score = MainCharacter._this.GetCurrentScore();
        Play.Run("click OnButtonReviveCoin", "wait 0.6");
        // Starting coins are 2000, as the video test shows, so paying the 500 price leaves 1500.
        Assert.Equal(1500, Save.currentCoin);
        Assert.Contains("ReadyEffectText: 3", Play.Run("wait 1", "show"));
        Assert.DoesNotContain("ReadyEffectText", Play.Run("wait 3.5", "show"));
        float z = MainCharacter._this.transform.position.z;
        Play.Run("wait 1");
        Vector3 p = MainCharacter._this.transform.position;
        // The character stands again at a height of about 1 and covers more than 8 units in one
        // second.
        Assert.InRange(p.y, 0.9f, 1.1f);
        Assert.True(p.z > z + 8f);
        Assert.True(MainCharacter._this.GetCurrentScore() > score);
        foreach (Rigidbody rb in MainCharacter._this.GetComponentsInChildren<Rigidbody>())
        {
            // Apart from the main body, every Rigidbody under the character must be kinematic
            // after the revive.
            Assert.True(rb == MainCharacter._this._rigidbody || rb.isKinematic);
        }
        // The second death offers no revive.
        Play.Run("wait 20", "click OnGameOverTapToContinue", "wait 0.6");
        Assert.False(Hud.GameOver2Hud.gameObject.activeSelf);
    }

    [Fact]
    public void ReviveWithVideoKeepsTheCoins()
    {
        Play.AfterTutorial();
        RunToDeath(5);
        string log = Play.Run("click OnGameOverTapToContinue", "wait 0.6", "click OnButtonReviveVideos", "wait 5");
        Assert.Contains("ads: show rewardedVideo -> Finished", log);
        // A video revive leaves the 2000 coins untouched, and the revive is still counted once.
        Assert.Equal(2000, Save.currentCoin);
        Assert.Equal(1, MainCharacter._this.GetReviveTimes());
        Assert.True(MainCharacter._this.IsCharacterRunning());
    }

    [Fact]
    public void ReviveOfferTimesOutAndRestartNowStartsANewRun()
    {
        Play.AfterTutorial();
        RunToDeath(5);
        // Six and a half seconds without a choice let the revive offer lapse.
        string skip = Play.Run("click OnGameOverTapToContinue", "wait 6.5", "show");
        Assert.DoesNotContain("GameOver2Hud", skip);
        // The run scored its 200-point quest: the challenge screen comes first.
        Assert.Contains("ChallengeHud", skip);
        // TapChallenge always returns false, so the loop ends only once SkipRestartHud shows; on
        // the way it taps through the challenge screen.
        Until(() => TapChallenge() || Hud.SkipRestartHud.gameObject.activeSelf);
        // Tapped while the panel still slides in: its countdown does not end the new run.
        string run = Play.Run("wait 0.1", "click OnButtonRestartNow", "wait 2", "show");
        Assert.Contains("highScore: 5", run);
        Assert.DoesNotContain("MainMenuHud", run);
        Assert.True(MainCharacter._this.IsCharacterRunning());
        // A score under 50 shows that a fresh run started and the old score was not carried over.
        Assert.True(MainCharacter._this.GetCurrentScore() < 50);
        Play.Run("wait 4");
        Assert.True(MainCharacter._this.IsCharacterRunning());
    }

    /// <summary>
    /// Used inside Until conditions for its side effect: it taps on only when the challenge panel
    /// accepts input and no effect is running.
    /// </summary>
    static bool TapChallenge()
    {
        if (Hud.ChallengeHud.gameObject.activeSelf && Hud._canvasGroupChallengeHud.interactable && !Hud.IsEffectDoing)
        {
            Play.Run("click OnButtonChallengeTapToContinue");
        }
        return false;
    }

    [Fact]
    public void MainMenuAfterANewBestShowsTheBadge()
    {
        Play.AfterTutorial();
        RunToDeath(5);
        Play.Run("click OnGameOverTapToContinue", "wait 0.6", "click OnButtonTapToSkip");
        // The || operator calls TapChallenge only while SkipRestartHud is still hidden.
        Until(() => Hud.SkipRestartHud.gameObject.activeSelf || TapChallenge());
        Play.Run("wait 0.6", "click OnButtonTapToMainMenu");
        string menu = Play.Run("wait 10", "show");
        Assert.Contains("panels: MainMenuHud", menu);
        Assert.Contains("MainMenuHud/MainMenuNewHighScore", menu);
        // The saved high score equals this run's score, which is why the menu shows the new-best
        // badge.
        Assert.Equal(Save.highScore, MainCharacter._this.GetCurrentScore());
        Assert.Equal(0, MainCharacter._this.NumRestarNow);
    }

    [Fact]
    public void WhiteChestPaysAndItsVideoDoublesTheSavedReward()
    {
        DieWithDailyGoal(0);
        Play.Run("click OnButtonOpenTreasure");
        Until(ChestReady);
        double coin = Save.currentCoin;
        int trophies = 0;
        foreach (SaveGame.CharacterShop c in Save.listCharacterShop)
        {
            trophies += c.currentTrophy;
        }
        bool coins = Hud.RewardCoin.activeSelf;
        string shown = coins ? Hud.textCoinReward.text : Hud.textTrophyReward.text;
        // The shown reward uses thousands separators, which are stripped before parsing.
        int value = int.Parse(shown.Replace(",", ""));
        Play.Run("click OnButtonTreasureVideos", "wait 2");
        // The video doubles the shown reward; for example, 150 becomes "300", formatted with "n0".
        Assert.Equal((value * 2).ToString("n0"), coins ? Hud.textCoinReward.text : Hud.textTrophyReward.text);
        // Captured before continuing, so Play.Load below can read back what the continue step
        // saved.
        string dir = Application.persistentDataPath;
        Play.Run("click OnButtonTapTreasureContinue", "wait 1");
        Assert.Equal(SaveGame.enumQuestState.Complete, Save.dailyQuest.QuestState);
        // The run's two coins stay in the shown total until game over saves them.
        Assert.Equal((Save.currentCoin + 2).ToString("n0"), TopHud._this.coin.text);
        Play.Load(dir);
        int after = 0;
        foreach (SaveGame.CharacterShop c in Save.listCharacterShop)
        {
            after += c.currentTrophy;
        }
        // A coin reward adds twice its value to the coins and leaves trophies unchanged; a trophy
        // reward does the reverse.
        Assert.Equal(coins ? coin + value * 2 : coin, Save.currentCoin);
        Assert.Equal(coins ? trophies : trophies + value * 2, after);
    }

    [Fact]
    public void SecondAndThirdDaysOpenTwoWhiteChests()
    {
        DieWithDailyGoal(2);
        // Both chests pay trophies: the coin rows (0–4) of Gift_Box weigh nothing.
        for (int i = 0; i < 5; i++)
        {
            GameDesign.Instance._FileSkyDance_GiftBox._SheetGift_Box._propertyDetail[i].percent = 0;
        }
        Play.Run("click OnButtonOpenTreasure", "wait 0.5");
        Until(ChestReady);
        Assert.True(Hud.RewardTrophy.activeSelf);
        // Continuing after the first chest brings up the second chest rather than closing the
        // panel.
        Play.Run("click OnButtonTapTreasureContinue", "wait 0.6");
        Until(ChestReady);
        Assert.Equal("You Got", Hud.textTitle.text);
        // The shown coin total still includes the run's two unsaved coins.
        Assert.Equal((Save.currentCoin + 2).ToString("n0"), TopHud._this.coin.text);
        Play.Run("click OnButtonOpenTreasure", "wait 0.5");
        Until(ChestReady);
        string closed = Play.Run("click OnButtonTapTreasureContinue", "wait 1", "show");
        Assert.DoesNotContain("EffectTreasureBox", closed);
        Assert.DoesNotContain("textTitle", closed);
    }

    [Fact]
    public void GoldChestUnlocksASkinWhenEveryCharacterIsOwned()
    {
        DieWithDailyGoal(4);
        // Every character owned, each with five locked skins: far more skins than characters.
        foreach (SaveGame.CharacterShop c in Save.listCharacterShop)
        {
            c.state = SaveGame.CharacterShop.enumCharacterShopState.bough;
            // Every character is padded to six skins; the count below skips each character's first
            // skin.
            while (c.ListSkin.Count < 6)
            {
                c.ListSkin.Add(new SaveGame.SkinCharacter());
            }
        }
        Assert.Equal("You Unlocked", Hud.textTitle.text);
        string open = Play.Run("click OnButtonOpenTreasure", "wait 0.5");
        Until(ChestReady);
        open += Play.Run("show");
        // The skin pick must not throw, even though there are far more skins than characters.
        Assert.DoesNotContain("exception", open);
        Assert.Contains("PanelResult", open);
        string dir = Application.persistentDataPath;
        // The reward may or may not be a skin; the panel shown decides what the saved data must
        // contain.
        bool skin = Hud.PanelCharacter.gameObject.activeSelf;
        Play.Run("click OnButtonTapTreasureContinue", "wait 1");
        Assert.False(Hud.EffectTreasureBox.gameObject.activeSelf);
        Play.Load(dir);
        int unlocked = 0;
        foreach (SaveGame.CharacterShop c in Save.listCharacterShop)
        {
            foreach (SaveGame.SkinCharacter s in c.ListSkin.GetRange(1, c.ListSkin.Count - 1))
            {
                unlocked += s.state == SaveGame.SkinCharacter.enumSkinState.isLock ? 0 : 1;
            }
        }
        // Exactly one skin is unlocked if the skin panel was shown, and none otherwise.
        Assert.Equal(skin ? 1 : 0, unlocked);
    }

    [Fact]
    public void RatingPromptYesOpensTheStoreAndNoResetsTheCount()
    {
        Play.AfterTutorial();
        RunToDeath(7);
        // A count of 10 makes the prompt due after this 700-point run.
        Save.RatingState = 10;
        string dialog = Play.Run("click OnGameOverTapToContinue", "wait 0.6", "click OnButtonTapToSkip", "wait 1.5", "show");
        Assert.Contains("RatingDialogAnroidHud", dialog);
        Assert.Contains("open url: market://details?id=", Play.Run("click OnButtonRatingYes"));
        // Back from the store within 3 s of real time: the dialog stays.
        Assert.Contains("RatingDialogAnroidHud", Play.Run("pause", "wait 1", "resume", "wait 1", "show"));
        // Coming back this soon keeps the count, so the prompt can appear again.
        Assert.Equal(10, Save.RatingState);
        string no = Play.Run("click OnButtonRatingNo", "wait 1", "show");
        // "No" resets the count to zero and lets the flow go on to the challenge screen.
        Assert.Equal(0, Save.RatingState);
        Assert.DoesNotContain("RatingDialogAnroidHud", no);
        Assert.Contains("ChallengeHud", no);
    }

    [Fact]
    public void RatingYesAndMoreThanThreeSecondsAwayEndsThePrompts()
    {
        Play.AtMenu();
        string log = Play.Run("click OnButtonRatingYes", "pause", "wait 4", "resume", "wait 1");
        Assert.Contains("analytics: user_rate", log);
        // Being away for more than 3 s after "Yes" sets the count to -1, which ends the prompts.
        Assert.Equal(-1, Save.RatingState);
    }

    [Fact]
    public void RatingPromptNeedsAScoreOf700()
    {
        Play.AfterTutorial();
        RunToDeath(5);
        Save.RatingState = 10;
        Play.Run("click OnGameOverTapToContinue", "wait 0.6", "click OnButtonTapToSkip", "wait 1.5");
        // Five tricks give 500 points, below 700, so no prompt appears and the count stays at 10.
        Assert.True(MainCharacter._this.GetCurrentScore() < 700);
        Assert.False(Hud.RatingDialogAnroidHud.gameObject.activeSelf);
        Assert.Equal(10, Save.RatingState);
    }

    [Fact]
    public void ChallengeResultTicksTheQuestsAndMovesToTheNextGroup()
    {
        string dir = Play.AfterTutorial();
        // Quests 1 and 3 of the group were done in earlier runs; this run scores the 200 points.
        Assert.Contains("Score 200", MainCharacter._this.listQuestStatus[1].Text);
        foreach (int i in new[] { 0, 2 })
        {
            // Both the saved state and the live quest list are marked, so the result screen and
            // the save agree.
            Save.questState[i] = MainCharacter._this.listQuestStatus[i].state = SaveGame.enumQuestState.Complete;
        }
        // 500 points clears the 200-point quest, which completes the group.
        RunToDeath(5);
        Play.Run("click OnGameOverTapToContinue", "wait 0.6", "click OnButtonTapToSkip", "wait 1");
        Assert.True(Hud.ChallengeHud.gameObject.activeSelf);
        foreach (QuestHud row in Hud.QuestHudManagerChallenge.listQuestHud)
        {
            Assert.True(row.iconComplete.gameObject.activeInHierarchy);
        }
        string next = Play.Run("wait 3", "show");
        Assert.Equal(1, Save.currentQuestGroup);
        // The group index is zero-based, so group 1 is shown as level 2.
        Assert.Contains("ChallengeHudGroupQuestLevel: 2", next);
        Assert.Contains("ChallengeHudScoreMulti: " + SaveGame._this.GetNextMultiScore(), next);
        Assert.Contains("SkipRestartHud", Play.Run("click OnButtonChallengeTapToContinue", "wait 1.5", "show"));
        // Tapping on saves the new group with the run.
        Play.Run("wait 6");
        Play.Load(dir);
        Assert.Equal(1, Save.currentQuestGroup);
    }
}
