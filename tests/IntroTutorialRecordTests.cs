/*
 * Drives the scene with scripted input commands and checks the first-launch flow. The intro plays
 * once per save folder, and the back-key dialog shown during the intro leaves touch off. The
 * tutorial shows its hint panels in a fixed order and stores its completion. Record mode writes an
 * input file that a later force-play load replays. Play.Run returns the text the game printed, so
 * most checks search that text for panel names or runner positions.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class IntroTutorialRecordTests
{
    [Fact]
    public void IntroPlaysOnceForASave()
    {
        Play.AtMenu();
        // Once the menu has been reached, three more seconds on the same save must show only the
        // main menu, with no intro text coming back.
        string again = Play.Run("wait 3", "show");
        Assert.DoesNotContain("IntroText", again);
        Assert.Contains("panels: MainMenuHud", again);
    }

    [Fact]
    public void TheBackKeyDialogLeavesTheIntroWithoutTouch()
    {
        Play.Load(Play.NewFolder());
        // Escape opens the quit dialog about ten seconds into the intro; answering No must leave
        // intro mode on and touch still off.
        Play.Run("wait 10", "key Escape", "wait 1", "click OnButtonDialogAnroidBackKeyNo", "wait 1");
        Assert.False(TouchControl._this.IsCanTouch);
        Assert.True(HudManager._this.IsIntroMode);
    }

    [Fact]
    public void TutorialTeachesEachStepRefusesOtherInputAndIsSaved()
    {
        string dir = Play.NewFolder();
        Play.Load(dir);
        // The jump 8 s after Start comes before the tutorial asks for one. Only the last state
        // line, from the last "t=", is checked, and a runner still at height 1.0 shows the jump
        // was refused.
        string early = Play.Run("wait 47", "click OnButtonStartClicked", "wait 8", "jump", "wait 1");
        Assert.Contains("runner (0.0, 1.0,", early.Substring(early.LastIndexOf("t=")));
        // Each show prints the panels open at that moment; the waits are timed so every tutorial
        // step is answered by the input it asks for.
        string steps = Play.Run("wait 7", "show", "jump", "wait 5.6", "show", "jump", "wait 5.5", "show",
            "touch right", "wait 3", "release right", "wait 2.5", "show", "touch left", "wait 2", "release left",
            "wait 1", "show", "touch right", "wait 2", "release right", "wait 4", "show", "jump", "wait 6", "show",
            "wait 2", "show", "wait 16");
        // Searching from the previous hit proves the panels came in this order, not just that each
        // appeared somewhere.
        int at = 0;
        foreach (string panel in new[] { "TutorialHintJump", "TutorialHintJumpAgain", "TutorialMoveRight",
            "TutorialTurnLeftAtPlatform", "TutorialTurnRightAtPlatform", "TutorialCollectTrophy", "TutorialTrophyText",
            "TutorialComplete" })
        {
            at = steps.IndexOf("panels: " + panel, at);
            Assert.True(at >= 0, panel);
        }
        Assert.Equal(SaveGame.StateTutorial.Complete, SaveGame._this.dataSaveDetail.StateTutorial);

        // Reloading the same folder checks that completion was written to disk; a new run must
        // then start with no tutorial hint.
        Play.Load(dir);
        Assert.Equal(SaveGame.StateTutorial.Complete, SaveGame._this.dataSaveDetail.StateTutorial);
        string next = Play.Run("wait 3", "click OnButtonStartClicked", "wait 20", "show");
        Assert.False(TutorialControl._this.IsInTutorialState());
        Assert.DoesNotContain("TutorialHintJump", next);
    }

    [Fact]
    public void RecordModeWritesTheRunThatForcePlayReplays()
    {
        string project = Play.NewFolder();
        string design = Path.Combine(project, "Assets", "GamePlay", "Resources", "Design");
        Directory.CreateDirectory(design);
        File.Copy(Path.Combine(Scene.FolderWith("Assets", "GamePlay", "Resources"), "Assets", "GamePlay", "Resources", "Design", "GameDesign.bytes"),
            Path.Combine(design, "GameDesign.bytes"));
        // The recording lands under the working directory, as the File.Exists check shows. The
        // test therefore works in a new folder holding a copy of GameDesign.bytes, and finally
        // restores the directory so later tests are unaffected.
        string before = Directory.GetCurrentDirectory();
        try
        {
            Directory.SetCurrentDirectory(project);
            Play.Load(Play.NewFolder(), AutoPlayAction.enumDesignMode.ModeRecord);
            Play.Run("wait 2", "click OnButtonStartClicked", "wait 6", "touch left", "wait 0.5", "release left", "wait 1", "jump", "wait 12");
            Assert.True(File.Exists(Path.Combine(design, "recordPlay.txt")));
            // The jump's finger events come in separate physics steps: its release is recorded.
            Assert.Contains(AutoPlayAction._this.ListAutoPlayPosition, p => p.Action == AutoPlayAction.enumAutoPlayAction.jumpEnd);

            // A fresh save folder with the same working directory replays the recording. The x
            // near -3 comes from the recorded left touch.
            Play.Load(Play.NewFolder(), AutoPlayAction.enumDesignMode.ModeForcePlayRecord);
            string replay = Play.Run("wait 3", "show", "wait 9");
            Assert.True(AutoPlayAction._this.IsPlayingRecord());
            Assert.Contains("runner (-3.", replay);
            Assert.Contains("IntroText [IntroCaption", replay);
        }
        finally
        {
            Directory.SetCurrentDirectory(before);
        }
    }
}
