// The host's part of the world that a Unity project keeps in prefabs and assets: the road pieces
// and the segment configs that list them (the tutorial road among them), coins, trophies,
// high-jump hints, the effect and sound objects the managers clone, the character models with
// their animator data, the items of the character screens and the sprites loaded by path.
// Plain shapes and plausible sizes only; no game rule lives here.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class World
{
    // Every road piece lies along its own +Z from its origin, 8 m wide, its ground top at y = 0;
    // the next piece starts at its EndMarker. Pieces that end in a high-jump zone leave a gap.
    const float HalfWidth = 4f;
    const float GroundDepth = 1f;
    const float MissTop = -10f;
    const float Gap = 10f;
    const float ZoneLength = 13f;
    const float Length = 60f;

    // The box of a curve's begin trigger, ending just past the start of the arc: the runner
    // leaves it as the turn begins and never comes back through it, even on a tight curve.
    static readonly Vector3 BeginMin = new Vector3(-HalfWidth - 1f, 0f, -1.5f);
    static readonly Vector3 BeginMax = new Vector3(HalfWidth + 1f, 4f, 0.5f);

    // Rows of the Character sheet in Design/GameDesign.bytes (one trophy mesh each); models and
    // sprites are registered for more characters than that.
    const int CharacterRows = 12;
    const int Characters = 20;
    const int Skins = 6;

    sealed class Piece
    {
        public GameObject Root;
        public readonly List<GroupCoinObstacle> Coins = new List<GroupCoinObstacle>();
        public readonly List<HighJumpHint> Hints = new List<HighJumpHint>();
        public readonly List<GameObject> Trophies = new List<GameObject>();
        public Vector3 EndPosition;
        public float EndYaw;
    }

    /// <summary>Builds the prefabs and assets and sets them on the scene's managers.</summary>
    public static void Build(Func<Type, Component> manager)
    {
        BuildRoads(manager);
        BuildPools(manager);
        BuildEffects(manager);
        BuildSounds((CharacterSoundPlay)manager(typeof(CharacterSoundPlay)));
        BuildCharacterScreens(manager);
        BuildCharacterModels();
        RegisterSprites();
    }

    // ---------------------------------------------------------------- road pieces and segments

    static void BuildRoads(Func<Type, Component> manager)
    {
        _rock = RockModel();
        _sandFall = SandFallModel();
        RoadModel start = Finish(StartPiece("Road_Start"));
        RoadModel straight = Finish(StraightPiece("Road_Straight"));
        RoadModel obstacle = Finish(ObstaclePiece());
        RoadModel canyon = Finish(CanyonPiece());
        RoadModel curveRight = Finish(CurvePiece("Road_CurveRight", true, 8f, 16f, 24f));
        RoadModel curveLeft = Finish(CurvePiece("Road_CurveLeft", false, 8f, 16f, 24f));

        SegmentManager segments = (SegmentManager)manager(typeof(SegmentManager));
        segments._roadBegin = start;
        segments._roadRevive = Finish(StartPiece("Road_Revive"));
        segments.CachedRoadSpawn = 5;
        // SegmentManager.Init destroys the children of its object, so the configs are assets.
        segments.SegmentConfig = Config("SegmentIntro", 12f, false,
            new RoadModel[] { straight, straight, canyon, obstacle, straight }, 5);
        segments.SegmentTutorial = Config("SegmentTutorial", 12f, false, TutorialRoad(), 7);
        RoadModel[] normal = { straight, obstacle, canyon, curveRight, curveLeft };
        segments._listSegment = new List<SegmentConfig>
        {
            Config("Segment1", 12f, true, normal, 4),
            Config("Segment2", 14f, true, normal, 5),
            Config("Segment3", 16f, true, normal, 5),
            Config("Segment4", 18f, true, normal, 5),
        };

        // The tile table that SegmentManager.Awake reads from its own object.
        Tile.TileInterface tiles = segments.gameObject.AddComponent<Tile.TileInterface>();
        string[] names =
        {
            "TileBend", "TileHalfOne", "TileHalfTwo", "TileHalfThree", "TileHalfFour", "TileHalfFive",
            "TileHalfConect", "TileHalfHead", "TileHead", "TileOne", "TileThree", "TileTwo", "TileFour",
            "TileFive", "TilePortal",
        };
        tiles._listTile = new Tile.TileInterface.TileDetail[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            tiles._listTile[i] = new Tile.TileInterface.TileDetail();
            tiles._listTile[i].Name = names[i];
            tiles._listTile[i].ListModel = new GameObject[] { Model("Tile_" + names[i] + "_A"), Model("Tile_" + names[i] + "_B") };
        }

        ((CameraControl)manager(typeof(CameraControl))).roadModelBegin = start;
    }

    /// <summary>Physics numbers per segment, for the runner's Rigidbody of mass 1 and no drag.
    /// Forces from these numbers are added with ForceMode.Force over one 0.02 s step, so a jump
    /// force F gives F * 0.02 m/s up and a gravity force G, applied as G * deltaTime, adds
    /// G * 0.02 m/s² while falling.</summary>
    static SegmentConfig Config(string name, float speed, bool random, RoadModel[] roads, int take)
    {
        SegmentConfig c = EngineHost.NewAsset(name).AddComponent<SegmentConfig>();
        c._listRoadTake = new List<RoadModel>(roads);
        c.RoadTake = take;
        c.IsTakeRandomRoad = random;
        c.SpeedMove = speed;
        c.AccelerationSpeed = 6f + (speed - 12f) * 0.25f;
        c.AccelerationSpeedMoveOnAir = 7f + (speed - 12f) * 0.25f;
        c.AccelerationSpeedOnAir = 600f;
        c.AccelerationSpeedOnAirMax = 8f;
        c.MultiplyOnAirSpeed = 1.1f;
        c.MultiplyOnAirShortJumpSpeed = 1f;
        c.JumpForce = 600f;
        c.JumpForceShortJump = 350f;
        c.JumpPushForce = 0f;
        c.ForceGravity = 750f;
        c.ForceGravityShortJump = 1000f;
        // The landing push would stay on as forward velocity: the stand-in has no ground friction.
        c.ForceSpeedWhenToGround = 0f;
        c.TimeOnAirBeforeDie = 3.5f;
        return c;
    }

    static Piece NewPiece(string name)
    {
        Piece p = new Piece();
        p.Root = EngineHost.NewAsset(name);
        p.Root.AddComponent<RoadModel>();
        return p;
    }

    static RoadModel Finish(Piece p)
    {
        GameObject marker = Child(p.Root, "EndMarker", p.EndPosition);
        marker.transform.localEulerAngles = new Vector3(0f, p.EndYaw, 0f);
        marker.tag = "endMarker";
        BoxCollider box = marker.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0f, 4f, 0f);
        box.size = new Vector3(HalfWidth * 2f + 2f, 8f, 1f);
        EndMarker end = marker.AddComponent<EndMarker>();
        RoadModel road = p.Root.GetComponent<RoadModel>();
        road._endMarkerDesign = end;
        road._endMarker = new EndMarker[] { end };
        road._listGroupCoinObstacle = p.Coins.ToArray();
        road._listHighJumpHint = p.Hints.ToArray();
        road.ListTrophyPosition = p.Trophies.ToArray();
        return road;
    }

    /// <summary>A straight piece from z0 to length, and its end marker past the gap.</summary>
    static Piece Straight(string name, float z0, float length, float gap)
    {
        Piece p = NewPiece(name);
        Ground(p, "Ground", -HalfWidth, HalfWidth, z0, length);
        Miss(p, -HalfWidth, HalfWidth, z0, length + gap);
        p.EndPosition = new Vector3(0f, 0f, length + gap);
        return p;
    }

    static Piece StartPiece(string name)
    {
        return Straight(name, -20f, 80f, 0f);
    }

    static Piece StraightPiece(string name)
    {
        Piece p = Straight(name, 0f, Length, Gap);
        JumpZone(p, true);
        Coins(p, "CoinsLine", new Vector3(0f, 1f, 10f), new Vector3(0f, 0f, 2f), 9, false);
        GroupCoinObstacle zigzag = Coins(p, "CoinsZigzag", new Vector3(-2f, 1f, 12f), new Vector3(0f, 0f, 3f), 7, false);
        for (int i = 1; i < zigzag.transform.childCount; i += 2)
        {
            zigzag.transform.GetChild(i).localPosition += new Vector3(4f, 0f, 0f);
        }
        Coins(p, "CoinsGold", new Vector3(2f, 1f, 14f), new Vector3(0f, 0f, 3f), 6, true);
        TrophySlots(p, new Vector3(0f, 1f, 35f), new Vector3(-2f, 1f, 20f), new Vector3(2f, 1f, 25f));
        Child(p.Root, "TileOne", new Vector3(-6f, 0f, 30f)).AddComponent<Tile.TileOne>();
        Child(p.Root, "TileTwo", new Vector3(6f, 0f, 10f)).AddComponent<Tile.TileTwo>();
        Decoration(p, new Vector3(6f, -2f, 40f));
        return p;
    }

    static Piece ObstaclePiece()
    {
        Piece p = Straight("Road_Obstacle", 0f, Length, Gap);
        JumpZone(p, true);
        Box(p.Root, "Obstacle", "Obstacle", new Vector3(-1.5f, 0f, 38f), new Vector3(1.5f, 1.2f, 39f), false)
            .gameObject.AddComponent<MeshRenderer>();
        Coins(p, "CoinsAround", new Vector3(-2.5f, 1f, 30f), new Vector3(0f, 0f, 2f), 8, false);
        Coins(p, "CoinsOver", new Vector3(0f, 2.5f, 35f), new Vector3(0f, 0f, 1.5f), 5, true);
        TrophySlots(p, new Vector3(2.5f, 1f, 20f), new Vector3(0f, 1f, 10f));
        ObstacleModel(p, new Vector3(8f, -1f, 38f));
        ObstacleModel(p, new Vector3(-8f, -1f, 20f));
        return p;
    }

    static Piece CanyonPiece()
    {
        Piece p = Straight("Road_Canyon", 0f, Length, Gap);
        JumpZone(p, true);
        // Where a long jump from the piece before lands; found by a ray 5 m down from the runner.
        Box(p.Root, "PerfectLanding", "TrickshotsPerfectLanding", new Vector3(-HalfWidth, -0.3f, 4f), new Vector3(HalfWidth, 0f, 14f), true);
        Box(p.Root, "Canyon", "TrickshotsPassThroughCanyon", new Vector3(-HalfWidth, 0f, 28f), new Vector3(HalfWidth, 5f, 30f), true);
        Box(p.Root, "SandFall", "SandFallColide", new Vector3(-HalfWidth, 0f, 44f), new Vector3(HalfWidth, 5f, 46f), true);
        ObstacleModel(p, new Vector3(6f, 0f, 29f));
        ObstacleModel(p, new Vector3(-6f, 0f, 29f));
        Decoration(p, new Vector3(0f, 6f, 45f));
        Coins(p, "CoinsLine", new Vector3(0f, 1f, 16f), new Vector3(0f, 0f, 2f), 7, false);
        Coins(p, "CoinsSide", new Vector3(-2f, 1f, 32f), new Vector3(0f, 0f, 2f), 6, true);
        TrophySlots(p, new Vector3(0f, 1f, 38f));
        return p;
    }

    /// <summary>A 90° curve piece to the side t. RoadModel.Init mirrors pieces at random (X scale
    /// -1): PathModelCurve.InitValue then swaps the turn, and the EndMarker's yaw, which does not
    /// follow the mirror, makes SegmentManager turn the next piece round. The children of the
    /// curve stay unrotated, as the mirror needs.</summary>
    static Piece CurvePiece(string name, bool turnRight, float radius, float entry, float exit)
    {
        float t = turnRight ? 1f : -1f;
        Piece p = NewPiece(name);
        float cornerZ = entry + radius;
        float endX = t * (radius + exit);
        Ground(p, "GroundEntry", -HalfWidth, HalfWidth, 0f, cornerZ + HalfWidth);
        Ground(p, "GroundExit", -t * HalfWidth, endX, cornerZ - HalfWidth, cornerZ + HalfWidth);
        Miss(p, Math.Min(-HalfWidth, endX), Math.Max(HalfWidth, endX), 0f, cornerZ + HalfWidth);

        GameObject curve = Child(p.Root, "PathCurve", new Vector3(0f, 0f, entry));
        PathModelCurve path = curve.AddComponent<PathModelCurve>();
        path._typeTurn = t > 0f ? PathModelCurve.enumTypeTurn.TurnRight : PathModelCurve.enumTypeTurn.TurnLeft;
        path._beginCurve = Box(curve, "BeginCurve", "beginCurve", BeginMin, BeginMax, true).gameObject;
        // The arc is measured from the centre's own local x along the curve's right, so the
        // centre sits at +radius under a pivot that puts it on the turn side.
        GameObject pivot = Child(curve, "CenterPivot", new Vector3((t - 1f) * radius, 0f, 0f));
        path._circleCenter = Child(pivot, "CircleCenter", new Vector3(radius, 0f, 0f)).transform;
        path._endCurve = Child(curve, "EndCurve", new Vector3(t * radius, 0f, radius));

        Coins(p, "CoinsEntry", new Vector3(0f, 1f, 4f), new Vector3(0f, 0f, 2f), 5, false);
        Coins(p, "CoinsExit", new Vector3(t * (radius + 6f), 1f, cornerZ), new Vector3(t * 2f, 0f, 0f), 6, false);
        TrophySlots(p, new Vector3(t * (radius + 14f), 1f, cornerZ));
        Child(p.Root, "TileBend", new Vector3(-t * (HalfWidth + 3f), 0f, cornerZ + 6f)).AddComponent<Tile.TileBend>();
        p.EndPosition = new Vector3(endX, 0f, cornerZ);
        p.EndYaw = t * 90f;
        return p;
    }

    /// <summary>The tutorial road, in the order of the steps (TutorialControl advances
    /// Jump1, Jump2, MoveRight, TurnLeftAtPlatform, TurnRightAtPlatform, Jump3, TrophyText,
    /// Complete). Between Jump2 and Jump3 the tutorial refuses jumps, so those pieces join
    /// without a gap; the last piece is long enough to run on through the Complete banner and
    /// the camera's closing shot.</summary>
    static RoadModel[] TutorialRoad()
    {
        Piece jump1 = Straight("Tut_Jump1", 0f, Length, Gap);
        JumpZone(jump1, false);
        Tutorial(jump1.Root, SaveGame.StateTutorial.Jump1, 50f);
        Coins(jump1, "Coins", new Vector3(0f, 1f, 10f), new Vector3(0f, 0f, 2f), 8, false);

        Piece jump2 = Straight("Tut_Jump2", 0f, Length, Gap);
        JumpZone(jump2, false);
        Tutorial(jump2.Root, SaveGame.StateTutorial.Jump2, 50f);
        Coins(jump2, "Coins", new Vector3(0f, 1f, 10f), new Vector3(0f, 0f, 2f), 8, false);

        Piece moveRight = Straight("Tut_MoveRight", 0f, Length, 0f);
        Tutorial(moveRight.Root, SaveGame.StateTutorial.MoveRight, 10f);
        TutorialBox(moveRight.Root, SaveGame.StateTutorial.MoveRightEnd, new Vector3(0.8f, 0f, 12f), new Vector3(HalfWidth + 0.5f, 4f, 58f));
        Coins(moveRight, "Coins", new Vector3(2.5f, 1f, 20f), new Vector3(0f, 0f, 2f), 10, false);

        // A tight radius: the turn steps hold the side for 0.3 s only, and the curve must be past
        // MainCharacter.TimeToAutoPass (0.8 of it) by then to finish on its own.
        Piece turnLeft = CurvePiece("Tut_TurnLeft", false, 3f, 12f, 20f);
        TutorialTurn(turnLeft, SaveGame.StateTutorial.TurnLeftAtPlatform);
        Piece turnRight = CurvePiece("Tut_TurnRight", true, 3f, 12f, 20f);
        TutorialTurn(turnRight, SaveGame.StateTutorial.TurnRightAtPlatform);

        Piece jump3 = Straight("Tut_Jump3", 0f, Length, Gap);
        JumpZone(jump3, false);
        Tutorial(jump3.Root, SaveGame.StateTutorial.Jump3, 50f);

        Piece end = Straight("Tut_End", 0f, 170f, 0f);
        TrophySlots(end, new Vector3(1f, 1f, 25f));
        Tutorial(end.Root, SaveGame.StateTutorial.TrophyText, 32f);
        Tutorial(end.Root, SaveGame.StateTutorial.Complete, 60f);
        Coins(end, "Coins", new Vector3(0f, 1f, 70f), new Vector3(0f, 0f, 2f), 10, false);

        return new RoadModel[]
        {
            Finish(jump1), Finish(jump2), Finish(moveRight), Finish(turnLeft), Finish(turnRight),
            Finish(jump3), Finish(end),
        };
    }

    /// <summary>The turn step's trigger, on the same box as the curve's begin trigger so both
    /// are entered in the same physics step.</summary>
    static void TutorialTurn(Piece p, SaveGame.StateTutorial state)
    {
        GameObject curve = p.Root.GetComponentInChildren<PathModelCurve>(true).gameObject;
        p.Trophies.Clear();
        TutorialBox(curve, state, BeginMin, BeginMax);
    }

    static void Tutorial(GameObject parent, SaveGame.StateTutorial state, float z)
    {
        TutorialBox(parent, state, new Vector3(-HalfWidth - 1f, 0f, z), new Vector3(HalfWidth + 1f, 4f, z + 1f));
    }

    static void TutorialBox(GameObject parent, SaveGame.StateTutorial state, Vector3 min, Vector3 max)
    {
        BoxCollider box = Box(parent, "Tutorial" + state, "TutorialEvent", min, max, true);
        box.gameObject.AddComponent<TutorialEvent>().StateTutorial = state;
    }

    /// <summary>A ground box tagged Ground with its PathModel, the top at y = 0.</summary>
    static void Ground(Piece p, string name, float x0, float x1, float z0, float z1)
    {
        BoxCollider box = Box(p.Root, name, "Ground", new Vector3(x0, -GroundDepth, z0), new Vector3(x1, 0f, z1), false);
        box.gameObject.AddComponent<PathModel>();
        box.gameObject.AddComponent<MeshRenderer>();
    }

    /// <summary>The flat trigger under the piece and its gap that ends a run that falls off.</summary>
    static void Miss(Piece p, float x0, float x1, float z0, float z1)
    {
        Box(p.Root, "EventMissPlatform", "EventMissPlatform", new Vector3(x0 - 12f, MissTop - 4f, z0 - 6f), new Vector3(x1 + 12f, MissTop, z1 + 6f), true);
    }

    /// <summary>The high-jump zone over the last metres of a straight piece, with its hint.</summary>
    static void JumpZone(Piece p, bool hint)
    {
        BoxCollider zone = Box(p.Root, "HighJumpZone", "highJumpObstacle", new Vector3(-HalfWidth - 1f, 0f, Length - ZoneLength), new Vector3(HalfWidth + 1f, 8f, Length), true);
        zone.gameObject.AddComponent<JumpObstacle>()._pointForce = Vector3.up;
        if (hint)
        {
            p.Hints.Add(Child(p.Root, "HighJumpHint", new Vector3(0f, 0f, Length - ZoneLength + 5f)).AddComponent<HighJumpHint>());
        }
    }

    /// <summary>A coin group: one coin spot per direct child.</summary>
    static GroupCoinObstacle Coins(Piece p, string name, Vector3 first, Vector3 step, int count, bool gold)
    {
        GroupCoinObstacle group = Child(p.Root, name, Vector3.zero).AddComponent<GroupCoinObstacle>();
        group.IsEnableTrickShotGold = gold;
        for (int i = 0; i < count; i++)
        {
            Child(group.gameObject, "Coin" + i, first + step * i);
        }
        p.Coins.Add(group);
        return group;
    }

    static void TrophySlots(Piece p, params Vector3[] positions)
    {
        for (int i = 0; i < positions.Length; i++)
        {
            p.Trophies.Add(Child(p.Root, "TrophyPosition" + i, positions[i]));
        }
    }

    /// <summary>A rock beside the road, spawned by ObstacleGenModel with its collider.</summary>
    static void ObstacleModel(Piece p, Vector3 position)
    {
        ObstacleGenModel gen = Child(p.Root, "ObstacleGen", position).AddComponent<ObstacleGenModel>();
        gen.ModelGen = _rock;
        gen.IsUseColider = true;
    }

    /// <summary>A sand-fall decoration with its sound, spawned by ObstacleGenModelParticalSystem.</summary>
    static void Decoration(Piece p, Vector3 position)
    {
        ObstacleGenModelParticalSystem gen = Child(p.Root, "DecorationGen", position).AddComponent<ObstacleGenModelParticalSystem>();
        gen.ModelGen = _sandFall;
        gen.Scale = new Vector3(1.5f, 1.5f, 1.5f);
    }

    // Made anew by each Build: a new scene empties the world.
    static GameObject _rock;
    static GameObject _sandFall;

    static GameObject RockModel()
    {
        GameObject rock = Model("Rock");
        GameObject shape = Child(rock, "RockCollider", new Vector3(0f, 1f, 0f));
        shape.tag = "Obstacle";
        shape.AddComponent<MeshCollider>().meshSize = new Vector3(2f, 2f, 2f);
        return rock;
    }

    static GameObject SandFallModel()
    {
        GameObject sand = EngineHost.NewAsset("SandFall");
        AudioSource audio = sand.AddComponent<AudioSource>();
        audio.clip = Clip("sand_fall", 3f);
        audio.loop = true;
        sand.AddComponent<ParticleSystem>().loop = true;
        return sand;
    }

    // ---------------------------------------------------------------- coins, trophies, hints

    static void BuildPools(Func<Type, Component> manager)
    {
        GameObject coin = EngineHost.NewAsset("Coin");
        coin.AddComponent<MeshFilter>();
        coin.AddComponent<MeshRenderer>();
        CoinObstacle coinObstacle = coin.AddComponent<CoinObstacle>();
        GameObject magnus = Child(coin, "Magnus", Vector3.zero);
        magnus.tag = "coinMagnus";
        SphereCollider sphere = magnus.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = 0.75f;
        coinObstacle.MagnusColide = sphere;
        ((CoinPool)manager(typeof(CoinPool)))._coinModel = coinObstacle;

        GameObject hint = EngineHost.NewAsset("HighJumpHint");
        hint.tag = "hintHighJump";
        BoxCollider hintBox = hint.AddComponent<BoxCollider>();
        hintBox.isTrigger = true;
        hintBox.center = new Vector3(0f, 3f, 0f);
        hintBox.size = new Vector3(HalfWidth * 2f + 2f, 6f, 8f);
        Child(hint, "Arrow", new Vector3(0f, 0.1f, 0f)).AddComponent<MeshRenderer>();
        ((HighJumpHintPool)manager(typeof(HighJumpHintPool)))._highJumpHintModel = hint.AddComponent<HighJumpHintModel>();

        GameObject trophy = EngineHost.NewAsset("Trophy");
        trophy.tag = "Trophy";
        BoxCollider trophyBox = trophy.AddComponent<BoxCollider>();
        trophyBox.isTrigger = true;
        trophyBox.size = new Vector3(3f, 3f, 3f);
        Trophy trophyComponent = trophy.AddComponent<Trophy>();
        trophyComponent.MeshFillter = trophy.AddComponent<MeshFilter>();
        trophy.AddComponent<MeshRenderer>();
        TrophyManager trophies = (TrophyManager)manager(typeof(TrophyManager));
        trophies.TrophyObject = trophyComponent;
        trophies.ShowDebug = false;
        trophies.ListMeshTrophy = new List<Mesh>();
        for (int i = 0; i < CharacterRows; i++)
        {
            Mesh mesh = new Mesh();
            mesh.name = "Trophy_" + (i + 1);
            trophies.ListMeshTrophy.Add(mesh);
        }
    }

    // ---------------------------------------------------------------- effects

    static void BuildEffects(Func<Type, Component> manager)
    {
        // The pools take their first element from the manager's first child and clone the rest.
        ParticalCloudSmokeManager clouds = (ParticalCloudSmokeManager)manager(typeof(ParticalCloudSmokeManager));
        clouds._model = CloudSmoke(EngineHost.NewAsset("CloudSmoke"));
        GameObject firstCloud = Child(clouds.gameObject, "CloudSmoke", Vector3.zero);
        firstCloud.transform.SetAsFirstSibling();
        CloudSmoke(firstCloud);

        ParticalFootManager feet = (ParticalFootManager)manager(typeof(ParticalFootManager));
        feet._model = FootDust(EngineHost.NewAsset("FootDust"));
        GameObject firstFoot = Child(feet.gameObject, "FootDust", Vector3.zero);
        firstFoot.transform.SetAsFirstSibling();
        FootDust(firstFoot);

        EffectFlyingCoin flying = (EffectFlyingCoin)manager(typeof(EffectFlyingCoin));
        flying.Model = Ui(flying.gameObject, "FlyingCoin");
        flying.Model.AddComponent<ParticleSystem>().duration = 0.75f;

        CoinEatingEffectManager eating = (CoinEatingEffectManager)manager(typeof(CoinEatingEffectManager));
        eating.Model = Ui(eating.gameObject, "CoinEating");
        Ui(eating.Model, "Sparkle").AddComponent<ParticleSystem>();
        Ui(eating.Model, "Ring").AddComponent<ParticleSystem>();
    }

    static ParticalCloudSmoke CloudSmoke(GameObject go)
    {
        ParticleSystem particle = go.AddComponent<ParticleSystem>();
        particle.duration = 4f;
        ParticalCloudSmoke cloud = go.AddComponent<ParticalCloudSmoke>();
        cloud._partical = particle;
        return cloud;
    }

    static ParticalFoot FootDust(GameObject go)
    {
        ParticleSystem particle = go.AddComponent<ParticleSystem>();
        particle.duration = 0.5f;
        ParticalFoot foot = go.AddComponent<ParticalFoot>();
        foot._partical = particle;
        return foot;
    }

    // ---------------------------------------------------------------- runner sounds

    static void BuildSounds(CharacterSoundPlay sound)
    {
        sound.Jump = Source(sound, "Jump", 0.4f);
        sound.LongJumpLand = Source(sound, "LongJumpLand", 0.8f);
        sound.FootStepLeft = Source(sound, "FootStepLeft", 0.2f);
        sound.FootStepRight = Source(sound, "FootStepRight", 0.2f);
        sound.ShortJumpLand = Source(sound, "ShortJumpLand", 0.3f);
        sound.QuestComplete = Source(sound, "QuestComplete", 1.2f);
        sound.HitObstacle = Source(sound, "HitObstacle", 0.6f);
        sound.BeginRollBack = Source(sound, "BeginRollBack", 0.5f);
        sound.TeleportSwapCharacter = Source(sound, "TeleportSwapCharacter", 1.5f);
        sound.WindEffect = Source(sound, "WindEffect", 4f);
        sound.WindEffect.loop = true;
        sound.WindEffect.volume = 0.6f;
        sound.FlyingLogo = Source(sound, "FlyingLogo", 1f);
        sound.Button = Source(sound, "Button", 0.1f);
        sound.QuestCheck = Source(sound, "QuestCheck", 0.5f);
        sound.NewChallenge = Source(sound, "NewChallenge", 1f);
        sound.NewHighScore = Source(sound, "NewHighScore", 1.5f);
        sound.OpenChest = Source(sound, "OpenChest", 1f);
        sound.CoinPickUpPool = Child(sound.gameObject, "CoinPickUpPool", Vector3.zero);
        AudioSource pickup = Child(sound.CoinPickUpPool, "CoinPickUp", Vector3.zero).AddComponent<AudioSource>();
        pickup.clip = Clip("coin_pickup", 0.3f);
        pickup.playOnAwake = false;
        sound.listShortJumpLand = new AudioClip[] { Clip("land_short_1", 0.3f), Clip("land_short_2", 0.3f), Clip("land_short_3", 0.3f) };
        sound.listQuestCompleteSound = new AudioClip[] { Clip("quest_complete_1", 1.2f), Clip("quest_complete_2", 1.2f) };
    }

    static AudioSource Source(CharacterSoundPlay sound, string name, float length)
    {
        AudioSource source = Child(sound.gameObject, name, Vector3.zero).AddComponent<AudioSource>();
        source.clip = Clip(name, length);
        source.playOnAwake = false;
        return source;
    }

    static AudioClip Clip(string name, float length)
    {
        AudioClip clip = new AudioClip();
        clip.name = name;
        clip.length = length;
        return clip;
    }

    // ---------------------------------------------------------------- character screens

    static void BuildCharacterScreens(Func<Type, Component> manager)
    {
        GameObject card = UiAsset("HudCharacterModel");
        HudCharacterModel cardModel = card.AddComponent<HudCharacterModel>();
        cardModel.Rect = (RectTransform)card.transform;
        GameObject view = Ui(card, "CharacterModel");
        cardModel.characterModel = (RectTransform)view.transform;
        cardModel.ColorModel = view.AddComponent<RawImage>();
        cardModel.characterBody = Ui(card, "CharacterBody").AddComponent<Image>();
        ((HudCharacterManager)manager(typeof(HudCharacterManager))).CharaterModel = cardModel;

        GameObject avatar = UiAsset("HudAvatar");
        HudAvatar avatarItem = avatar.AddComponent<HudAvatar>();
        avatarItem.avatarCanvas = avatar.AddComponent<CanvasGroup>();
        avatarItem.layout = avatar.AddComponent<LayoutElement>();
        GameObject avatarButton = Ui(avatar, "ButtonAvatar");
        avatarItem.ButtonAvatar = UiButton(avatarButton);
        avatarItem.ButtonRect = (RectTransform)avatarButton.transform;
        avatarItem.ItemCanvas = avatarButton.AddComponent<CanvasGroup>();
        avatarItem.status = Ui(avatar, "status").AddComponent<Image>();
        ((HudAvatarManager)manager(typeof(HudAvatarManager))).Avatar = avatarItem;

        GameObject skin = UiAsset("HudSkinCharacter");
        HudSkinCharacter skinItem = skin.AddComponent<HudSkinCharacter>();
        GameObject skinFace = Ui(skin, "Skin");
        skinItem.Skin = (RectTransform)skinFace.transform;
        skinItem.Button = UiButton(skinFace);
        skinItem.Glow = Ui(skinFace, "Glow").AddComponent<Image>();
        skinItem.Avatar = Ui(skinFace, "Avatar").AddComponent<Image>();
        skinItem.Trock = Ui(skinFace, "Trock").AddComponent<Image>();
        ((HudSkinManager)manager(typeof(HudSkinManager))).Skin = skinItem;

        // The choose list uses a row of its own as row 0 and clones it for the others.
        HudCharacterChooseManager chooser = (HudCharacterChooseManager)manager(typeof(HudCharacterChooseManager));
        GameObject row = Ui(chooser.gameObject, "CharacterChoose");
        HudCharacterChoose rowItem = row.AddComponent<HudCharacterChoose>();
        rowItem.BuyOn = Ui(row, "BuyOn");
        rowItem.BuyOff = Ui(row, "BuyOff");
        rowItem.Price = Ui(row, "Price");
        rowItem.Trophy = Ui(row, "Trophy");
        rowItem.Title = Ui(row, "Title").AddComponent<Text>();
        rowItem.Decreption = Ui(row, "Decreption").AddComponent<Text>();
        rowItem.BuyValue = Ui(rowItem.Price, "BuyValue").AddComponent<Text>();
        rowItem.TrophyPrice = Ui(rowItem.Trophy, "TrophyPrice").AddComponent<Text>();
        rowItem.button = UiButton(Ui(row, "Button"));
        rowItem.buttonChossing = UiButton(Ui(row, "ButtonChossing"));
        rowItem.Avatar = Ui(row, "Avatar").AddComponent<Image>();
        rowItem.IconTrophy = Ui(rowItem.Trophy, "IconTrophy").AddComponent<Image>();
        rowItem.ChoosingBG = Ui(row, "ChoosingBG").AddComponent<Image>();
        rowItem.priceCanvasGroup = rowItem.Price.AddComponent<CanvasGroup>();
        chooser.model = rowItem;

        HudCharacter3dModel preview = (HudCharacter3dModel)manager(typeof(HudCharacter3dModel));
        preview.ModelObject = Child(preview.gameObject, "ModelObject", Vector3.zero).transform;
    }

    static GameObject UiAsset(string name)
    {
        GameObject go = EngineHost.NewAsset(name);
        go.AddComponent<RectTransform>();
        return go;
    }

    static Button UiButton(GameObject go)
    {
        Image image = go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        button.image = image;
        return button;
    }

    // ---------------------------------------------------------------- character models

    /// <summary>Resources SceneGameplay/Prefab/CharacterModel/Man_{n}_Skin_{m}: one prefab per
    /// character and skin, all playing the same animator data.</summary>
    static void BuildCharacterModels()
    {
        RuntimeAnimatorController controller = RunnerController();
        Material hud = new Material();
        hud.name = "CharacterHud";
        AudioClip jump = Clip("jump", 0.4f);
        AudioClip land = Clip("land", 0.8f);
        AudioClip step = Clip("footstep", 0.2f);
        AudioClip hit = Clip("hit", 0.6f);
        for (int n = 1; n <= Characters; n++)
        {
            for (int m = 1; m <= Skins; m++)
            {
                string name = "Man_" + n + "_Skin_" + m;
                GameObject root = EngineHost.NewAsset(name);
                CharacterModel model = root.AddComponent<CharacterModel>();
                model._animator = root.AddComponent<Animator>();
                model._animator.runtimeAnimatorController = controller;
                model._hip = Child(root, "Hips", new Vector3(0f, 1f, 0f)).transform;
                model._leftFoot = Child(root, "LeftFoot", new Vector3(-0.15f, 0.05f, 0f)).transform;
                model._rightFoot = Child(root, "RightFoot", new Vector3(0.15f, 0.05f, 0f)).transform;
                GameObject spine = Ragdoll(model._hip.gameObject, "Spine", new Vector3(0f, 0.3f, 0f), new Vector3(0.4f, 0.5f, 0.25f));
                Ragdoll(spine, "Head", new Vector3(0f, 0.45f, 0f), new Vector3(0.25f, 0.25f, 0.25f));
                Ragdoll(model._hip.gameObject, "UpperLegLeft", new Vector3(-0.15f, -0.25f, 0f), new Vector3(0.15f, 0.45f, 0.15f));
                Ragdoll(model._hip.gameObject, "UpperLegRight", new Vector3(0.15f, -0.25f, 0f), new Vector3(0.15f, 0.45f, 0.15f));
                SkinnedMeshRenderer body = Child(root, "Body", Vector3.zero).AddComponent<SkinnedMeshRenderer>();
                body.material = new Material();
                body.material.name = name + "_Body";
                MeshRenderer hair = Child(root, "Hair", new Vector3(0f, 1.75f, 0f)).AddComponent<MeshRenderer>();
                hair.gameObject.AddComponent<MeshFilter>();
                model.ListRender = new Renderer[] { body, hair };
                model.MaterialHud = hud;
                model.JumpAudio = jump;
                model.LandAudio = land;
                model.FootStepAudio = step;
                model.HitAudio = hit;
                model.SpeedRotate = 30f;
                model.Position = Vector3.zero;
                model.Rotation = new Vector3(0f, 180f, 0f);
                EngineHost.RegisterResource("SceneGameplay/Prefab/CharacterModel/" + name, root);
            }
        }
    }

    /// <summary>A ragdoll body: kinematic until the runner dies. Its collider is off: the stand-in
    /// has no layers to keep it from colliding with the runner's own collider.</summary>
    static GameObject Ragdoll(GameObject parent, string name, Vector3 position, Vector3 size)
    {
        GameObject bone = Child(parent, name, position);
        bone.AddComponent<Rigidbody>().isKinematic = true;
        BoxCollider box = bone.AddComponent<BoxCollider>();
        box.size = size;
        box.enabled = false;
        return bone;
    }

    /// <summary>The states the code plays by name. The start state is entered from idle on the
    /// start bools, raises BeginRun near its end and goes on to Run.</summary>
    static RuntimeAnimatorController RunnerController()
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController();
        c.name = "Runner";
        c.defaultState = "idle";
        State(c, "idle", 1.5f, true, null);
        State(c, "idleHud", 2f, true, null);
        AnimationClip start = State(c, "StartRun", 1.05f, false, "Run");
        Event(start, 1f, "BeginRun", 0);
        AnimationClip run = State(c, "Run", 0.6f, true, null);
        Event(run, 0.15f, "SpawnParticalFootStep", 0);
        Event(run, 0.45f, "SpawnParticalFootStep", 1);
        AnimationClip roll = State(c, "Roll", 0.7f, false, "Run");
        Event(roll, 0.05f, "SpawnParticalFootStep", 3);
        State(c, "JumpShortBegin", 0.3f, false, "JumpMid");
        State(c, "JumpFlipBegin", 0.5f, false, "JumpMid");
        State(c, "JumpBegin", 0.4f, false, "JumpMid");
        State(c, "JumpMid", 0.5f, true, null);
        AnimationClip shortEnd = State(c, "JumpShortEnd", 0.3f, false, "Run");
        Event(shortEnd, 0.02f, "SpawnParticalFootStep", 2);
        AnimationClip flipEnd = State(c, "JumpFlipEnd", 0.35f, false, "Run");
        Event(flipEnd, 0.02f, "SpawnParticalFootStep", 2);
        c.transitions.Add(Transition("idle", "HasStartGameNoZ", "StartRun"));
        c.transitions.Add(Transition("idle", "HasStartGame", "StartRun"));
        return c;
    }

    static AnimationClip State(RuntimeAnimatorController c, string name, float length, bool loop, string next)
    {
        AnimationClip clip = new AnimationClip();
        clip.name = name;
        clip.length = length;
        clip.loop = loop;
        clip.next = next;
        c.clips.Add(clip);
        return clip;
    }

    static void Event(AnimationClip clip, float time, string function, int value)
    {
        AnimationEvent e = new AnimationEvent();
        e.time = time;
        e.functionName = function;
        e.intParameter = value;
        clip.events.Add(e);
    }

    static AnimatorTransition Transition(string from, string parameter, string to)
    {
        AnimatorTransition t = new AnimatorTransition();
        t.from = from;
        t.parameter = parameter;
        t.value = true;
        t.to = to;
        return t;
    }

    // ---------------------------------------------------------------- sprites

    /// <summary>Resources.LoadAll returns the sprites under a path in key order. TrophyHud and
    /// the first 20 avatars are read by character index, the avatars also by the name
    /// M{character}_S{skin}, Ui_Char_{n} by skin index.</summary>
    static void RegisterSprites()
    {
        const string root = "SceneGameplay/Ui/texture_packer/";
        for (int c = 0; c < Characters; c++)
        {
            string index = c.ToString("00");
            EngineHost.RegisterResource(root + "TrophyHud/" + index, NewSprite("TrophyHud_" + (c + 1)));
            for (int s = 1; s <= Skins; s++)
            {
                string name = "M" + (c + 1) + "_S" + s;
                EngineHost.RegisterResource(root + "avatar/S" + s + "_" + index, NewSprite(name));
                EngineHost.RegisterResource(root + "avatarGray/S" + s + "_" + index, NewSprite(name));
                EngineHost.RegisterResource(root + "Ui_Char_" + (c + 1) + "/" + (s - 1), NewSprite("Ui_Char_" + (c + 1) + "_" + s));
            }
        }
    }

    static Sprite NewSprite(string name)
    {
        Sprite sprite = new Sprite();
        sprite.name = name;
        sprite.texture = new Texture2D(128, 128);
        sprite.rect = new Rect(0f, 0f, 128f, 128f);
        return sprite;
    }

    // ---------------------------------------------------------------- helpers

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    static GameObject Ui(GameObject parent, string name)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>A plain model prefab: a mesh and its renderer.</summary>
    static GameObject Model(string name)
    {
        GameObject go = EngineHost.NewAsset(name);
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>A child holding a box collider that fills the local box between two corners.</summary>
    static BoxCollider Box(GameObject parent, string name, string tag, Vector3 a, Vector3 b, bool trigger)
    {
        GameObject go = Child(parent, name, (a + b) * 0.5f);
        go.tag = tag;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y), Mathf.Abs(b.z - a.z));
        box.isTrigger = trigger;
        return box;
    }
}
