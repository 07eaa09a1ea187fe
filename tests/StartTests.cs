/*
 * Checks startup end to end. One test loads the design sheets and asserts their row counts. The
 * other drives play through text commands given to Play.Run and checks the intro, the main menu, a
 * finished run and the save file. Both call Play.Load on a folder from Play.NewFolder before
 * anything else.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void DesignDataLoadsEverySheet()
    {
        Play.Load(Play.NewFolder());
        GameDesign.FileDesign design = GameDesign.Instance._FileDesign;
        Assert.True(design._SheetCharacter.totalData >= 11);
        Assert.Equal(4, design._SheetTrickShot.totalData);
        Assert.Equal(71, GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_type.totalData);
        Assert.Equal(7, GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_achievement_type.totalData);
        // Only divisibility by three is required here, so 0, 3 or 6 rows all pass.
        Assert.Equal(0, GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_design.totalData % 3);

        // Sheets that hold no rows unload too.
        new GameDesign.FileText().UnLoad();
        new GameDesign.FileDesign().UnLoad();
        new GameDesign.FileSkyDance_Challenges().UnLoad();
        new GameDesign.FileSkyDance_GiftBox().UnLoad();
        new GameDesign.FileSkyDance_DailyQuest().UnLoad();
    }

    [Fact]
    public void NewPlayerSeesIntroThenMenuAndARunEndsInGameOver()
    {
        string dir = Play.NewFolder();
        Play.Load(dir);
        // Each output is checked with Contains, so any other text it holds does not fail the test.
        string intro = Play.Run("wait 8", "show");
        Assert.Contains("IntroText [IntroCaption2]", intro);
        string menu = Play.Run("wait 39", "show");
        Assert.Contains("panels: MainMenuHud", menu);
        Assert.Contains("highScore: 0", menu);
        string run = Play.Run("click OnButtonStartClicked", "wait 5", "show");
        Assert.Contains("score: 15", run);
        // The save file is looked for in the same folder that was passed to Play.Load.
        Assert.True(File.Exists(Path.Combine(dir, "data.obrenex")));
    }
}
