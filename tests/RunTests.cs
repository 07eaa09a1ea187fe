// The jobs of a run, played through the scene. The road of seed 1 after the tutorial is
// start, curve left (a mirrored right curve), canyon, obstacle, straight; seed 2 starts with
// obstacle, canyon.
using System.Linq;
using Obrenex.Unity.EditorHelper;
using Obrenex.Util;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests
{
    static MainCharacter Main
    {
        get { return MainCharacter._this; }
    }

    /// <summary>
    /// Returns the text of the Text component on the first scene object with exactly this name;
    /// First throws if there is none.
    /// </summary>
    static string TextOf(string name)
    {
        return EngineHost.AllObjects().First(go => go.name == name).GetComponent<Text>().text;
    }

    /// <summary>After the tutorial, a normal run from its start (seed 1 unless said).</summary>
    static string StartRun(int seed = 1)
    {
        string dir = Play.AfterTutorial();
        if (seed != 1)
        {
            Scene.Load(dir, seed, AutoPlayAction.enumDesignMode.ModeNormal);
        }
        return Play.Run("wait 2", "click OnButtonStartClicked");
    }

    /// <summary>Seed 1: the curve held, the first hint, the long jump onto the obstacle piece.</summary>
    static readonly string[] ToObstaclePiece =
    {
        "wait 8.95", "touch left", "wait 0.7", "release left", "wait 6", "jump",
    };

    [Fact]
    public void SteeringSlidesTheRunnerOnTheGroundAndInTheAir()
    {
        StartRun();
        // Half a second of left steering on the ground moves x to about -3.
        Play.Run("wait 4", "touch left", "wait 0.5", "release left");
        Assert.InRange(Main.transform.position.x, -3.5f, -2.5f);
        // Steering right during the jump brings x back near 0, so steering also works in the air.
        Play.Run("jump", "touch right", "wait 0.4", "release right");
        Assert.InRange(Main.transform.position.x, -1f, 0.5f);

        // A finger held on the left that slides into the right half still holds only the left,
        // so lifting it ends the steering.
        Play.Run("wait 1");
        EngineHost.TouchBegin(5, new Vector2(Screen.width * 0.25f, Screen.height * 0.5f));
        Play.Run("wait 0.3");
        EngineHost.TouchBegin(5, new Vector2(Screen.width * 0.75f, Screen.height * 0.5f));
        Play.Run("wait 0.3");
        EngineHost.TouchEnd(5);
        Play.Run("wait 0.1");
        // x is read 0.1 s after the lift and must not change over the next 0.5 s.
        float x = Main.transform.position.x;
        Play.Run("wait 0.5");
        Assert.Equal(x, Main.transform.position.x, 1);
    }

    [Fact]
    public void HeldCurveTurnsTheRunnerAndTheFirstHintWaitsForTheLongJump()
    {
        // The first four commands hold the curve, after which the runner faces 270 degrees of yaw.
        string output = StartRun() + Play.Run(ToObstaclePiece.Take(4).ToArray());
        Assert.Equal(270f, Main.transform.eulerAngles.y, 1);
        // Six seconds on, the long-jump hint has stopped time and the canyon dive bonus is on
        // screen.
        output += Play.Run("wait 6", "show");
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("TutorialHintHighJumpAll", output);
        // Rich-text size tags are stripped so the bonus text can be matched whole.
        Assert.Contains("+100 / Canyon Dive", output.Replace("<size=32>", "").Replace("</size>", ""));
        // Score gains are checked in units of the current multiplier: 4 to 6 of them 0.5 s after
        // the jump, and 32 to 34 after 1.5 s in all.
        float multiplier = SaveGame._this.GetCurrentMultiScore();
        double before = Main.GetCurrentScore();
        output += Play.Run("jump", "wait 0.5", "show");
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("+20 / Perfect Jump", output.Replace("<size=32>", "").Replace("</size>", ""));
        Assert.InRange(Main.GetCurrentScore() - before, 4 * multiplier, 6 * multiplier);
        Play.Run("wait 1");
        Assert.InRange(Main.GetCurrentScore() - before, 32 * multiplier, 34 * multiplier);
        // Landed on the obstacle piece: a piece is added ahead and the start piece is hidden.
        Play.Run("wait 1.5");
        // On landing the obstacle piece becomes current, the piece four spawn indexes ahead is
        // shown, and the start piece, index 0, is hidden.
        Assert.Equal("Road_Obstacle(Clone)", Main.CurrentRoad.name);
        RoadModel[] shown = EngineHost.AllObjects().Select(g => g.GetComponent<RoadModel>()).Where(r => r != null).Where(r => r.gameObject.activeInHierarchy).ToArray();
        Assert.Contains(shown, r => r._indexSpawn == Main.CurrentRoad._indexSpawn + 4);
        Assert.DoesNotContain(shown, r => r._indexSpawn == 0);
        Assert.DoesNotContain("exception", output);
    }

    [Fact]
    public void SegmentLevelRaisesTheSpeedOnLanding()
    {
        StartRun();
        Play.Run(ToObstaclePiece);
        // Three more jumps on seed 1's road reach a level-1 segment, and landing on it sets the
        // move speed to 14.
        Play.Run("wait 4.1", "jump", "wait 2.1", "jump", "wait 5.45", "jump", "wait 2.5");
        Assert.Equal(1, Main.CurrentRoad._levelSegment);
        Assert.Equal(14f, Main._currentSpeedMove);
    }

    [Fact]
    public void PressWhileFallingJumpsOnLanding()
    {
        StartRun();
        // 0.75 s after a jump the runner is falling. A press then gives upward speed within 0.4 s,
        // so the press is kept until landing.
        Play.Run("wait 4", "jump", "wait 0.75");
        Assert.True(Main._rigidbody.velocity.y < 0);
        Play.Run("jump", "wait 0.4");
        Assert.True(Main._rigidbody.velocity.y > 0);
    }

    [Fact]
    public void RunningOffTheCurveEndsTheRunAndTheBestIsSaved()
    {
        StartRun();
        // Ten seconds in, the runner is on the curve without having steered.
        Play.Run("wait 10");
        double distance = Main.GetCurrentDistance();
        string output = Play.Run("wait 1", "show");
        // One second adds 7 to 9 of distance, and the score equals distance times the multiplier.
        Assert.InRange(Main.GetCurrentDistance() - distance, 7, 9);
        Assert.Equal(Main.GetCurrentDistance() * SaveGame._this.GetCurrentMultiScore(), Main.GetCurrentScore());
        Assert.Contains("score: " + Main.GetCurrentScore().ToString("n0"), output);
        // Off the platform the death type is MissThePlatform and the text comes from that sheet,
        // with null rows skipped. The music has stopped.
        output += Play.Run("wait 6", "show");
        Assert.Equal(MainCharacter.enumTypeDie.MissThePlatform, Main.LastTypeDie);
        Assert.Contains(TextOf("GameOver1TextDie"), GameDesign.Instance._FileText._SheetDie_MissPlatform._propertyDetail.Where(p => p != null).Select(p => p.Text));
        Assert.False(SoundBackGroundManager._this._audioSource.isPlaying);
        // Back on the menu, the run's score is shown and saved as the best, formatted with
        // thousands separators, and its distance is saved as the best distance.
        output += Play.Run("wait 20", "show");
        Assert.Contains("panels: MainMenuHud", output);
        Assert.Equal(Main.GetCurrentScore().ToString("n0"), TextOf("highScore"));
        Assert.Equal(Main.GetCurrentScore(), SaveGame._this.dataSaveDetail.highScore);
        Assert.Equal(Main.GetCurrentDistance(), SaveGame._this.dataSaveDetail.bestDistance);
        Assert.DoesNotContain("exception", output);
    }

    [Fact]
    public void ObstacleHitsAndBeingStuckEndTheRunWithTheirText()
    {
        // Running into the obstacle of the obstacle piece.
        StartRun();
        Play.Run(ToObstaclePiece);
        // Running on without a jump hits the obstacle.
        Play.Run("wait 5");
        Assert.Equal(MainCharacter.enumTypeDie.HitObstacleWhenRun, Main.LastTypeDie);
        Assert.Contains(TextOf("GameOver1TextDie"), GameDesign.Instance._FileText._SheetDie_RunToRock._propertyDetail.Where(p => p != null).Select(p => p.Text));
        Assert.True(Main.transform.position.x > -140f);

        // A short jump just in front of it.
        StartRun();
        Play.Run(ToObstaclePiece);
        // A jump 4.6 s in is too short to clear it and counts as a short-jump hit.
        Play.Run("wait 4.6", "jump", "wait 1");
        Assert.Equal(MainCharacter.enumTypeDie.HitObstacleWhenShortJump, Main.LastTypeDie);
        Assert.Contains(TextOf("GameOver1TextDie"), GameDesign.Instance._FileText._SheetDie_HitWall._propertyDetail.Where(p => p != null).Select(p => p.Text));

        // Off the side of the piece into a rock: a fall counts as a long jump.
        StartRun();
        Play.Run(ToObstaclePiece);
        // Steering left off the piece drops the runner into a rock.
        Play.Run("wait 2", "touch left", "wait 1.5");
        Assert.Equal(MainCharacter.enumTypeDie.HitObstacleWhenLongJump, Main.LastTypeDie);
        Assert.Contains(TextOf("GameOver1TextDie"), GameDesign.Instance._FileText._SheetDie_HighJump._propertyDetail.Where(p => p != null).Select(p => p.Text));

        // Held by an untagged block: the stuck check ends the run as a run into a rock.
        StartRun();
        Play.Run("wait 4");
        GameObject block = new GameObject("Block");
        // Placed 3 units ahead and 1 up, and 8 by 4 in size, the block spans the runner's way.
        block.transform.position = Main.transform.position + new Vector3(0f, 1f, 3f);
        block.AddComponent<BoxCollider>().size = new Vector3(8f, 4f, 1f);
        Play.Run("wait 2.5");
        Assert.Equal(MainCharacter.enumTypeDie.HitObstacleWhenRun, Main.LastTypeDie);
    }

    [Fact]
    public void CoinsFlyInAndDoubleWithDoubleCoins()
    {
        // These same inputs are replayed for the double-coin run below, so its coin count can be
        // compared exactly.
        string[] run = ToObstaclePiece.Concat(new[] { "wait 4.1", "jump", "wait 1.5" }).ToArray();
        StartRun();
        string output = Play.Run(run);
        output += Play.Run("show");
        double coins = Main.GetCurrentCoin();
        // At least 10 coins are collected and the Coin Collector text appears. The coin total
        // shows 2,000 plus this run's coins.
        Assert.True(coins >= 10, output);
        Assert.Contains("Coin Collector", output);
        Assert.Equal((2000 + coins).ToString("n0"), TextOf("coin"));
        // The bursts of the coins eaten in the last 3 s play.
        ParticleSystem[] bursts = CoinEatingEffectManager._this.GetComponentsInChildren<ParticleSystem>()
            .Concat(CoinEatingEffectManager._this.Model.GetComponentsInChildren<ParticleSystem>()).ToArray();
        // Bursts are gathered from both the manager and its Model, and every one must still be
        // playing.
        Assert.NotEmpty(bursts);
        Assert.All(bursts, p => Assert.True(p.isPlaying));

        // A coin flying to the runner when its piece is taken away finishes its flight.
        CoinObstacle flying = EngineHost.AllObjects().Select(g => g.GetComponent<CoinObstacle>()).First(c => c != null && c.gameObject.activeInHierarchy);
        // OnCoinMagnus starts the coin's flight. Destroying its segment in the pool must not stop
        // it: the coin stays active, is gone 0.3 s later and has been added to the coins.
        flying.OnCoinMagnus();
        CoinPool._this.Destroy(flying._currentIndexSegment);
        Assert.True(flying.gameObject.activeSelf);
        Play.Run("wait 0.3");
        Assert.False(flying.gameObject.activeSelf);
        Assert.True(Main.GetCurrentCoin() > coins);

        // The double-coin product bought (the purchase itself is the shop's job).
        Play.AfterTutorial();
        // A fresh save after the tutorial with the double-coin flag set directly on the live
        // record.
        SaveGame._this.dataSaveDetail.isDoubleCoin = true;
        Play.Run("wait 2");
        Play.Run("click OnButtonStartClicked");
        Play.Run(run);
        // The same seed and inputs collect the same coins, so the count is exactly twice the first
        // one.
        Assert.Equal(2 * coins, Main.GetCurrentCoin());
    }

    [Fact]
    public void ALongJumpLandingWhileSteeringAfterTheCurveCountsFromThatSide()
    {
        StartRun();
        // The air steering that moves the body by its sideways speed.
        Main._typeControl = MainCharacter.enumCharacterTypeControl.ControlType3;
        Play.Run(ToObstaclePiece);
        // Heading along -x now: the runner's right is +z.
        Play.Run("wait 1.45", "touch right", "wait 0.45", "release right", "wait 8");
        Assert.Equal(0, SaveGame._this.dataSaveDetail.countLandingWhileDrivingLeft);
        Assert.Equal(1, SaveGame._this.dataSaveDetail.countLandingWhileDrivingRight);
    }

    [Fact]
    public void PerfectLandingShowsBullseye()
    {
        StartRun(2);
        // This jump lands on the canyon piece's mark, which shows Bullseye Landing.
        string output = Play.Run("wait 8", "touch left", "wait 0.5", "release left", "wait 3.5", "jump", "wait 2.5", "show");
        Assert.Contains("Bullseye Landing", output);
        Assert.Equal("Road_Canyon(Clone)", Main.CurrentRoad.name);
    }

    [Fact]
    public void TrophyAtItsTargetUnlocksTheCharacter()
    {
        StartRun();
        // Takes the live trophy on segment 5 and puts its character one trophy short of the price
        // in its design row.
        Trophy trophy = EngineHost.AllObjects().Select(g => g.GetComponent<Trophy>()).Where(t => t != null).First(t => t.gameObject.activeInHierarchy && t.SegmentIndex == 5);
        SaveGame.CharacterShop character = SaveGame._this.dataSaveDetail.listCharacterShop[trophy.CharacterIndex];
        GameDesign.FileDesign.SheetCharacter.PropertyDetail row = GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[trophy.CharacterIndex];
        character.currentTrophy = row.trophyBuy - 1;
        Play.Run(ToObstaclePiece);
        // The inputs reach segment 5 and take the trophy: the count reaches the price and the
        // character becomes bought.
        Play.Run("wait 4.1", "jump", "wait 2.1", "jump", "wait 5", "jump", "wait 2.8", "touch left", "wait 0.7", "release left", "wait 2");
        Assert.Equal(row.trophyBuy, character.currentTrophy);
        Assert.Equal(SaveGame.CharacterShop.enumCharacterShopState.bough, character.state);
        // Three seconds later the unlock panel shows the design name followed by " is Unlocked!".
        Play.Run("wait 3");
        Assert.Equal(row.name + " is Unlocked!", TextOf("TrophyHudCompleteText"));
        Assert.True(HudManager._this.TrophyHudComplete.gameObject.activeSelf);

        // A trophy flying to the runner when its piece is taken away is collected.
        Trophy flying = EngineHost.AllObjects().Select(g => g.GetComponent<Trophy>()).First(t => t != null && t.gameObject.activeInHierarchy);
        SaveGame.CharacterShop owner = SaveGame._this.dataSaveDetail.listCharacterShop[flying.CharacterIndex];
        int taken = owner.currentTrophy;
        // OnTakeTrophy starts the flight. Destroying the segment in TrophyManager leaves the
        // trophy active, and 0.5 s later its character has one more trophy.
        flying.OnTakeTrophy();
        TrophyManager._this.Destroy(flying.SegmentIndex);
        Assert.True(flying.gameObject.activeSelf);
        Play.Run("wait 0.5");
        Assert.Equal(taken + 1, owner.currentTrophy);
    }

    [Fact]
    public void PiecesShowOneTileModelAndMirrorAtTheirOwnWidth()
    {
        StartRun();
        Tile.TileInterface tile = EngineHost.AllObjects().Select(g => g.GetComponent<Tile.TileOne>()).First(t => t != null && t.gameObject.activeInHierarchy);
        // Over eight calls the returned model is each time the only active child, so every earlier
        // model has been hidden.
        for (int i = 0; i < 8; i++)
        {
            GameObject model = tile.InitPrefab();
            GameObject[] shown = Enumerable.Range(0, tile.transform.childCount).Select(c => tile.transform.GetChild(c).gameObject).Where(g => g.activeSelf).ToArray();
            Assert.Equal(new[] { model }, shown);
        }

        // A copy of the current road at twice the width. Init with eight spawn indexes must keep
        // the x scale at 2 in size, mirroring at least once by flipping its sign.
        RoadModel road = Object.Instantiate(Main.CurrentRoad);
        road.transform.localScale = new Vector3(2f, 1f, 1f);
        road.FirstInit();
        float[] widths = Enumerable.Range(0, 8).Select(i =>
        {
            road.Init(true, false, 0, 100 + i, 0, Vector3.zero);
            return road.transform.localScale.x;
        }).ToArray();
        Assert.All(widths, w => Assert.Equal(2f, Mathf.Abs(w)));
        Assert.Contains(-2f, widths);
    }

    [Fact]
    public void MusicAndSoundFollowTheSettings()
    {
        Play.AfterTutorial();
        Play.Run("wait 2");
        AudioSource music = SoundBackGroundManager._this._audioSource;
        // The menu plays its own music clip, and starting a run switches to the gameplay clip.
        Assert.Same(SoundBackGroundManager._this._musicMainMenu, music.clip);
        Play.Run("click OnButtonMusicClicked", "click OnButtonSoundClicked", "click OnButtonStartClicked", "wait 4", "jump");
        Assert.Same(SoundBackGroundManager._this._musicGamePlay, music.clip);
        // Muting does not stop the sources: the music and the jump sound both play while muted.
        Assert.True(music.isPlaying && music.mute);
        Assert.True(CharacterSoundPlay._this.Jump.isPlaying && CharacterSoundPlay._this.Jump.mute);
    }

    [Fact]
    public void SlowFramesLowerTheQualityOneStep()
    {
        StartRun();
        int level = QualitySettings.GetQualityLevel();
        // 22 s of frames 0.05 s apart, 20 per second, must lower the quality by exactly one level,
        // not more.
        EngineHost.Run(22f, 0.05f);
        Assert.Equal(level - 1, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void RandomIndexesComeOnceEach()
    {
        RandomNumObjectInList random = new RandomNumObjectInList(5);
        // Five indexes come once each, in some order.
        int[] got = Enumerable.Range(0, 5).Select(i => random.GetNextIndexObjectRandom()).ToArray();
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, got.OrderBy(i => i));
        // The sixth call returns -1.
        Assert.Equal(-1, random.GetNextIndexObjectRandom());
    }

    static T Placed<T>() where T : Component
    {
        // Loads a fresh scene and adds T to a new object at (10, 0, 0) turned 90 degrees about y.
        // The turn maps local +x to world -z and local +z to world +x, which the expected values
        // below use.
        Play.Load(Play.NewFolder());
        GameObject go = new GameObject("Helper");
        go.transform.position = new Vector3(10f, 0f, 0f);
        go.transform.eulerAngles = new Vector3(0f, 90f, 0f);
        return go.AddComponent<T>();
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Compares positions to within 0.001 and prints both on failure.
        Assert.True(Vector3.Distance(expected, actual) < 0.001f, expected + " != " + actual);
    }

    [Fact]
    public void BezierGivesPointsAndTangents()
    {
        // Quadratic through (0,0), (1,1) and (2,0) at t = 0.5: 0.25 p0 + 0.5 p1 + 0.25 p2 = (1,
        // 0.5). The derivative 2(1-t)(p1-p0) + 2t(p2-p1) gives (1,1) + (1,-1) = (2, 0).
        Near(new Vector3(1f, 0.5f, 0f), Bezier.GetPoint(Vector3.zero, new Vector3(1f, 1f, 0f), new Vector3(2f, 0f, 0f), 0.5f));
        Near(new Vector3(2f, 0f, 0f), Bezier.GetFirstDerivative(Vector3.zero, new Vector3(1f, 1f, 0f), new Vector3(2f, 0f, 0f), 0.5f));
        // The cubic at t = 2 returns p3, so t is held to 1; at t = 0 the derivative is 3(p1 - p0)
        // = (3, 0, 0).
        Near(new Vector3(3f, 0f, 0f), Bezier.GetPoint(Vector3.zero, Vector3.right, 2f * Vector3.right, 3f * Vector3.right, 2f));
        Near(new Vector3(3f, 0f, 0f), Bezier.GetFirstDerivative(Vector3.zero, Vector3.right, 2f * Vector3.right, 3f * Vector3.right, 0f));
    }

    [Fact]
    public void BezierCurveIsInWorldSpace()
    {
        BezierCurve curve = Placed<BezierCurve>();
        curve.Reset();
        // After Reset the midpoint is local (2.5, 0, 0) and the velocity (3, 0, 0). The turn sends
        // both along -z, and the point is also moved 10 in x.
        Near(new Vector3(10f, 0f, -2.5f), curve.GetPoint(0.5f));
        Near(new Vector3(0f, 0f, -3f), curve.GetVelocity(0.5f));
        Near(new Vector3(0f, 0f, -1f), curve.GetDirection(0.5f));
    }

    [Fact]
    public void BezierQuadraticIsInWorldSpace()
    {
        BezierQuadratic curve = Placed<BezierQuadratic>();
        curve.Reset();
        // The quadratic's midpoint is local (2, 0, 0) and its velocity (2, 0, 0), turned to -z in
        // the same way.
        Near(new Vector3(10f, 0f, -2f), curve.GetPoint(0.5f));
        Near(new Vector3(0f, 0f, -2f), curve.GetVelocity(0.5f));
        Near(new Vector3(0f, 0f, -1f), curve.GetDirection(0.5f));
    }

    [Fact]
    public void LinePointsStayOnTheSegment()
    {
        Line line = Placed<Line>();
        line._start = Vector3.zero;
        line._end = new Vector3(0f, 0f, 4f);
        // The local midpoint (0, 0, 2) maps to world (12, 0, 0); t = 3 gives the end point, so t
        // is held to 1.
        Near(new Vector3(12f, 0f, 0f), line.GetPoint(0.5f));
        Near(new Vector3(14f, 0f, 0f), line.GetPoint(3f));
    }

    [Fact]
    public void PathCurveHelperFollowsCurveThenLine()
    {
        PathCurveHelper path = Placed<PathCurveHelper>();
        path.Reset();
        // Up to t = 1 the path is the curve (local x 2.5 at t = 0.5). From 1 to 2 it is a line
        // (4.5 at t = 1.5), and t = 3 gives the line's end at 5.
        Near(new Vector3(10f, 0f, -2.5f), path.GetPoint(0.5f));
        Near(new Vector3(10f, 0f, -4.5f), path.GetPoint(1.5f));
        Near(new Vector3(10f, 0f, -5f), path.GetPoint(3f));
        Near(new Vector3(0f, 0f, -1f), path.GetDirection(0.5f));
    }
}
