/*
 * Runs the player's runner character as a scene singleton. It moves a Rigidbody along the track
 * and handles jumps, landings, curve turns, deaths and revives, while keeping score, distance,
 * quest counters and achievement counters. Init builds the visible model and a hidden animation
 * clone, then calls Respawn. StartGame, SetEndCinematic or SetRestartNow then advance a start
 * state, and Update and FixedUpdate do no character work until it reaches 10. Collision and
 * trigger callbacks switch the character state that UpdateCharacterState and FixedUpdate read each
 * frame. Lifetime counters are loaded from SaveGame on Respawn and written back on death, and
 * quest progress is reported as a percentage of design-sheet targets.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class MainCharacter : MonoBehaviour
{
    private struct RewardGift
    {
        public int _index;
        public int _percent;
    }

    /// <summary>
    /// Live state of one quest slot, stored in listQuestStatus at the same index as SaveGame's
    /// questState. PercentComplete is on a 0 to 100 scale, and Text is the sheet description with
    /// the slot's target value filled in.
    /// </summary>
    public struct varQuestStatus
    {
        public SaveGame.enumQuestState state;
        public QuestHudManager.enumTypeQuest typeQuest;
        public float PercentComplete;
        public GameDesign.FileSkyDance_Challenges.Sheetquest_design.PropertyDetail questDetail;
        public string Text;
    }


    /// <summary>
    /// Set in Awake to the instance that other managers reach through; a second MainCharacter in
    /// the scene would overwrite it.
    /// </summary>
    public static MainCharacter _this;
    //Physic
    public Rigidbody _rigidbody;
    public Light MainLight;//light attac for character
    /// <summary>
    /// Revives since the last Respawn; SetRevive increments it and GetReviveTimes reports it.
    /// </summary>
    int _reviveTimes;
    /// <summary>
    /// Chooses how left and right input steer while airborne in FixedUpdate. ControlType1 shifts
    /// the position directly. ControlType2 adds world-space force and clamps world x velocity.
    /// ControlType3 adds force along the runner's own right axis, using a per-side force that grows
    /// while the side is held.
    /// </summary>
    public enumCharacterTypeControl _typeControl;
    [HideInInspector]
    public CharacterModel _currentCharacterModel;

    //Header Speed
    [Header("Speed Config")]
    public float _currentSpeedMove;
    /// <summary>
    /// This field and the other _current speed and force fields around it are overwritten from the
    /// active SegmentConfig by ConfigValueForSegment, so inspector edits do not survive Respawn,
    /// SetRevive or a segment change.
    /// </summary>
    public float _currentMultiplyOnAirSpeed;
    public float _currentMultiplyOnAirShortJumpSpeed;
    /// <summary>
    /// Forward-speed multiplier used whenever the character is not grounded. Jump, OnCollisionExit
    /// and Respawn set it to the long-jump or short-jump variant.
    /// </summary>
    public float _currentMultiplyOnAirSpeedNow;
    public float _currentJumpForce;
    public float _currentJumpForceShortJump;
    public float _currentJumpPushForce;
    public float _currentForceGravity;
    public float _currentForceGravityShortJump;
    /// <summary>
    /// Forward force applied once when a long jump lands, pushing the roll forward.
    /// </summary>
    public float _currentForceSpeedWhenToGround;
    /// <summary>
    /// Extra downward force per second, applied in FixedUpdate only while the body is falling. It
    /// holds the long-jump or short-jump gravity value chosen along with the current jump type.
    /// </summary>
    public float _currentForceGravityNow;

    //Control
    public float _currentAcceletaionSpeed;
    public float _currentAcceletaionSpeedMoveOnAir;
    public float _currentAccelerationSpeedOnAir;
    public float _currentAccelerationSpeedOnAirMax;
    /// <summary>
    /// Per-side force for ControlType3 air steering. Each touch change and each jump resets it to a
    /// base value, and every physics step then grows it while that side is held.
    /// </summary>
    float _currentAccelerationSpeedOnAirLeft;
    float _currentAccelerationSpeedOnAirRight;
    /// <summary>
    /// Seconds a jump or fall may last before UpdateCharacterState calls OnDie with
    /// MissThePlatform.
    /// </summary>
    public float _currentTimeOnAirBeforeDie;


    public CharacterModel[] ListModelCharacter;

    //control
    bool IsMoveLeft;
    /// <summary>
    /// Hold flags set and cleared by the touch methods. Holding both sides cancels lateral movement
    /// and curve rotation.
    /// </summary>
    bool IsMoveRight;

    //Character Path
    Vector3 _basePosition;
    /// <summary>
    /// Last ground PathModel touched. Landing quests are scored only when a landing is on a
    /// different path than this one.
    /// </summary>
    PathModel CurrentPath;
    /// <summary>
    /// Curve entered through its begin trigger; FixedUpdate follows it while _controlType is
    /// CONTROL_TYPE_ROTATE.
    /// </summary>
    PathModelCurve CurrentPathModelCurve;
    /// <summary>
    /// Newest road touched, compared by _indexSpawn. It drives road spawning and gives SetRevive
    /// the segment level to restore.
    /// </summary>
    [HideInInspector]
    public RoadModel CurrentRoad;

    //Value
    float _currentTimeRotate;

    /// <summary>
    /// Segment level whose speeds are in use. Respawn resets it to 0, landing on a newer road with
    /// a higher level raises it, and SetRevive takes it from CurrentRoad.
    /// </summary>
    int _currentLevelSegment;
    double _currentScore;
    double _currentCoin;
    double _currentDistance;
    /// <summary>
    /// Accumulates frame time. Every full 0.125 s pays out one score step and one unit of distance,
    /// which is eight steps per second.
    /// </summary>
    float _currentTimeAddScore;
    /// <summary>
    /// Total duration of the current curve as returned by PathModelCurve.InitPoint; position
    /// progress along the curve is _currentTimeRotate divided by this.
    /// </summary>
    float TimeRotate;

    //transform
    [HideInInspector]
    public Transform _transform;

    /// <summary>
    /// Gates every touch and jump method. It is false from Respawn until SetEndCinematic or
    /// SetRestartNow, and again from death until SetRevive.
    /// </summary>
    [HideInInspector]
    public bool _isCanControl;

    //end region variable

    //region - enum state
    [HideInInspector]
    public enumControlType _controlType;
    /// <summary>
    /// RUN means grounded and is what IsGround tests. PUSH_JUMP is the opening phase of a jump, and
    /// ON_AIR covers the rest of a jump or a fall. DIE stops control, and REVIVE is held only
    /// inside SetRevive.
    /// </summary>
    enumCharacterState _characterState;
    enumCharacterStateMode _characterStateMode;
    /// <summary>
    /// Seconds airborne since the last jump or fall began. It is compared against
    /// TimeBeforeCameraChange to enter fly mode and against _currentTimeOnAirBeforeDie to die.
    /// </summary>
    float _currentTimeDelayFlyModeBeforeDie;
    /// <summary>
    /// Visual lean of the model. Its local yaw is _baseY plus _currentY, and _currentY eases toward
    /// a target angle while the character steers.
    /// </summary>
    varEffectGroundTurnLR _varEffectGroundTurnLR;

    /// <summary>
    /// MOVE runs straight with lateral steering; ROTATE follows CurrentPathModelCurve until the
    /// facing turn finishes.
    /// </summary>
    public enum enumControlType
    {
        CONTROL_TYPE_MOVE,
        CONTROL_TYPE_ROTATE
    }

    enum enumCharacterState
    {
        CHARACTER_STATE_RUN,
        CHARACTER_STATE_PUSH_JUMP,
        CHARACTER_STATE_ON_AIR,
        CHARACTER_STATE_DIE,
        CHARACTER_STATE_REVIVE,
    }

    /// <summary>
    /// FLY_MODE starts after TimeBeforeCameraChange seconds airborne, or on leaving an end marker
    /// that forces the camera. Any ground contact resets it to normal, and IsFlyMode exposes it.
    /// </summary>
    enum enumCharacterStateMode
    {
        CHARACTER_STATE_NORMAL_MODE,
        CHARACTER_STATE_FLY_MODE
    }
    //end region

    //jump state
    float _currentTimeDelayPushJump;
    /// <summary>
    /// Wraps back to zero every TimeEachPushJump seconds while in PUSH_JUMP.
    /// </summary>
    float _currentTimePushJump;
    [Header("Jump Config")]
    public Vector3 JumpPoint = Vector3.up;
    /// <summary>
    /// Longest time PUSH_JUMP lasts before UpdateCharacterState turns it into ON_AIR; JumpEnd can
    /// end it sooner.
    /// </summary>
    public float TimeCanPushJump = 1f;
    public float TimeEachPushJump = 0.2f;
    /// <summary>
    /// Curve progress: -1 means no curve and 0 means a curve was entered but the turn has not
    /// started. 1 means turning, 2 means turn input was released so the character runs straight,
    /// and 3 means past TimeToAutoPass, so the turn finishes without input.
    /// </summary>
    int _curveHoldState;
    /// <summary>
    /// Duration and elapsed time for the facing turn. They are kept apart from position progress
    /// because a resumed turn rotates from the current yaw over only the remaining time.
    /// </summary>
    float _currentTimeNeedRotateChar;
    float _currentTimeRotateChar;
    /// <summary>
    /// _zoneJumpType is LONG while inside a highJumpObstacle trigger and SHORT otherwise.
    /// _currentJumpType is the type the last jump or fall used, and a SHORT jump becomes FLIP half
    /// the time.
    /// </summary>
    enumTypeJump _zoneJumpType;
    enumTypeJump _currentJumpType;

    /// <summary>
    /// Growth rate per second of the held-side ControlType3 force. With a rate of 2 and a 0.02 s
    /// step, a force of 6000 becomes 6000 + 6000 × 2 × 0.02 = 6240 on the next step, and it keeps
    /// compounding while held.
    /// </summary>
    [Header("Acceleration")]
    public float AccelerationSpeedOnAirForControlType3 = 2f;
    /// <summary>
    /// Base ControlType3 force for short and flip jumps; long jumps start from the segment's
    /// _currentAccelerationSpeedOnAir instead.
    /// </summary>
    public float AccelerationSpeedOnAirShortJump = 6000f;
    /// <summary>
    /// Cap on sideways local velocity under ControlType3 for short and flip jumps; long jumps use
    /// _currentAccelerationSpeedOnAirMax.
    /// </summary>
    public float AccelerationSpeedOnAirMaxShortJump = 150f;

    enum enumTypeJump
    {
        TYPE_JUMP_SHORT,
        TYPE_JUMP_FLIP,
        TYPE_JUMP_LONG
    }



    /// <summary>
    /// Every Rigidbody under the visible model. They stay kinematic while the character is alive
    /// and are released on death so the body falls as a ragdoll.
    /// </summary>
    Rigidbody[] _childRigidBodiesRagdoll;

    //Region - Check quest
    varTrickShot _varTrickShot;
    /// <summary>
    /// The ordinal values index rows of the trick-shot design sheet in PlayCompleteTrickShot, so
    /// reordering or inserting members changes which text and points a trick uses.
    /// </summary>
    public enum enumTypeTrickShot
    {
        CollectCompleteFormOfCoin,
        PassThroughCanyon,
        PerformPerfectJump,
        LandInTheMiddleOfThePlatform,
    }

    /// <summary>
    /// Cause of the last death. FixedUpdate stops all movement after any obstacle death but keeps
    /// moving the body after MissThePlatform.
    /// </summary>
    [HideInInspector]
    public enumTypeDie LastTypeDie;
    public enum enumTypeDie
    {
        HitObstacleWhenLongJump,
        MissThePlatform,
        HitObstacleWhenShortJump,
        /// <summary>
        /// Hit obstacle when not jump
        /// </summary>
        HitObstacleWhenRun,
    }

    /// <summary>
    /// Buffers a jump pressed while falling, so it fires on touchdown; the states are listed on
    /// varHelperJump.
    /// </summary>
    varHelperJump _varHelperJump;
    varQuestCheck _varQuestCheck;
    /// <summary>
    /// Sized in Init to the saved quest count and rebuilt by ResetQuestVar on each Respawn.
    /// </summary>
    public varQuestStatus[] listQuestStatus;

    varAchivementCheck _varAchivementCheck;

    /// <summary>
    /// Created in Init; Respawn calls its ConfigValue, and AddDistance feeds it the run distance.
    /// </summary>
    public DailyQuest dailyQuest;

    private CharacterSoundPlay characterSoundPlay;
    /// <summary>
    /// OnChangeQualitySetting toggles this projector and the dust particles below as opposites.
    /// </summary>
    public UnityEngine.Projector ProjectorShadow;
    public GameObject ParticalDust;
    /// <summary>
    /// Kills a character that stops making progress; active only while State is 1.
    /// </summary>
    varCheckCharacterStuck _varCheckCharacterStuck;
    /// <summary>
    /// Display name of the chosen character, read from its character sheet row in InitModel.
    /// </summary>
    public string _characterName;
    public ListChar[] ListCharModel;
    /// <summary>
    /// StartState is 0 before the start and 1 while the root follows the hidden clone during the
    /// opening animation. It is 2 while forward speed ramps up and 10 once gameplay runs.
    /// </summary>
    varStartEffect _varStartEffect;
    /// <summary>
    /// Start ramp: speed rises from EffectBeginSpeedStart times the move speed to the full move
    /// speed over EffectBeginTimeToMaxSpeed seconds.
    /// </summary>
    [Header("Effect Begin")]
    public float EffectBeginSpeedStart = 0.8f;
    public float EffectBeginTimeToMaxSpeed = 2f;
    /// <summary>
    /// Lean angles are in degrees and easing rates in degrees per second. They set the model's yaw
    /// while steering on the ground or during a long jump.
    /// </summary>
    [Header("Effect Turn Left Right")]
    public float EffectGroundTurnLRMaxAngle = 20f;
    public float EffectGroundTurnLRSpeedTurn = 200f;
    public float EffectAirTurnLRMaxAngle = 20f;
    public float EffectAirTurnLRSpeedTurn = 200f;

    [Header("CurvePath Config")]
    public float SpeedPushRotate = 5f;//speed character rotate
    public float CurveDeltaSpeed = 1.5f;//deta speed on curve path
    /// <summary>
    /// Fraction of the curve's position progress after which the turn completes even if the button
    /// is released. With a 1 s curve and 0.8, that point comes after 0.8 s of turning.
    /// </summary>
    public float TimeToAutoPass = 0.8f;

    [Header("Time Delay Config")]
    public float TimeBeforeCameraChange = 2f;//if jump to space, the camera will change to watch character fall down
    public float TimeNeedRollWhenOnGround = 3f;//if player push jump, after this time character will stop roll


    /// <summary>
    /// Starts at -1 and is incremented by each Respawn, so it reads 0 after Init's first spawn.
    /// </summary>
    public int NumRestarNow = -1;

    //region - FuncTionQuest

    void ResetQuestVar()
    {
        //QuestPerfectLanding
        _varQuestCheck._varQuestPerfectLanding.currentInRow = 0;
        // Only per-run counters are zeroed here. Lifetime totals keep what SynQuestCheckFromSave
        // loaded, and Respawn calls that just before this method.
        _varQuestCheck._varQuestPerfectLanding.totalInOneRun = 0;
        _varQuestCheck._varQuestPerfectLanding.maxInRow = 0;
        _varQuestCheck._varQuestPerfectLanding.totalWhenSun = 0;
        _varQuestCheck._varQuestPerfectLanding.totalWhenNoSunMoon = 0;

        _varQuestCheck._varQuestScorePoint.totalInOneRun = 0;
        // Resumes the minute in progress of the 15-minute score quest from the saved pool entry
        // instead of starting a fresh minute; OnDie hands these two values back to SaveGame.
        SaveGame.QuestScoreIn15MinDetail questScoreIn15MinDetail = SaveGame._this.dataSaveDetail.listQuestScoreIn15MinDetail[SaveGame._this.GetCurrentIndexOfStoreQuest15Min()];
        _varQuestCheck._varQuestScorePoint.quest15MinCurrentScore = questScoreIn15MinDetail.ScoreGet;
        _varQuestCheck._varQuestScorePoint.quest15MinCurrentSecond = questScoreIn15MinDetail.SecondEnd;
        _varQuestCheck._varQuestScorePoint.currentQuest15MinTotalScore = SaveGame._this.GetCurrentQuest15MinScoreTotalScore();

        //QuesPerfectJump
        _varQuestCheck._varQuestPerfectJump.totalInOneRun = 0;
        _varQuestCheck._varQuestPerfectJump.currentInRow = 0;
        _varQuestCheck._varQuestPerfectJump.maxInRow = 0;
        _varQuestCheck._varQuestPerfectJump.totalWhenMoon = 0;

        //Land trick
        _varQuestCheck._varQuestLandTrick.countFromTheLeft = 0;
        _varQuestCheck._varQuestLandTrick.countFromTheRight = 0;
        _varQuestCheck._varQuestLandTrick.countPerfectFromTheLeft = 0;
        _varQuestCheck._varQuestLandTrick.countPerfectFromTheRight = 0;

        //collect coin
        _varQuestCheck._varQuestCollectCoin.totalInOneRun = 0;
        _varQuestCheck._varQuestCollectCoin.whileJumpingTotalInOneRun = 0;

        //Perfect grinds
        _varQuestCheck._varQuestPerfectGrinds.totalInOneRun = 0;

        //across a chasm
        _varQuestCheck._varQuestAcrossAChasm.totalInOneRun = 0;

        //Survice
        _varQuestCheck._varQuestSurvice.timeSurvice = 0;

        SaveGame.DataSaveDetail dataSaveDetail = SaveGame._this.dataSaveDetail;
        // Rebuilds every quest slot from save and the design sheet. listQuestStatus must already
        // be allocated, which Init does before it calls Respawn.
        for (int i = 0; i < dataSaveDetail.questState.Length; i++)
        {
            //state
            listQuestStatus[i].state = dataSaveDetail.questState[i];
            listQuestStatus[i].PercentComplete = 0f;

            // Each quest group owns a block of rows, one per slot. With 3 slots, group 2 and slot
            // 1, the row is 2 × 3 + 1 = 7.
            int indexSheet = dataSaveDetail.currentQuestGroup * dataSaveDetail.questState.Length + i;
            listQuestStatus[i].questDetail = GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_design._propertyDetail[indexSheet];

            //type
            listQuestStatus[i].typeQuest = QuestHudManager.GetTypeQuest(listQuestStatus[i].questDetail.quest_id);

            
            GameDesign.FileSkyDance_Challenges.Sheetquest_type.PropertyDetail propertyType = QuestHudManager.GetQuestTypeDetail(listQuestStatus[i].questDetail.quest_id);

            StringBuilder sb = new StringBuilder();
            // The quest type's description is a format string whose {0} receives this slot's
            // target value.
            sb.AppendFormat(propertyType.quest_description, listQuestStatus[i].questDetail.value);
            listQuestStatus[i].Text = sb.ToString();
        }
      

        //trophy
        _varQuestCheck._varQuestTrophy.totalInOneRun = 0;
        _varQuestCheck._varQuestTrophy.totalInOneRunAtNight = 0;

        //combo after land
        _varQuestCheck._varQuestComboJumpAfterLanding.totalInOneRun = 0;
        _varQuestCheck._varQuestComboJumpAfterLanding.isPerfectLanding = false;

        //moment land jump
        _varQuestCheck._varQuestMomentLandJump.totalInOneRun = 0;
        _varQuestCheck._varQuestMomentLandJump.totalPerfectInOneRun = 0;
        _varQuestCheck._varQuestMomentLandJump.stateLanding = 0;

        _varQuestCheck._varQuestComboCharmLand.totalInOneRun = 0;
        _varQuestCheck._varQuestComboCharmLand.isActiveCheck = false;

        //hit sand fall
        _varQuestCheck._varQuestHitSandFall.totalHitInOneRun = 0;
        _varQuestCheck._varQuestHitSandFall.totalHitOnAirInOneRun = 0;

        //zicZac
        _varQuestCheck._varQuestZicZac.totalInOneRun = 0;
        _varQuestCheck._varQuestZicZac.State = 0;
        _varQuestCheck._varQuestZicZac.listStore = new List<varQuestZicZac.Store>();
        //BonusScore
        _varQuestCheck._varQuestBonusScore.totalInOneRun = 0;
    }

    /// <summary>
    /// Loads lifetime quest totals from save into the counters; per-run counters are left to
    /// ResetQuestVar.
    /// </summary>
    void SynQuestCheckFromSave()
    {
        SaveGame.DataSaveDetail dataSaveDetail = SaveGame._this.dataSaveDetail;
       

        _varQuestCheck._varQuestPerfectLanding.totalInGame = dataSaveDetail.countPerfectLanding;

        _varQuestCheck._varQuestScorePoint.totalInGame = dataSaveDetail.totalScorePoint;

        _varQuestCheck._varQuestPerfectJump.totalInGame = dataSaveDetail.countPerfectJump;

        _varQuestCheck._varQuestLandTrick.totalFromTheLeft = dataSaveDetail.countLandingWhileDrivingLeft;
        _varQuestCheck._varQuestLandTrick.totalFromTheRight = dataSaveDetail.countLandingWhileDrivingRight;
        _varQuestCheck._varQuestLandTrick.totalPerfectFromTheLeft = dataSaveDetail.countPerfectLandingWhileDrivingLeft;
        _varQuestCheck._varQuestLandTrick.totalPerfectFromTheRight = dataSaveDetail.countPerfectLandingWhileDrivingRight;

        _varQuestCheck._varQuestCollectCoin.totalInGame = dataSaveDetail.totalCoinCollect;
        _varQuestCheck._varQuestCollectCoin.whileJumpingTotalInGame = dataSaveDetail.totalCoinCollectWhileJumping;

        _varQuestCheck._varQuestPerfectGrinds.totalInGame = dataSaveDetail.countPerfectGrinds;

        _varQuestCheck._varQuestAcrossAChasm.totalInGame = dataSaveDetail.countDiveAcrossChasm;

        _varQuestCheck._varQuestTrophy.totalInGame = dataSaveDetail.countTrophyTake;
        _varQuestCheck._varQuestTrophy.totalInGameAtNight = dataSaveDetail.countTrophyTakeAtNight;

        _varQuestCheck._varQuestComboJumpAfterLanding.totalInGame = dataSaveDetail.countComboJumpAfterLanding;

        _varQuestCheck._varQuestMomentLandJump.totalInGame = dataSaveDetail.countMomentLandJump;
        _varQuestCheck._varQuestMomentLandJump.totalPerfectInGame = dataSaveDetail.countPerfectMomentLandJump;

        _varQuestCheck._varQuestComboCharmLand.totalInGame = dataSaveDetail.countComboCharmLand;

        //hit sand fall
        _varQuestCheck._varQuestHitSandFall.totalHitInGame = dataSaveDetail.countHitSandFall;
        _varQuestCheck._varQuestHitSandFall.totalHitOnAirInGame = dataSaveDetail.countHitSandFallOnAir;

        _varQuestCheck._varQuestZicZac.totalInGame = dataSaveDetail.countZicZac;

        _varQuestCheck._varQuestBonusScore.totalInGame = dataSaveDetail.bonusScorePoint;

    }

    /// <summary>
    /// Writes lifetime quest totals back to save and is called from OnDie. It returns early in
    /// intro mode and during the tutorial, so counts gained there are replaced on the next Respawn.
    /// </summary>
    void SynQuestCheckToSave()
    {
        if (HudManager._this.IsIntroMode)
        {
            return;
        }

        if (TutorialControl._this.IsInTutorialState())
        {
            return;
        }

        SaveGame.DataSaveDetail dataSaveDetail = SaveGame._this.dataSaveDetail;
        
        dataSaveDetail.countPerfectLanding = _varQuestCheck._varQuestPerfectLanding.totalInGame;

        dataSaveDetail.totalScorePoint = _varQuestCheck._varQuestScorePoint.totalInGame;

        dataSaveDetail.countPerfectJump = _varQuestCheck._varQuestPerfectJump.totalInGame;

        dataSaveDetail.countLandingWhileDrivingLeft = _varQuestCheck._varQuestLandTrick.totalFromTheLeft;
        dataSaveDetail.countLandingWhileDrivingRight = _varQuestCheck._varQuestLandTrick.totalFromTheRight;
        dataSaveDetail.countPerfectLandingWhileDrivingLeft = _varQuestCheck._varQuestLandTrick.totalPerfectFromTheLeft;
        dataSaveDetail.countPerfectLandingWhileDrivingRight = _varQuestCheck._varQuestLandTrick.totalPerfectFromTheRight;

        dataSaveDetail.totalCoinCollect = _varQuestCheck._varQuestCollectCoin.totalInGame;
        dataSaveDetail.totalCoinCollectWhileJumping = _varQuestCheck._varQuestCollectCoin.whileJumpingTotalInGame;

        dataSaveDetail.countPerfectGrinds = _varQuestCheck._varQuestPerfectGrinds.totalInGame;

        dataSaveDetail.countDiveAcrossChasm = _varQuestCheck._varQuestAcrossAChasm.totalInGame;

        dataSaveDetail.countTrophyTake = _varQuestCheck._varQuestTrophy.totalInGame;
        dataSaveDetail.countTrophyTakeAtNight = _varQuestCheck._varQuestTrophy.totalInGameAtNight;

        dataSaveDetail.countComboJumpAfterLanding = _varQuestCheck._varQuestComboJumpAfterLanding.totalInGame;

        dataSaveDetail.countMomentLandJump = _varQuestCheck._varQuestMomentLandJump.totalInGame;
        dataSaveDetail.countPerfectMomentLandJump = _varQuestCheck._varQuestMomentLandJump.totalPerfectInGame;

        dataSaveDetail.countComboCharmLand = _varQuestCheck._varQuestComboCharmLand.totalInGame;

        //hit sand fall
        dataSaveDetail.countHitSandFall = _varQuestCheck._varQuestHitSandFall.totalHitInGame;
        dataSaveDetail.countHitSandFallOnAir = _varQuestCheck._varQuestHitSandFall.totalHitOnAirInGame;

        dataSaveDetail.countZicZac = _varQuestCheck._varQuestZicZac.totalInGame;

        dataSaveDetail.bonusScorePoint = _varQuestCheck._varQuestBonusScore.totalInGame;
    }

    /// <summary>
    /// Recomputes every slot that is Doing or PreCompete. A slot at 100 percent becomes PreCompete
    /// locally and Complete in save. Returns true if any slot reached 100 percent in this call.
    /// </summary>
    public bool CheckQuestComplete()
    {
        //check state quest complete

        bool resultCheck = false;
        SaveGame.DataSaveDetail dataSaveDetail = SaveGame._this.dataSaveDetail;
        for (int i = 0; i < listQuestStatus.Length; i++)
        {
            if (listQuestStatus[i].state == SaveGame.enumQuestState.Doing || listQuestStatus[i].state == SaveGame.enumQuestState.PreCompete)
            {
                listQuestStatus[i].PercentComplete = GetPercentComplete(i, listQuestStatus[i].typeQuest,
                    listQuestStatus[i].questDetail.value);

                if (listQuestStatus[i].PercentComplete >= 100f)
                {
                    listQuestStatus[i].state = SaveGame.enumQuestState.PreCompete;
                    resultCheck = true;
                    // Once the save says Complete, GetPercentComplete reports 100 for this slot
                    // regardless of its counters.
                    dataSaveDetail.questState[i] = SaveGame.enumQuestState.Complete;
                }
            }
        }
        return resultCheck;
    }

    /// <summary>
    /// Runs TrophyManager's trophy collection check only while EffectHudQuestComplete has no effect
    /// coroutine running.
    /// </summary>
    void CheckCollectTroplyInstance()
    {
        if (EffectHudQuestComplete._this.GetCoroutineQuestEffect() != null)
        {
            return;
        }

        TrophyManager._this.CheckCollectTroplyInstance();
    }

    /// <summary>
    /// During live play, announces quests that just reached 100 percent by queueing their text in
    /// EffectHudQuestComplete. Skipped during recorded playback, during the tutorial, and while a
    /// trophy effect coroutine runs.
    /// </summary>
    void CheckHasQuestCompleteInstance()
    {
        if (AutoPlayAction._this.IsPlayingRecord())
        {
            return;
        }

        if (TutorialControl._this.IsInTutorialState())
        {
            return;
        }

        if (TrophyManager._this.GetCoroutineEffectTrophy() != null)
        {
            return;
        }

        for (int i = 0; i < listQuestStatus.Length; i++)
        {
            // Requires Doing both locally and in save. Marking the slot PreCompete below stops a
            // second announcement, while the save stays Doing until CheckQuestComplete runs.
            if (listQuestStatus[i].state == SaveGame.enumQuestState.Doing && SaveGame._this.dataSaveDetail.questState[i] == SaveGame.enumQuestState.Doing)
            {
                listQuestStatus[i].PercentComplete = GetPercentComplete(i, listQuestStatus[i].typeQuest,
                    listQuestStatus[i].questDetail.value);


                if (listQuestStatus[i].PercentComplete >= 100f)
                {

                    listQuestStatus[i].state = SaveGame.enumQuestState.PreCompete;

                    EffectHudQuestComplete._this.AddCompleteQuest(listQuestStatus[i].Text);


                }
            }
        }
    }

    /// <summary>
    /// Returns progress on a 0 to 100 scale, because Mathf.InverseLerp clamps counter divided by
    /// target to 0..1. For land_04 with target 5 and two perfect landings this run, 2 / 5 = 0.4
    /// gives 40. Cases whose upper end is 1 complete on the first occurrence, and a quest type with
    /// no case gives 0.
    /// </summary>
    float GetPercentComplete(int index, QuestHudManager.enumTypeQuest typeQuest, float valueComplete)
    {
        float outResult = 0;
        //change type                                   
        switch (typeQuest)
        {
            case QuestHudManager.enumTypeQuest.land_01:
                outResult = Mathf.InverseLerp(0f, 1f, _varQuestCheck._varQuestPerfectLanding.totalInOneRun);
                break;
            case QuestHudManager.enumTypeQuest.land_04:
                // A target of 0 gives 0 here, because InverseLerp returns 0 when both ends are
                // equal; such a quest reaches 100 only through the saved Complete state.
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestPerfectLanding.totalInOneRun);
                break;
            case QuestHudManager.enumTypeQuest.land_03:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestPerfectLanding.maxInRow);
                break;
            case QuestHudManager.enumTypeQuest.land_02:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestPerfectLanding.totalInGame);
                break;
            case QuestHudManager.enumTypeQuest.land_05:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestPerfectLanding.totalWhenSun);
                break;
            case QuestHudManager.enumTypeQuest.land_06:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestPerfectLanding.totalWhenNoSunMoon);
                break;

            //score point
            case QuestHudManager.enumTypeQuest.score_01:
                // Score and coin counters are doubles, converted to float before the comparison.
                outResult = Mathf.InverseLerp(0f, valueComplete, Convert.ToSingle(_varQuestCheck._varQuestScorePoint.totalInOneRun));
                break;
            case QuestHudManager.enumTypeQuest.score_02:
                outResult = Mathf.InverseLerp(0f, valueComplete, Convert.ToSingle(_varQuestCheck._varQuestScorePoint.totalInGame));
                break;
            case QuestHudManager.enumTypeQuest.score_03:
                // Measures the best 15-minute total reported by SaveGame, not this run's score.
                outResult = Mathf.InverseLerp(0f, valueComplete, Convert.ToSingle(_varQuestCheck._varQuestScorePoint.currentQuest15MinTotalScore));
                break;

            //quest jump
            case QuestHudManager.enumTypeQuest.jump_01:
                outResult = Mathf.InverseLerp(0f, 1f, _varQuestCheck._varQuestPerfectJump.totalInOneRun);
                break;
            case QuestHudManager.enumTypeQuest.jump_02:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestPerfectJump.totalInGame);
                break;
            case QuestHudManager.enumTypeQuest.jump_03:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestPerfectJump.maxInRow);
                break;
            case QuestHudManager.enumTypeQuest.jump_04:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestPerfectJump.totalInOneRun);
                break;
            case QuestHudManager.enumTypeQuest.jump_07:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestPerfectJump.totalWhenMoon);
                break;

            //land trick quest
            case QuestHudManager.enumTypeQuest.landtrick_01:
                outResult = Mathf.InverseLerp(0f, 1f, _varQuestCheck._varQuestLandTrick.countFromTheLeft);
                break;
            case QuestHudManager.enumTypeQuest.landtrick_02:
                outResult = Mathf.InverseLerp(0f, 1f, _varQuestCheck._varQuestLandTrick.countFromTheRight);
                break;

            case QuestHudManager.enumTypeQuest.landtrick_03:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestLandTrick.countFromTheLeft);
                break;

            case QuestHudManager.enumTypeQuest.landtrick_04:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestLandTrick.countFromTheRight);
                break;

            case QuestHudManager.enumTypeQuest.landtrick_05:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestLandTrick.totalFromTheLeft);
                break;

            case QuestHudManager.enumTypeQuest.landtrick_06:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestLandTrick.totalFromTheRight);
                break;

            case QuestHudManager.enumTypeQuest.landtrick_07:
                outResult = Mathf.InverseLerp(0f, 1f, _varQuestCheck._varQuestLandTrick.countPerfectFromTheLeft);
                break;

            case QuestHudManager.enumTypeQuest.landtrick_08:
                outResult = Mathf.InverseLerp(0f, 1f, _varQuestCheck._varQuestLandTrick.countPerfectFromTheRight);
                break;

            case QuestHudManager.enumTypeQuest.landtrick_09:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestLandTrick.countPerfectFromTheLeft);
                break;

            case QuestHudManager.enumTypeQuest.landtrick_10:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestLandTrick.countPerfectFromTheRight);
                break;

            case QuestHudManager.enumTypeQuest.landtrick_11:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestLandTrick.totalPerfectFromTheLeft);
                break;

            case QuestHudManager.enumTypeQuest.landtrick_12:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestLandTrick.totalPerfectFromTheRight);
                break;

            case QuestHudManager.enumTypeQuest.coin_01:
                outResult = Mathf.InverseLerp(0f, valueComplete, Convert.ToSingle(_varQuestCheck._varQuestCollectCoin.totalInOneRun));
                break;
            case QuestHudManager.enumTypeQuest.coin_02:
                outResult = Mathf.InverseLerp(0f, valueComplete, Convert.ToSingle(_varQuestCheck._varQuestCollectCoin.totalInGame));
                break;
            case QuestHudManager.enumTypeQuest.coin_03:
                outResult = Mathf.InverseLerp(0f, valueComplete, Convert.ToSingle(_varQuestCheck._varQuestCollectCoin.whileJumpingTotalInOneRun));
                break;
            case QuestHudManager.enumTypeQuest.coin_04:
                outResult = Mathf.InverseLerp(0f, valueComplete, Convert.ToSingle(_varQuestCheck._varQuestCollectCoin.whileJumpingTotalInGame));
                break;

            case QuestHudManager.enumTypeQuest.coin_05:
                outResult = Mathf.InverseLerp(0f, 1f, _varQuestCheck._varQuestPerfectGrinds.totalInOneRun);
                break;

            case QuestHudManager.enumTypeQuest.coin_06:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestPerfectGrinds.totalInOneRun);
                break;

            case QuestHudManager.enumTypeQuest.coin_07:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestPerfectGrinds.totalInGame);
                break;

            case QuestHudManager.enumTypeQuest.coinspent_02:
                // Counts shop characters that are bought or currently chosen; no per-run counter
                // is involved.
                int totalChar = 0;
                for (int i = 0; i < SaveGame._this.dataSaveDetail.listCharacterShop.Count; i++)
                {
                    if (SaveGame._this.dataSaveDetail.listCharacterShop[i].state == SaveGame.CharacterShop.enumCharacterShopState.bough
                          || SaveGame._this.dataSaveDetail.listCharacterShop[i].state == SaveGame.CharacterShop.enumCharacterShopState.chossing)
                    {
                        totalChar = totalChar + 1;
                    }
                }


                outResult = Mathf.InverseLerp(0f, valueComplete, totalChar);
                break;

            case QuestHudManager.enumTypeQuest.chasm_01:
                outResult = Mathf.InverseLerp(0f, 1f, _varQuestCheck._varQuestAcrossAChasm.totalInOneRun);
                break;
            case QuestHudManager.enumTypeQuest.chasm_02:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestAcrossAChasm.totalInOneRun);
                break;
            case QuestHudManager.enumTypeQuest.chasm_03:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestAcrossAChasm.totalInGame);
                break;

            case QuestHudManager.enumTypeQuest.survice_01:
                // The target is in minutes: a value of 3 needs 180 seconds of survival, so 90
                // seconds gives 50.
                outResult = Mathf.InverseLerp(0f, valueComplete * 60f, _varQuestCheck._varQuestSurvice.timeSurvice);
                break;

            case QuestHudManager.enumTypeQuest.survice_02:
                // Completes after surviving one full SunFollow day-night cycle in a single run.
                outResult = Mathf.InverseLerp(0f, SunFollow._this.DayNightCycleTime, _varQuestCheck._varQuestSurvice.timeSurvice);
                break;

            case QuestHudManager.enumTypeQuest.trophy_01:
                outResult = Mathf.InverseLerp(0f, 1f, _varQuestCheck._varQuestTrophy.totalInOneRun);
                break;
            case QuestHudManager.enumTypeQuest.trophy_02:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestTrophy.totalInOneRun);
                break;
            case QuestHudManager.enumTypeQuest.trophy_03:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestTrophy.totalInGame);
                break;



            case QuestHudManager.enumTypeQuest.trophy_04:
                outResult = Mathf.InverseLerp(0f, 1f, _varQuestCheck._varQuestTrophy.totalInOneRunAtNight);
                break;

            case QuestHudManager.enumTypeQuest.trophy_05:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestTrophy.totalInGameAtNight);
                break;

            //combo land jump
            case QuestHudManager.enumTypeQuest.combo_land_jump_01:
                outResult = Mathf.InverseLerp(0f, 1f, _varQuestCheck._varQuestComboJumpAfterLanding.totalInOneRun);
                break;

            case QuestHudManager.enumTypeQuest.combo_land_jump_02:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestComboJumpAfterLanding.totalInOneRun);
                break;

            case QuestHudManager.enumTypeQuest.combo_land_jump_03:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestComboJumpAfterLanding.totalInGame);
                break;


            //momentLandJump
            case QuestHudManager.enumTypeQuest.moment_land_jump_01:
                outResult = Mathf.InverseLerp(0f, 1f, _varQuestCheck._varQuestMomentLandJump.totalInOneRun);
                break;
            case QuestHudManager.enumTypeQuest.moment_land_jump_02:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestMomentLandJump.totalInOneRun);
                break;
            case QuestHudManager.enumTypeQuest.moment_land_jump_03:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestMomentLandJump.totalInGame);
                break;

            case QuestHudManager.enumTypeQuest.moment_land_jump_04:
                outResult = Mathf.InverseLerp(0f, 1f, _varQuestCheck._varQuestMomentLandJump.totalPerfectInOneRun);
                break;
            case QuestHudManager.enumTypeQuest.moment_land_jump_05:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestMomentLandJump.totalPerfectInOneRun);
                break;
            case QuestHudManager.enumTypeQuest.moment_land_jump_06:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestMomentLandJump.totalPerfectInGame);
                break;

            //combo_charm_land
            case QuestHudManager.enumTypeQuest.combo_charm_land_01:
                outResult = Mathf.InverseLerp(0f, 1f, _varQuestCheck._varQuestComboCharmLand.totalInOneRun);
                break;
            case QuestHudManager.enumTypeQuest.combo_charm_land_02:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestComboCharmLand.totalInOneRun);
                break;
            case QuestHudManager.enumTypeQuest.combo_charm_land_03:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestComboCharmLand.totalInGame);
                break;

            //hit sand fall
            case QuestHudManager.enumTypeQuest.hit_sandfall_1:
                outResult = Mathf.InverseLerp(0f, 1f, _varQuestCheck._varQuestHitSandFall.totalHitInOneRun);
                break;
            case QuestHudManager.enumTypeQuest.hit_sandfall_2:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestHitSandFall.totalHitInGame);
                break;

            case QuestHudManager.enumTypeQuest.hit_sandfall_3:
                outResult = Mathf.InverseLerp(0f, 1f, _varQuestCheck._varQuestHitSandFall.totalHitOnAirInOneRun);
                break;

            case QuestHudManager.enumTypeQuest.hit_sandfall_4:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestHitSandFall.totalHitOnAirInGame);
                break;

            //ZicZac
            case QuestHudManager.enumTypeQuest.ziczac_01:
                outResult = Mathf.InverseLerp(0f, 1f, _varQuestCheck._varQuestZicZac.totalInOneRun);
                break;
            case QuestHudManager.enumTypeQuest.ziczac_02:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestZicZac.totalInOneRun);
                break;
            case QuestHudManager.enumTypeQuest.ziczac_03:
                outResult = Mathf.InverseLerp(0f, valueComplete, _varQuestCheck._varQuestZicZac.totalInGame);
                break;
            //ZicZac

            //BonusScore
            case QuestHudManager.enumTypeQuest.bonus_score_01:
                outResult = Mathf.InverseLerp(0f, valueComplete, Convert.ToSingle(_varQuestCheck._varQuestBonusScore.totalInGame));
                break;
            case QuestHudManager.enumTypeQuest.bonus_score_02:
                outResult = Mathf.InverseLerp(0f, valueComplete, Convert.ToSingle(_varQuestCheck._varQuestBonusScore.totalInOneRun));
                break;
            //BonusScore
        }

        // A saved Complete overrides every counter.
        if (SaveGame._this.dataSaveDetail.questState[index] == SaveGame.enumQuestState.Complete)
        {
            outResult = 1;
        }
        return outResult * 100f;
    }

    /// <summary>
    /// Loads lifetime achievement totals from save into the counters; Respawn calls this after the
    /// quest loads.
    /// </summary>
    void SynAchivementCheckFromSave()
    {
        SaveGame.DataSaveDetail dataSaveDetail = SaveGame._this.dataSaveDetail;


        // Unlike the other totals, the score total is set to zero here instead of read back, so
        // score_01 counts score added since the last Respawn. SynAchivementCheckToSave writes the
        // field out as achivementScorePoint.
        _varAchivementCheck._varAchivementScore.totalInGame = 0;
        _varAchivementCheck._varAchivementScore.totalInGameOnAir = dataSaveDetail.achivementScorePointOnAir;

        _varAchivementCheck._varAchivementTimePlay.totalTimePlay = dataSaveDetail.achivementSecondPlay;

        _varAchivementCheck._varAchivementJump.totalInGame = dataSaveDetail.achivementCountPerfectJump;

        _varAchivementCheck._varAchivementLanding.totalInGame = dataSaveDetail.achivementCountPerfectLanding;


        _varAchivementCheck._varAchivementCoin.totalInGame = dataSaveDetail.achivementCoinCollect;


        _varAchivementCheck._varAchivementTrophy.totalInGame = dataSaveDetail.achivementTrophyTake;

    }

    /// <summary>
    /// Writes achievement totals back to save on death, with the same intro and tutorial exclusions
    /// as SynQuestCheckToSave.
    /// </summary>
    void SynAchivementCheckToSave()
    {
        if (HudManager._this.IsIntroMode)
        {
            return;
        }

        if (TutorialControl._this.IsInTutorialState())
        {
            return;
        }

        SaveGame.DataSaveDetail dataSaveDetail = SaveGame._this.dataSaveDetail;

        dataSaveDetail.achivementScorePoint = _varAchivementCheck._varAchivementScore.totalInGame;
        dataSaveDetail.achivementScorePointOnAir = _varAchivementCheck._varAchivementScore.totalInGameOnAir;

        dataSaveDetail.achivementSecondPlay = _varAchivementCheck._varAchivementTimePlay.totalTimePlay;

        dataSaveDetail.achivementCountPerfectJump = _varAchivementCheck._varAchivementJump.totalInGame;

        dataSaveDetail.achivementCountPerfectLanding = _varAchivementCheck._varAchivementLanding.totalInGame;

        dataSaveDetail.achivementCoinCollect = _varAchivementCheck._varAchivementCoin.totalInGame;

        dataSaveDetail.achivementTrophyTake = _varAchivementCheck._varAchivementTrophy.totalInGame;
    }

    /// <summary>
    /// Progress toward achievement row index on a 0 to 100 scale. The index is also the position in
    /// SaveGame's achievement list, so the sheet rows and the saved list must line up.
    /// </summary>
    float GetAchivementPercentComplete(int index)
    {
        SaveGame.DataSaveDetail dataSaveDetail = SaveGame._this.dataSaveDetail;
        float outResult = 0;

        GameDesign.FileSkyDance_Challenges.Sheetachievements.PropertyDetail property = GameDesign.Instance._FileSkyDance_Challenges._Sheetachievements._propertyDetail[index];

        AchivementConfig.enumTypeAchivement typeAchivement = AchivementConfig.GetTypeAchivement(property.quest_ios_type);
        switch (typeAchivement)
        {
            case AchivementConfig.enumTypeAchivement.time_01:
                // time_01 targets are in hours: a value of 2 needs 7200 seconds of play.
                outResult = Mathf.InverseLerp(0f, (float)(property.quest_ios_value * 3600),
                    _varAchivementCheck._varAchivementTimePlay.totalTimePlay);
                break;
            case AchivementConfig.enumTypeAchivement.score_01:
                outResult = Mathf.InverseLerp(0f, (float)(property.quest_ios_value),
                    (float)(_varAchivementCheck._varAchivementScore.totalInGame));
                break;
            case AchivementConfig.enumTypeAchivement.score_02:
                outResult = Mathf.InverseLerp(0f, (float)(property.quest_ios_value),
                    (float)(_varAchivementCheck._varAchivementScore.totalInGameOnAir));
                break;

            case AchivementConfig.enumTypeAchivement.jump_01:
                outResult = Mathf.InverseLerp(0f, (float)(property.quest_ios_value),
                    (float)(_varAchivementCheck._varAchivementJump.totalInGame));
                break;

            case AchivementConfig.enumTypeAchivement.land_01:
                outResult = Mathf.InverseLerp(0f, (float)(property.quest_ios_value),
                    (float)(_varAchivementCheck._varAchivementLanding.totalInGame));
                break;

            case AchivementConfig.enumTypeAchivement.coin_01:
                outResult = Mathf.InverseLerp(0f, (float)(property.quest_ios_value),
                    (float)(_varAchivementCheck._varAchivementCoin.totalInGame));
                break;

            case AchivementConfig.enumTypeAchivement.trophy_01:
                outResult = Mathf.InverseLerp(0f, (float)(property.quest_ios_value),
                    (float)(_varAchivementCheck._varAchivementTrophy.totalInGame));
                break;
        }

        return outResult * 100f;
    }


    /// <summary>
    /// Each time it is allowed to run, every achievement still Doing is tested, and any at 100
    /// percent is handed to AchivementConfig.CompleteAchivement.
    /// </summary>
    void CheckHasAchivementCompleteInstance()
    {
        if (AutoPlayAction._this.IsPlayingRecord())
        {
            return;
        }

        if (TutorialControl._this.IsInTutorialState())
        {
            return;
        }

        //check state achivement
        SaveGame.DataSaveDetail dataSaveDetail = SaveGame._this.dataSaveDetail;
        for (int i = 0; i < dataSaveDetail.listAchivementDetail.Count; i++)
        {
            if (dataSaveDetail.listAchivementDetail[i].state == SaveGame.enumQuestState.Doing)
            {
                float percent = GetAchivementPercentComplete(i);

                if (percent >= 100f)
                {
                    AchivementConfig._this.CompleteAchivement(i);
                }
            }
        }

    }

    //end region - FunctionQuest
    private void Awake()
    {
        // Registers the singleton and caches the transform before Init or any other caller uses
        // them.
        _this = this;
        _transform = transform;
    }

    /// <summary>
    /// Unity editor Reset callback: restores the default jump direction.
    /// </summary>
    void Reset()
    {
        JumpPoint = Vector3.up;
    }

    /// <summary>
    /// Order matters here. The model must exist, and listQuestStatus, characterSoundPlay and
    /// dailyQuest must be set before Respawn, which uses all of them.
    /// </summary>
    public void Init()
    {
        

        OnChangeQualitySetting();
        // Spawn point that RePosition returns to on respawn and revive.
        _basePosition = transform.position;

        // Normalized so jump height depends only on the jump force values.
        JumpPoint.Normalize();

        //init model skin
        if (HudManager._this.IsIntroMode)
        {
            // The intro uses the character chosen by AutoPlayAction with its first skin; normal
            // play uses the shop selection and its skin.
            InitModel(AutoPlayAction._this.IndexModelIntro, 0);
        }
        else
        {
            InitModel(SaveGame._this.GetCharacterShopChoosingIndex(), SaveGame._this.GetCharacterSkinShopChoosingIndex());
        }
        


        _currentScore = 0;
        _currentDistance = 0;
        dailyQuest = new DailyQuest();
        listQuestStatus = new varQuestStatus[SaveGame._this.dataSaveDetail.questState.Length];

        characterSoundPlay = GetComponentInChildren<CharacterSoundPlay>();

        ResetScore();
        Respawn();

        SunFollow._this.Init();
        AutoPlayAction._this.Init();
    }

    /// <summary>
    /// Shows the projector shadow at quality levels 0 to 4 and the dust particles above that, never
    /// both. Init calls it, and it is public so it can run again later.
    /// </summary>
    public void OnChangeQualitySetting()
    {
        //change setting
        if (QualitySettings.GetQualityLevel() <= 4)
        {
            ParticalDust.SetActive(false);
            ProjectorShadow.gameObject.SetActive(true);

        }
        else
        {
            ParticalDust.SetActive(true);
            ProjectorShadow.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Instantiates the prefab whose path uses 1-based numbers: index 0 with skin 2 loads
    /// Man_1_Skin_3. Each call creates a new scene object that the caller owns and must destroy.
    /// </summary>
    public CharacterModel GetCharacterModel(int index, int skin)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("SceneGameplay/Prefab/CharacterModel/Man_{0}_Skin_{1}", index + 1, skin + 1);
        GameObject objContent = Instantiate(Resources.Load(sb.ToString())) as GameObject;

        return objContent.GetComponent<CharacterModel>();
    }


    /// <summary>
    /// Replaces any current model. The visible model and its clone are destroyed before two fresh
    /// instances are made from the same prefab.
    /// </summary>
    public void InitModel(int index, int skin)
    {
        //destroy Instance Have
        if (_currentCharacterModel != null)
        {
            Destroy(_currentCharacterModel._cloneModel.gameObject);
            Destroy(_currentCharacterModel.gameObject);
        }


        _currentCharacterModel = GetCharacterModel(index, skin);


        _currentCharacterModel.transform.SetParent(_transform);
        // Places the model one unit below the root.
        _currentCharacterModel.transform.localPosition = Vector3.down;
        _currentCharacterModel.transform.localEulerAngles = Vector3.zero;
        _currentCharacterModel.gameObject.AddComponent<CharacterTriggerAnim>();

        // The second instance is the clone. Its renderers are hidden and it animates even
        // off-screen, so its hip can guide the root during the start cinematic. Respawn activates
        // it, and the end of the cinematic deactivates it.
        _currentCharacterModel._cloneModel = GetCharacterModel(index, skin);


        _currentCharacterModel._cloneModel.gameObject.name += "AnimClone";
        _currentCharacterModel._cloneModel._animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;

        SkinnedMeshRenderer[] listSkinnedMeshModel = _currentCharacterModel._cloneModel.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < listSkinnedMeshModel.Length; i++)
        {
            listSkinnedMeshModel[i].enabled = false;
        }

        MeshRenderer[] listMeshrenderer = _currentCharacterModel._cloneModel.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < listMeshrenderer.Length; i++)
        {
            listMeshrenderer[i].enabled = false;
        }

        _currentCharacterModel._cloneModel.gameObject.SetActive(false);


        // The lean target and ragdoll list must point at the new model, because the old transforms
        // have just been destroyed.
        _varEffectGroundTurnLR._animTransform = _currentCharacterModel.transform;
        _childRigidBodiesRagdoll = _currentCharacterModel.transform.GetComponentsInChildren<Rigidbody>();

        CharacterSoundPlay._this.SetAudioClipFromModel(_currentCharacterModel);

        // Character sheet rows use the same 0-based index as the prefab number minus one.
        _characterName = GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[index].name;

    }

    /// <summary>
    /// Copies speeds and forces from the segment for _currentLevelSegment. Intro mode and an
    /// unfinished tutorial use SegmentManager's current segment instead.
    /// </summary>
    void ConfigValueForSegment()
    {
        SegmentConfig config = SegmentManager._this.GetSegment(_currentLevelSegment);
        if (HudManager._this.IsIntroMode || SaveGame._this.dataSaveDetail.StateTutorial != SaveGame.StateTutorial.Complete)
        {
            config = SegmentManager._this.GetCurrentSegmentConfig();
        }


        _currentAcceletaionSpeed = config.AccelerationSpeed;
        _currentAcceletaionSpeedMoveOnAir = config.AccelerationSpeedMoveOnAir;
        _currentAccelerationSpeedOnAir = config.AccelerationSpeedOnAir;
        _currentAccelerationSpeedOnAirMax = config.AccelerationSpeedOnAirMax;

        _currentSpeedMove = config.SpeedMove;

        _currentMultiplyOnAirSpeed = config.MultiplyOnAirSpeed;
        _currentMultiplyOnAirShortJumpSpeed = config.MultiplyOnAirShortJumpSpeed;

        _currentJumpForce = config.JumpForce;
        _currentJumpForceShortJump = config.JumpForceShortJump;
        _currentJumpPushForce = config.JumpPushForce;
        _currentForceGravity = config.ForceGravity;
        _currentForceGravityShortJump = config.ForceGravityShortJump;

        _currentForceSpeedWhenToGround = config.ForceSpeedWhenToGround;
        _currentTimeOnAirBeforeDie = config.TimeOnAirBeforeDie;
    }

    /// <summary>
    /// Does nothing until InitModel has filled the list.
    /// </summary>
    void SetChildRigidBodiesKinematic(bool isKinematic)
    {
        if (_childRigidBodiesRagdoll != null)
        {
            foreach (Rigidbody rb in _childRigidBodiesRagdoll)
            {
                rb.isKinematic = isKinematic;
            }
        }
    }

    public void RePosition()
    {
        transform.position = _basePosition;
        transform.eulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Puts the character back at the spawn point, idle and without control, to wait for StartGame
    /// or SetRestartNow. It also rebuilds quest and achievement counters from save.
    /// </summary>
    public void Respawn()
    {
        // Re-enables the animator that OnDie turned off.
        _currentCharacterModel._animator.enabled = true;
        _varStartEffect.StartState = 0;

        _isCanControl = false;

        //reset level segment
        _currentLevelSegment = 0;

        // Must run before the _Now values below are set, because they copy from the freshly loaded
        // segment values.
        ConfigValueForSegment();

        _rigidbody.useGravity = true;

        _characterStateMode = enumCharacterStateMode.CHARACTER_STATE_NORMAL_MODE;
        IsMoveLeft = false;
        IsMoveRight = false;

        _characterState = enumCharacterState.CHARACTER_STATE_RUN;

        _currentTimeDelayFlyModeBeforeDie = 0f;
        RePosition();
        _rigidbody.velocity = Vector3.zero;
        _controlType = enumControlType.CONTROL_TYPE_MOVE;
        // Clearing path and road makes the first ground touch count as a new path and a newer
        // road, which spawns a road at level 0.
        CurrentPath = null;
        CurrentPathModelCurve = null;
        CurrentRoad = null;
        _currentTimeAddScore = 0f;
        _currentCoin = 0f;
        _reviveTimes = 0;
        NumRestarNow++;
        _zoneJumpType = enumTypeJump.TYPE_JUMP_SHORT;
        _currentJumpType = _zoneJumpType;
        // A respawn starts as if the last jump were short.
        _currentForceGravityNow = _currentForceGravityShortJump;
        _currentMultiplyOnAirSpeedNow = _currentMultiplyOnAirShortJumpSpeed;
        _curveHoldState = -1;
        // Ragdoll bodies stay kinematic so the animator drives the model.
        SetChildRigidBodiesKinematic(true);

        // The clone is shown again for the next start cinematic.
        _currentCharacterModel._cloneModel.gameObject.SetActive(true);

        _currentCharacterModel._animator.SetBool("HasStartGameNoZ", false);
        _currentCharacterModel._cloneModel._animator.SetBool("HasStartGame", false);

        _currentCharacterModel._animator.Play("idle");
        _currentCharacterModel._cloneModel._animator.Play("idle");


        _varEffectGroundTurnLR._baseY = 0f;
        _varEffectGroundTurnLR._currentY = 0f;
        _varEffectGroundTurnLR._animTransform.eulerAngles = Vector3.zero;

        _varTrickShot.statePerfectJump = 0;
        _varHelperJump.state = 0;

        // Lifetime totals are reloaded from save, so anything gained since OnDie last wrote them
        // is replaced by the saved values.
        SynQuestCheckFromSave();
        ResetQuestVar();
        SynAchivementCheckFromSave();
        characterSoundPlay.Respawn();

        _varCheckCharacterStuck.State = 0;

        // An unfinished tutorial restarts from its first step on every respawn.
        if (SaveGame._this.dataSaveDetail.StateTutorial != SaveGame.StateTutorial.Complete)
        {
            SaveGame._this.dataSaveDetail.StateTutorial = SaveGame.StateTutorial.Jump1;
        }

        dailyQuest.ConfigValue();
    }

    public void ResetScore()
    {
        _currentScore = 0;
        _currentDistance = 0;
    }

    /// <summary>
    /// Grounded means RUN only. PUSH_JUMP, ON_AIR, DIE and REVIVE all count as airborne for forward
    /// speed, steering and extra gravity.
    /// </summary>
    bool IsGround()
    {
        return _characterState == enumCharacterState.CHARACTER_STATE_RUN;
    }

    public bool IsFlyMode()
    {
        return _characterStateMode == enumCharacterStateMode.CHARACTER_STATE_FLY_MODE;
    }

    /// <summary>
    /// Catches landings that OnCollisionEnter skipped. If the ground is touched again while still
    /// in PUSH_JUMP, Enter leaves the state alone. Once UpdateCharacterState turns it into ON_AIR
    /// while contact continues, this callback lands the character.
    /// </summary>
    void OnCollisionStay(Collision colide)
    {

        if (colide.gameObject.CompareTag("Ground"))
        {
            if (_characterState == enumCharacterState.CHARACTER_STATE_DIE)
            {
                return;
            }

            // This landing mirrors OnCollisionEnter's animation, velocity reset and long-jump
            // push. It skips the landing sounds, quest checks, road progress and buffered jump.
            if (_characterState == enumCharacterState.CHARACTER_STATE_ON_AIR)
            {
                _characterState = enumCharacterState.CHARACTER_STATE_RUN;

                switch (_currentJumpType)
                {
                    case enumTypeJump.TYPE_JUMP_LONG:
                        _currentCharacterModel._animator.Play("Roll");
                        break;
                    case enumTypeJump.TYPE_JUMP_SHORT:
                        _currentCharacterModel._animator.Play("JumpShortEnd");
                        break;
                    case enumTypeJump.TYPE_JUMP_FLIP:
                        _currentCharacterModel._animator.Play("JumpFlipEnd");
                        break;
                }

                _rigidbody.velocity = Vector3.zero;//refresh speed downside


                if (_currentJumpType == enumTypeJump.TYPE_JUMP_LONG)
                {
                    //push bot
                    _rigidbody.AddForce(transform.forward * _currentForceSpeedWhenToGround); // speed push rolling after begin land
                }
            }


            // Any ground contact ends fly mode.
            if (_characterStateMode == enumCharacterStateMode.CHARACTER_STATE_FLY_MODE)
            {
                _characterStateMode = enumCharacterStateMode.CHARACTER_STATE_NORMAL_MODE;
            }
        }
        else if (colide.gameObject.CompareTag("Obstacle"))
        {
            CheckTypeDieWhenHitObstacle();
        }
    }

    /// <summary>
    /// Maps the current state to a death cause. Flip jumps count as short jumps, and DIE or REVIVE
    /// states cause nothing.
    /// </summary>
    void CheckTypeDieWhenHitObstacle()
    {
        //check true character die "Long jump", "Short jump", "Run"
        if (_characterState == enumCharacterState.CHARACTER_STATE_RUN)
        {
            OnDie(enumTypeDie.HitObstacleWhenRun);
        }
        else if (_characterState == enumCharacterState.CHARACTER_STATE_ON_AIR || _characterState == enumCharacterState.CHARACTER_STATE_PUSH_JUMP)
        {
            if (_currentJumpType == enumTypeJump.TYPE_JUMP_LONG)
            {
                OnDie(enumTypeDie.HitObstacleWhenLongJump);
            }
            else
            {
                OnDie(enumTypeDie.HitObstacleWhenShortJump);
            }
        }
    }

    /// <summary>
    /// Ground contact resolves landings. It returns the state to RUN with landing animation and
    /// sound, checks landing quests for the first touch of a new path after a long jump, advances
    /// roads and segments, and fires any buffered jump.
    /// </summary>
    void OnCollisionEnter(Collision colide)
    {
        if (colide.gameObject.CompareTag("Obstacle"))
        {
            CheckTypeDieWhenHitObstacle();
        }
        else if (colide.gameObject.CompareTag("Ground"))
        {

            if (_characterState == enumCharacterState.CHARACTER_STATE_DIE)
            {
                return;
            }

            bool isBeginLand = false;
            bool isStartRoll = false;
            string animationPlay = string.Empty;
            // Velocity is captured before it is zeroed below, because the sideways landing-trick
            // test needs the speed the character arrived with.
            Vector3 refSpeed = _rigidbody.velocity;

            // A fired buffered jump (state 3) or a plain jump (state 1) ends here. State 2
            // survives so the buffered jump can fire at the end of this method.
            if (_varHelperJump.state == 1 || _varHelperJump.state == 3)
            {
                _varHelperJump.state = 0;
            }

            // Only an ON_AIR state counts as a landing; touching ground in PUSH_JUMP leaves the
            // state unchanged.
            if (_characterState == enumCharacterState.CHARACTER_STATE_ON_AIR)
            {
                isStartRoll = true;
                _characterState = enumCharacterState.CHARACTER_STATE_RUN;

                switch (_currentJumpType)
                {
                    case enumTypeJump.TYPE_JUMP_LONG:
                        animationPlay = "Roll";                        
                        break;
                    case enumTypeJump.TYPE_JUMP_SHORT:
                        animationPlay = "JumpShortEnd";                        
                        break;
                    case enumTypeJump.TYPE_JUMP_FLIP:
                        animationPlay = "JumpFlipEnd";                        
                        break;
                }

                _rigidbody.velocity = Vector3.zero;//refresh speed downside

                if (_currentJumpType == enumTypeJump.TYPE_JUMP_LONG)
                {
                    //push bot
                    _rigidbody.AddForce(transform.forward * _currentForceSpeedWhenToGround); // speed push rolling after begin land

                    isBeginLand = true;
                    characterSoundPlay.PlaySoundLongJumpLand();
                }
                else
                {
                    characterSoundPlay.PlaySoundShortJumpLand();
                }
            }


            if (_characterStateMode == enumCharacterStateMode.CHARACTER_STATE_FLY_MODE)
            {
                _characterStateMode = enumCharacterStateMode.CHARACTER_STATE_NORMAL_MODE;
            }

            //if land
            if (isBeginLand)
            {
                // Long-jump landings stop the wind sound started while falling and mark the
                // landing for the moment-jump quest; other ground contacts clear that mark.
                CharacterSoundPlay._this.EndWindEffect();

                _varQuestCheck._varQuestMomentLandJump.stateLanding = 1;

            }
            else
            {
                _varQuestCheck._varQuestMomentLandJump.stateLanding = 0;
            }

            //quest about land
            PathModel pathColide = colide.gameObject.GetComponent<PathModel>();
            // Landing quests run once per path, so further contacts with the same path skip them.
            if (CurrentPath != pathColide)
            {
                CurrentPath = pathColide;

                // Only long-jump landings are scored.
                if (isBeginLand)
                {

                    // A landing is perfect when any collider within 5 units straight below carries
                    // the TrickshotsPerfectLanding tag.
                    RaycastHit[] raycastHits = Physics.RaycastAll(_transform.position, -_transform.up, 5f);

                    bool checkOnCenter = false;
                    for (int i = 0; i < raycastHits.Length; i++)
                    {
                        if (raycastHits[i].collider.CompareTag("TrickshotsPerfectLanding"))
                        {
                            checkOnCenter = true;
                            break;
                        }
                    }

                    if (checkOnCenter)
                    {
                        CompleteTrickShot(enumTypeTrickShot.LandInTheMiddleOfThePlatform);
                        _varQuestCheck._varQuestComboJumpAfterLanding.isPerfectLanding = true;

                        _varQuestCheck._varQuestMomentLandJump.stateLanding = 2;

                        //assume character jump on charm platform

                        if (_varQuestCheck._varQuestComboCharmLand.isActiveCheck)
                        {
                            // isActiveCheck is set by a canyon pass and cleared after every ground
                            // contact, so only a perfect landing on the first ground touched after
                            // the canyon counts here.
                            _varQuestCheck._varQuestComboCharmLand.totalInOneRun++;
                            _varQuestCheck._varQuestComboCharmLand.totalInGame++;
                        }


                        // Sun landings count only while the sun is centred; landings while there
                        // is neither sun nor moon always count.
                        SunFollow.TypeTimeEnviorment typeTimeEnviorment = SunFollow._this.GetCurrentTime();
                        switch (typeTimeEnviorment)
                        {
                            case SunFollow.TypeTimeEnviorment.sun:
                                if (SunFollow._this.IsSunInCenter())
                                {
                                    _varQuestCheck._varQuestPerfectLanding.totalWhenSun++;
                                }
                                break;

                            case SunFollow.TypeTimeEnviorment.noSunMoon:
                                _varQuestCheck._varQuestPerfectLanding.totalWhenNoSunMoon++;
                                break;

                        }

                    }
                    else
                    {
                        // A non-perfect long-jump landing on a new path breaks the perfect-landing
                        // streak.
                        _varQuestCheck._varQuestPerfectLanding.currentInRow = 0;
                        _varQuestCheck._varQuestComboJumpAfterLanding.isPerfectLanding = false;
                    }




                    // Landing on a new path ends an unfinished zigzag attempt.
                    if (_varQuestCheck._varQuestZicZac.State == 1)
                    {
                        _varQuestCheck._varQuestZicZac.State = 0;
                    }

                    //landtrick
                    float minSidewaysSpeed = 5f;

                    // Local axes make left and right relative to the runner's facing: a local x of
                    // -7 counts from the left, and 3 counts for neither side.
                    Vector3 localSpeed = _transform.InverseTransformDirection(refSpeed);
                    // Landing with a sideways speed (along the runner's own x) beyond 5 units in
                    // either direction counts as a landing trick from that side.
                    if (localSpeed.x < -minSidewaysSpeed)
                    {
                        //landing while driving left (hold turn left button and character jump/land)
                        _varQuestCheck._varQuestLandTrick.countFromTheLeft++;
                        _varQuestCheck._varQuestLandTrick.totalFromTheLeft++;

                        if (checkOnCenter)
                        {
                            _varQuestCheck._varQuestLandTrick.countPerfectFromTheLeft++;

                            _varQuestCheck._varQuestLandTrick.totalPerfectFromTheLeft++;
                        }
                    }
                    else if (localSpeed.x > minSidewaysSpeed)
                    {
                        //land while driving right (hold turn right button and character jump/land)
                        _varQuestCheck._varQuestLandTrick.countFromTheRight++;
                        _varQuestCheck._varQuestLandTrick.totalFromTheRight++;

                        if (checkOnCenter)
                        {
                            _varQuestCheck._varQuestLandTrick.countPerfectFromTheRight++;
                            _varQuestCheck._varQuestLandTrick.totalPerfectFromTheRight++;
                        }
                    }

                }
            }

            //moment land start time
            if (_varQuestCheck._varQuestMomentLandJump.stateLanding > 0)
            {
                // Records wall-clock landing time; Jump counts a jump that comes less than 0.1 s
                // later.
                _varQuestCheck._varQuestMomentLandJump.timeLanding = DateTime.Now;
            }


            //BoostSpeed
            RoadModel currentRoadModel = pathColide.GetComponentsInParent<RoadModel>()[0];
            // The nearest RoadModel above the path is compared by spawn index; touching an older
            // road again changes nothing.
            bool isNewerRoad = false;

            if (CurrentRoad == null)
            {
                isNewerRoad = true;
            }
            else if (currentRoadModel._indexSpawn > CurrentRoad._indexSpawn)
            {
                isNewerRoad = true;
            }

            if (isNewerRoad)
            {
                CurrentRoad = currentRoadModel;
                int newLevel = CurrentRoad._levelSegment;
                // The level only rises here, so touching a newer road with a lower level keeps the
                // current settings.
                if (newLevel > _currentLevelSegment)
                {
                    _currentLevelSegment = newLevel;
                    ConfigValueForSegment();
                }

                // Each newer road touched triggers one new road spawn at the current level.
                SegmentManager._this.SpawnNewRoad(_currentLevelSegment);
            }


            //end region quest

            _varQuestCheck._varQuestComboCharmLand.isActiveCheck = false;


            //end land       
            if (isStartRoll)
            {
                // A jump pressed while falling fires on touchdown instead of the landing
                // animation. Jump leaves state 2 as it is, and state 3 marks the buffered jump as
                // used.
                if (_varHelperJump.state == 2)
                {
                    Jump();
                    _varHelperJump.state = 3;
                }
                else
                {
                    _currentCharacterModel._animator.Play(animationPlay);
                }
            }
                
        }
    }

    /// <summary>
    /// Leaving the ground while already moving down, as when running off an edge, counts as a long
    /// fall. It sets ON_AIR with long-jump gravity and air speed and restarts the airborne timer. A
    /// normal jump leaves the ground with upward velocity and fails this test.
    /// </summary>
    void OnCollisionExit(Collision colide)
    {
        if (colide.gameObject.CompareTag("Ground"))
        {
            //begin on air
            //if falldown through the ground -> full jump action
            if (_rigidbody.velocity.y <= -0.05f)
            {
                _currentJumpType = enumTypeJump.TYPE_JUMP_LONG;
                _characterState = enumCharacterState.CHARACTER_STATE_ON_AIR;
                _currentTimeDelayFlyModeBeforeDie = 0;

                _currentForceGravityNow = _currentForceGravity;
                _currentMultiplyOnAirSpeedNow = _currentMultiplyOnAirSpeed;

                _currentCharacterModel._animator.Play("JumpMid");
            }
        }
    }

    /// <summary>
    /// Quest and achievement coin counters take 2 per coin under double coin, but the while-jumping
    /// counters take 1. _currentCoin is not touched here; AddCoin adds to it.
    /// </summary>
    public void OnTriggerCoinObstacle()
    {
        characterSoundPlay.PlaySoundCoinPickup();

        int addCoin = 1;

        if (SaveGame._this.dataSaveDetail.isDoubleCoin)
        {
            addCoin = 2;
        }

        _varQuestCheck._varQuestCollectCoin.totalInOneRun = _varQuestCheck._varQuestCollectCoin.totalInOneRun + addCoin;
        _varQuestCheck._varQuestCollectCoin.totalInGame = _varQuestCheck._varQuestCollectCoin.totalInGame + addCoin;

        //plus coin jump
        if (_characterState == enumCharacterState.CHARACTER_STATE_ON_AIR || _characterState == enumCharacterState.CHARACTER_STATE_PUSH_JUMP)
        {
            _varQuestCheck._varQuestCollectCoin.whileJumpingTotalInOneRun++;
            _varQuestCheck._varQuestCollectCoin.whileJumpingTotalInGame++;
        }

        _varAchivementCheck._varAchivementCoin.totalInGame += addCoin;
    }

    /// <summary>
    /// Dispatches on the trigger's tag; each collider is handled by the first tag it matches.
    /// </summary>
    void OnTriggerEnter(Collider colide)
    {
        if (colide.gameObject.CompareTag("beginCurve"))
        {
            PathModelCurve curve = colide.gameObject.transform.parent.gameObject.GetComponent<PathModelCurve>();
            // Only the curve's own begin collider starts the turn, matched by instance id, so
            // other colliders with this tag under the same parent start nothing.
            if (curve._beginCurve.GetInstanceID() == colide.gameObject.GetInstanceID())
            {
                CurrentPathModelCurve = curve;
                _controlType = enumControlType.CONTROL_TYPE_ROTATE;
                _curveHoldState = 0;
            }
        }
        else if (colide.gameObject.CompareTag("coinMagnus"))
        {
            colide.gameObject.GetComponentInParent<CoinObstacle>().OnCoinMagnus();
        }
        else if (colide.gameObject.CompareTag("highJumpObstacle"))
        {
            _zoneJumpType = enumTypeJump.TYPE_JUMP_LONG;
        }
        else if (colide.gameObject.CompareTag("hintHighJump"))
        {
            // Marks the next jump as a perfect jump; Jump reads the flag and clears it.
            _varTrickShot.statePerfectJump = 1;

            if (!HudManager._this.IsIntroMode && !TutorialControl._this.IsInTutorialState())
            {
                // The first hint passed in normal play freezes time and fades in the hint. The
                // tween uses estimated time so it still runs with timeScale at 0, and Jump
                // restores time while this counter is 1.
                SegmentManager._this.CurrentHintHighJumpPass++;
                if (SegmentManager._this.CurrentHintHighJumpPass == 1)
                {
                    Time.timeScale = 0;
                    _currentCharacterModel._animator.speed = 0;
                    HudManager._this.TutorialHintHighJumpAll.gameObject.SetActive(true);
                    HudManager._this.TutorialHintHighJumpAll.alpha = 0;
                    LeanTween.alphaCanvas(HudManager._this.TutorialHintHighJumpAll, 1, 0.5f).setUseEstimatedTime(true);
                }
            }
        }
        else if (colide.gameObject.CompareTag("TrickshotsPassThroughCanyon"))
        {
            CompleteTrickShot(enumTypeTrickShot.PassThroughCanyon);
        }
        else if (colide.gameObject.CompareTag("EventMissPlatform"))
        {
            // Missing the platform kills at once through this trigger, separately from the
            // airborne timer.
            OnDie(enumTypeDie.MissThePlatform);
        }
        else if (colide.gameObject.CompareTag("Trophy"))
        {
            colide.gameObject.GetComponent<Trophy>().OnTakeTrophy();
        }
        else if (colide.gameObject.CompareTag("SandFallColide"))
        {
            _varQuestCheck._varQuestHitSandFall.totalHitInOneRun++;
            _varQuestCheck._varQuestHitSandFall.totalHitInGame++;

            //check on air
            if (_characterState == enumCharacterState.CHARACTER_STATE_ON_AIR && _currentJumpType == enumTypeJump.TYPE_JUMP_LONG)
            {
                // Only long jumps count as on-air hits; short and flip jumps do not.
                _varQuestCheck._varQuestHitSandFall.totalHitOnAirInOneRun++;
                _varQuestCheck._varQuestHitSandFall.totalHitOnAirInGame++;
            }
        }
        else if (colide.gameObject.CompareTag("TutorialEvent"))
        {
            TutorialEvent tutorialEvent = colide.gameObject.GetComponent<TutorialEvent>();

            switch (tutorialEvent.StateTutorial)
            {
                case SaveGame.StateTutorial.Jump1:
                    TutorialControl._this.StartTutorialJump1();
                    break;
                case SaveGame.StateTutorial.Jump2:
                    TutorialControl._this.StartTutorialJump2();
                    break;
                case SaveGame.StateTutorial.MoveRight:
                    TutorialControl._this.StartTutorialMoveRight();
                    break;
                case SaveGame.StateTutorial.MoveRightEnd:
                    TutorialControl._this.TutorialMoveRightEventEnd();
                    break;
                case SaveGame.StateTutorial.TurnLeftAtPlatform:
                    TutorialControl._this.StartTutorialTurnLeftAtPlatform();
                    break;
                case SaveGame.StateTutorial.TurnRightAtPlatform:
                    TutorialControl._this.StartTutorialTurnRightAtPlatform();
                    break;
                case SaveGame.StateTutorial.Jump3:
                    TutorialControl._this.StartTutorialJump3();
                    break;
                case SaveGame.StateTutorial.TrophyText:
                    TutorialControl._this.StartTutorialTrophyText();
                    break;
                case SaveGame.StateTutorial.Complete:
                    TutorialControl._this.StartTutorialComplete();
                    // Tutorial completion arms the stuck check from the current position.
                    _varCheckCharacterStuck.State = 1;
                    _varCheckCharacterStuck.LastPosition = _transform.position;
                    _varCheckCharacterStuck.TimeCheck = 0;
                    break;

            }
        }
    }

    /// <summary>
    /// Leaving an end marker that forces the camera switches to fly mode, and leaving the high-jump
    /// zone makes the next jump short again.
    /// </summary>
    void OnTriggerExit(Collider colide)
    {
        if (colide.gameObject.CompareTag("endMarker"))
        {
            if (_characterStateMode == enumCharacterStateMode.CHARACTER_STATE_NORMAL_MODE)
            {
                if (colide.gameObject.GetComponent<EndMarker>().IsForceCamera == true)
                {
                    _characterStateMode = enumCharacterStateMode.CHARACTER_STATE_FLY_MODE;
                }
            }
        }
        else if (colide.gameObject.CompareTag("highJumpObstacle"))
        {
            _zoneJumpType = enumTypeJump.TYPE_JUMP_SHORT;
        }
    }

    /// <summary>
    /// Runs once per life: while the state is DIE, further calls do nothing until Respawn or
    /// SetRevive change it.
    /// </summary>
    void OnDie(enumTypeDie typeDie)
    {
        if (_characterState != enumCharacterState.CHARACTER_STATE_DIE)
        {
            // Hands the score and seconds of the minute in progress to SaveGame before anything
            // else changes.
            SaveGame._this.Quest15MinScoreEventCharacterDie(_varQuestCheck._varQuestScorePoint.quest15MinCurrentScore
                , _varQuestCheck._varQuestScorePoint.quest15MinCurrentSecond);

            _isCanControl = false;
            IsMoveLeft = false;
            IsMoveRight = false;

            //Background music
            SoundBackGroundManager._this.StopBackGroundMusic();

            //save check quest
            SynQuestCheckToSave();

            //save check achivement
            SynAchivementCheckToSave();

            // Recorded so FixedUpdate can tell an obstacle death from a missed platform.
            LastTypeDie = typeDie;

            CameraControl._this.SetCameraStateDie();
            _characterState = enumCharacterState.CHARACTER_STATE_DIE;

            // Hands the body to physics: the animator is turned off, ragdoll bodies become
            // non-kinematic and the root body loses gravity.
            _currentCharacterModel._animator.enabled = false;
            SetChildRigidBodiesKinematic(false);
            _rigidbody.useGravity = false;
            HudManager._this.StartGameOver(typeDie);
            
            //region - effect
            SunFollow._this.SetFollow(false);
            for (int i = 0; i < CameraControl._this.listFollowChar.Length; i++)
            {
                CameraControl._this.listFollowChar[i].SetFollow(false);
            }

            // Only obstacle deaths play the hit sound.
            if (typeDie == enumTypeDie.HitObstacleWhenLongJump || typeDie == enumTypeDie.HitObstacleWhenRun || typeDie == enumTypeDie.HitObstacleWhenShortJump)
            {
                CharacterSoundPlay._this.PlaySoundHitObstacle();
            }

            CharacterSoundPlay._this.EndWindEffect();

            AutoPlayAction._this.EndRecord();
        }
    }

    /// <summary>
    /// Per-frame work once the start effect is done. It times the jump phase, kills after too long
    /// in the air, and pays score and distance. It also advances quest and achievement timers,
    /// times out the jump buffer, runs completion checks, detects a stuck runner and starts the
    /// wind sound.
    /// </summary>
    void UpdateCharacterState()
    {
        float scoreStep;
        switch (_characterState)
        {
            case enumCharacterState.CHARACTER_STATE_PUSH_JUMP:
                _currentTimePushJump += Time.deltaTime;

                if (_currentTimePushJump >= TimeEachPushJump)
                {
                    _currentTimePushJump = 0;
                }

                _currentTimeDelayPushJump += Time.deltaTime;

                // PUSH_JUMP ends on time here if JumpEnd has not already ended it.
                if (_currentTimeDelayPushJump >= TimeCanPushJump)
                {
                    // Becoming ON_AIR is what lets a later ground contact count as a landing, even
                    // though the character may still be rising.
                    _characterState = enumCharacterState.CHARACTER_STATE_ON_AIR;
                }

                break;
        }

        //count down on air to die
        if (_characterState == enumCharacterState.CHARACTER_STATE_PUSH_JUMP || _characterState == enumCharacterState.CHARACTER_STATE_ON_AIR)
        {
            _currentTimeDelayFlyModeBeforeDie += Time.deltaTime;

            // With TimeBeforeCameraChange at 2 and a segment limit of 4, fly mode starts after 2 s
            // in the air and death comes after 4 s.
            if (_currentTimeDelayFlyModeBeforeDie >= TimeBeforeCameraChange)
            {
                if (_characterStateMode == enumCharacterStateMode.CHARACTER_STATE_NORMAL_MODE)
                {
                    _characterStateMode = enumCharacterStateMode.CHARACTER_STATE_FLY_MODE;
                }
            }

            if (_currentTimeDelayFlyModeBeforeDie >= _currentTimeOnAirBeforeDie)
            {
                OnDie(enumTypeDie.MissThePlatform);
            }
        }

        //end region

        if (_characterState != enumCharacterState.CHARACTER_STATE_DIE)
        {    
            //add score
            _currentTimeAddScore += Time.deltaTime;

            // The while loop pays every whole step even after a long frame: 0.3 s of accumulated
            // time pays two steps and leaves 0.05 s.
            while (_currentTimeAddScore >= 0.125f)
            {
                _currentTimeAddScore -= 0.125f;
                scoreStep = 1f * SaveGame._this.GetCurrentMultiScore();
                AddScore(scoreStep);
                AddDistance(1f);
            }
            //end region


            _varQuestCheck._varQuestScorePoint.quest15MinCurrentSecond += Time.deltaTime;
            // Each full minute of play hands that minute's score to SaveGame's pool, and the
            // callback keeps the highest total reported. Subtracting 60 keeps the overshoot, so
            // 60.02 s continues at 0.02 s.
            if (_varQuestCheck._varQuestScorePoint.quest15MinCurrentSecond >= 60f)
            {
                SaveGame._this.OnCompleteIndexOfStorePool(_varQuestCheck._varQuestScorePoint.quest15MinCurrentScore, (double totalScoreGet) =>
                {
                    if (totalScoreGet > _varQuestCheck._varQuestScorePoint.currentQuest15MinTotalScore)
                    {
                        _varQuestCheck._varQuestScorePoint.currentQuest15MinTotalScore = totalScoreGet;
                    }
                });

                _varQuestCheck._varQuestScorePoint.quest15MinCurrentSecond -= 60f;
                _varQuestCheck._varQuestScorePoint.quest15MinCurrentScore = 0;
            }

            _varQuestCheck._varQuestSurvice.timeSurvice += Time.deltaTime;
        }

        //update _varHelperJump state
        if (_varHelperJump.state == 2)
        {
            // A buffered jump that does not reach the ground within 0.5 s falls back to state 1.
            _varHelperJump.timeDelay -= Time.deltaTime;
            if (_varHelperJump.timeDelay <= 0f)
            {
                _varHelperJump.state = 1;
            }
        }

        // Completion checks run only when the quest HUD reports complete, the daily quest is not
        // in progress and no HUD effect is playing.
        if (HudManager._this.IsCompleteHudQuest())
        {
            if (SaveGame._this.dataSaveDetail.dailyQuest.QuestState != SaveGame.enumQuestState.Doing && !HudManager._this.IsEffectDoing)
            {
                CheckHasQuestCompleteInstance();
                CheckHasAchivementCompleteInstance();

                //Collect trophy
                CheckCollectTroplyInstance();
            }
        }


        if (_characterState != enumCharacterState.CHARACTER_STATE_DIE)
        {

            if (_varCheckCharacterStuck.State == 1)
            {
                _varCheckCharacterStuck.TimeCheck = _varCheckCharacterStuck.TimeCheck + Time.deltaTime;
                // The first check comes after 1 s. A pass subtracts 0.5, so later checks come
                // every 0.5 s and compare against the position saved at the previous check. Moving
                // 0.5 units or less in that span counts as stuck and kills the character.
                if (_varCheckCharacterStuck.TimeCheck >= 1f)
                {
                    float distance = Vector3.Distance(_transform.position, _varCheckCharacterStuck.LastPosition);
                    if (distance <= 0.5f)
                    {
                        //die
                        OnDie(enumTypeDie.HitObstacleWhenRun);
                    }
                    else
                    {
                        _varCheckCharacterStuck.TimeCheck = _varCheckCharacterStuck.TimeCheck - 0.5f;
                        _varCheckCharacterStuck.LastPosition = _transform.position;
                    }
                }
            }

            // Play time counts only while alive.
            _varAchivementCheck._varAchivementTimePlay.totalTimePlay += Time.deltaTime;
        }

        //sound
        if (_characterState == enumCharacterState.CHARACTER_STATE_ON_AIR)
        {
            if (_currentJumpType == enumTypeJump.TYPE_JUMP_LONG)
            {
                if (_rigidbody.velocity.y < 0)
                {
                    CharacterSoundPlay._this.StartWindEffect();
                }
            }
        }
    }

    /// <summary>
    /// Physics-step movement once the start effect is done. It follows curves in ROTATE mode, runs
    /// straight with steering in MOVE mode, adds extra gravity when falling and tracks the zigzag
    /// quest.
    /// </summary>
    void FixedUpdate()
    {
        if (_varStartEffect.StartState < 10)
        {
            return;
        }

        if (_characterState == enumCharacterState.CHARACTER_STATE_DIE)
        {
            // After hitting an obstacle the body is left to the ragdoll; after missing a platform
            // the movement below continues.
            if (LastTypeDie == enumTypeDie.HitObstacleWhenLongJump || LastTypeDie == enumTypeDie.HitObstacleWhenRun || LastTypeDie == enumTypeDie.HitObstacleWhenShortJump)
            {
                return;
            }
        }

        if (_controlType == enumControlType.CONTROL_TYPE_ROTATE)
        {
            bool isCanRotate = false;
            // Turning needs the button for the curve's direction. Pressing both buttons cancels
            // it, and state 3 forces the turn on.
            if (CurrentPathModelCurve._currentTypeTurn == PathModelCurve.enumTypeTurn.TurnRight && IsMoveRight)
            {
                isCanRotate = true;
            }
            else if (CurrentPathModelCurve._currentTypeTurn == PathModelCurve.enumTypeTurn.TurnLeft && IsMoveLeft)
            {
                isCanRotate = true;
            }

            if (IsMoveLeft && IsMoveRight)
            {
                isCanRotate = false;
            }

            // Both timers run on every step in ROTATE mode; the init and resume branches overwrite
            // them, so only time after one of those branches affects progress.
            _currentTimeRotate += Time.deltaTime;
            _currentTimeRotateChar += Time.deltaTime;

            if (_curveHoldState == 3)
            {
                isCanRotate = true;
            }

            if (isCanRotate)
            {
                // First turn on this curve: InitPoint supplies the curve duration, and position
                // and facing both start from zero.
                if (_curveHoldState == 0)
                {
                    float currentOffset = 0;

                    CurrentPathModelCurve.InitPoint(transform, true, out currentOffset, out TimeRotate);

                    _currentTimeRotate = 0;
                    _curveHoldState = 1;

                    _currentTimeRotateChar = 0;
                    _currentTimeNeedRotateChar = TimeRotate;


                }
                else if (_curveHoldState == 2)
                {
                    //character run but too early
                    float deltaTimeRotate = 0;
                    float offset = 0;

                    // Resuming after running straight: InitPoint from the current position gives
                    // offset as a fraction of the curve. With offset 0.3 and TimeRotate 1,
                    // position resumes at 0.3 s, and facing turns from the current yaw over the
                    // remaining 0.7 s.
                    CurrentPathModelCurve.InitPoint(transform, false, out offset, out deltaTimeRotate);

                    _currentTimeRotate = offset * TimeRotate;

                    _curveHoldState = 1;

                    //reset hold direction
                    CurrentPathModelCurve._baseAngle = _transform.eulerAngles.y;

                    _currentTimeNeedRotateChar = TimeRotate - _currentTimeRotate;
                    _currentTimeRotateChar = 0;
                }

                float valuePercent = _currentTimeRotate / TimeRotate;

                // Crossing TimeToAutoPass locks the turn on through state 3.
                if (valuePercent >= TimeToAutoPass)
                {
                    _curveHoldState = 3;
                }


                // Only x and z come from the curve; height stays with the body, so a jump or fall
                // during a curve keeps its vertical motion.
                Vector3 posNew = CurrentPathModelCurve.GetCurrentPosition(valuePercent);

                //region angle-------------------------
                Vector3 vectorMove = posNew;
                vectorMove.y = transform.position.y;

                _rigidbody.MovePosition(vectorMove);      

                // Facing uses its own timer unless position progress has already reached the end
                // of the curve.
                if (valuePercent < 1)
                {
                    valuePercent = _currentTimeRotateChar / _currentTimeNeedRotateChar;
                }

                // LerpAngle takes the shorter way around, so base and target yaws on either side
                // of 0/360 still turn smoothly.
                float angle = Mathf.LerpAngle(CurrentPathModelCurve._baseAngle, CurrentPathModelCurve._targetAngle, valuePercent);

                Vector3 tmpAngle = _transform.eulerAngles;

                tmpAngle.y = angle;

                if (!AutoPlayAction._this.IsPlayingRecord())
                {
                    _transform.eulerAngles = tmpAngle;
                }

                // Reaching the end of the facing turn hands control back to normal movement.
                // _curveHoldState keeps its last value until the next curve trigger
                // sets it to 0.
                if (valuePercent >= 1)
                {
                    //the rotate is end
                    _controlType = enumControlType.CONTROL_TYPE_MOVE;
                }
            }
            else
            {
                // Releasing the turn mid-curve drops to state 2, and the character runs straight
                // along its current facing until turning resumes.
                if (_curveHoldState == 1)
                {
                    _curveHoldState = 2;//mean character run but not rotation
                }

                Vector3 newPosition = transform.position;

                float newSpeed = _currentSpeedMove;
                if (IsGround())
                {
                    newSpeed = _currentSpeedMove * Time.deltaTime;
                }
                else
                {
                    newSpeed = _currentSpeedMove * _currentMultiplyOnAirSpeedNow * Time.deltaTime;
                }


                newPosition += transform.forward * newSpeed;

                // Throughout FixedUpdate, writes to position, facing and sideways velocity are
                // skipped during recorded playback.
                if (!AutoPlayAction._this.IsPlayingRecord())
                {
                    _rigidbody.MovePosition(newPosition);
                }
            }

            //animation
            _varEffectGroundTurnLR._currentY = Mathf.MoveTowards(_varEffectGroundTurnLR._currentY, 0, EffectGroundTurnLRSpeedTurn * Time.deltaTime);

            // In ROTATE mode the lean eases back to zero.
            Vector3 tmpAnimAngle = _varEffectGroundTurnLR._animTransform.localEulerAngles;
            tmpAnimAngle.y = _varEffectGroundTurnLR._baseY + _varEffectGroundTurnLR._currentY;
            _varEffectGroundTurnLR._animTransform.localEulerAngles = tmpAnimAngle;
        }
        else if (_controlType == enumControlType.CONTROL_TYPE_MOVE)
        {
            if (_characterState == enumCharacterState.CHARACTER_STATE_REVIVE)
            {
                return;
            }

            // Forward motion is set by position on each step, and while airborne it is scaled by
            // the current on-air multiplier.
            Vector3 vectorMove = transform.position;

            if (IsGround())
            {
                vectorMove += transform.forward * _currentSpeedMove * Time.deltaTime;
            }
            else
            {
                vectorMove += transform.forward * _currentSpeedMove * _currentMultiplyOnAirSpeedNow * Time.deltaTime;
            }

            //region check left right
            Vector3 vectorHorizon = Vector3.zero;
            if (IsMoveLeft)
            {
                vectorHorizon -= transform.right;
            }
            if (IsMoveRight)
            {
                vectorHorizon += transform.right;
            }

            //region Acceleration control
            if (IsGround())
            {
                // Ground steering shifts position directly, and holding left and right together
                // cancels to zero.
                vectorMove = vectorMove + vectorHorizon * _currentAcceletaionSpeed * Time.deltaTime;

                //animation
                float anim = 0;

                if (IsMoveLeft)
                {
                    anim -= EffectGroundTurnLRMaxAngle;
                }
                if (IsMoveRight)
                {
                    anim += EffectGroundTurnLRMaxAngle;
                }

                _varEffectGroundTurnLR._currentY = Mathf.MoveTowards(_varEffectGroundTurnLR._currentY, anim, EffectGroundTurnLRSpeedTurn * Time.deltaTime);

                Vector3 tmpAngle = _varEffectGroundTurnLR._animTransform.localEulerAngles;
                tmpAngle.y = _varEffectGroundTurnLR._baseY + _varEffectGroundTurnLR._currentY;
                _varEffectGroundTurnLR._animTransform.localEulerAngles = tmpAngle;
            }
            else
            {
                // Air steering depends on _typeControl, and all three types read the same hold
                // flags.
                if (_typeControl == enumCharacterTypeControl.ControlType1)
                {
                    vectorMove = vectorMove + vectorHorizon * _currentAcceletaionSpeedMoveOnAir * Time.deltaTime;
                }
                else if (_typeControl == enumCharacterTypeControl.ControlType2)
                {
                    // ControlType2 pushes on world axes and clamps world x velocity, so the clamp
                    // follows world directions rather than the runner's facing.
                    _rigidbody.AddForce(vectorHorizon * _currentAccelerationSpeedOnAir * Time.deltaTime);

                    Vector3 refSpeed = _rigidbody.velocity;
                    if (refSpeed.x < -_currentAccelerationSpeedOnAirMax)
                    {
                        refSpeed.x = -_currentAccelerationSpeedOnAirMax;
                    }
                    else if (refSpeed.x > _currentAccelerationSpeedOnAirMax)
                    {
                        refSpeed.x = _currentAccelerationSpeedOnAirMax;
                    }

                    _rigidbody.velocity = refSpeed;
                }
                else if (_typeControl == enumCharacterTypeControl.ControlType3)
                {
                    //mean speed x system
                    Vector3 refSpeed = _transform.InverseTransformDirection(_rigidbody.velocity);


                    // Pushing against an existing sideways drift adds an extra half force on top
                    // of the normal one, which reverses direction faster.
                    float slowRate = 0.5f;
                    if (IsMoveLeft && !IsMoveRight && !AutoPlayAction._this.IsPlayingRecord())
                    {
                        if (refSpeed.x > 0)
                        {
                            _rigidbody.AddForce(-_transform.right * _currentAccelerationSpeedOnAirLeft * slowRate * Time.deltaTime);
                        }
                        _rigidbody.AddForce(-_transform.right * _currentAccelerationSpeedOnAirLeft * Time.deltaTime);

                        // The held side's force grows each step by
                        // AccelerationSpeedOnAirForControlType3 times itself times the step time.
                        // It resets to base on every touch change and jump.
                        _currentAccelerationSpeedOnAirLeft = _currentAccelerationSpeedOnAirLeft + _currentAccelerationSpeedOnAirLeft * AccelerationSpeedOnAirForControlType3 * Time.deltaTime;


                    }
                    if (IsMoveRight && !IsMoveLeft && !AutoPlayAction._this.IsPlayingRecord())
                    {
                        if (refSpeed.x < 0)
                        {
                            _rigidbody.AddForce(_transform.right * _currentAccelerationSpeedOnAirRight * slowRate * Time.deltaTime);
                        }
                        _rigidbody.AddForce(_transform.right * _currentAccelerationSpeedOnAirRight * Time.deltaTime);

                        _currentAccelerationSpeedOnAirRight = _currentAccelerationSpeedOnAirRight + _currentAccelerationSpeedOnAirRight * AccelerationSpeedOnAirForControlType3 * Time.deltaTime;
                    }

                    //speed limit
                    float valueMax = AccelerationSpeedOnAirMaxShortJump;
                    // The sideways cap is the short-jump constant unless the current jump is long,
                    // in which case the segment value applies.
                    if (_currentJumpType == enumTypeJump.TYPE_JUMP_LONG)
                    {
                        valueMax = _currentAccelerationSpeedOnAirMax;
                    }

                    refSpeed = _transform.InverseTransformDirection(_rigidbody.velocity);
                    if (refSpeed.x < -valueMax)
                    {
                        refSpeed.x = -valueMax;
                    }
                    else if (refSpeed.x > valueMax)
                    {
                        refSpeed.x = valueMax;
                    }


                    if (!AutoPlayAction._this.IsPlayingRecord())
                    {
                        _rigidbody.velocity = _transform.TransformDirection(refSpeed);
                    }
                }
                
                //end region

                if (_currentJumpType == enumTypeJump.TYPE_JUMP_LONG)
                {


                    //animation
                    float anim = 0;

                    if (IsMoveLeft)
                    {
                        anim -= EffectAirTurnLRMaxAngle;
                    }
                    if (IsMoveRight)
                    {
                        anim += EffectAirTurnLRMaxAngle;
                    }

                    // Long jumps lean with the air settings; short and flip jumps keep whatever
                    // lean they had.
                    _varEffectGroundTurnLR._currentY = Mathf.MoveTowards(_varEffectGroundTurnLR._currentY, anim, EffectAirTurnLRSpeedTurn * Time.deltaTime);

                    Vector3 tmpAngle = _varEffectGroundTurnLR._animTransform.localEulerAngles;
                    tmpAngle.y = _varEffectGroundTurnLR._baseY + _varEffectGroundTurnLR._currentY;
                    _varEffectGroundTurnLR._animTransform.localEulerAngles = tmpAngle;
                }
            }

            //end AcceleationControl

            if (!AutoPlayAction._this.IsPlayingRecord())
            {
                _rigidbody.MovePosition(vectorMove);
            }
        }

        //region - fall more going down
        if (!IsGround())
        {
            //fall more   

            if (_rigidbody.velocity.y < 0)
            {
                // Added only while descending, so the rise keeps the shape the jump force gave it.
                // After a MissThePlatform death this still pulls the body down, since the early
                // return above covers only obstacle deaths.
                _rigidbody.AddForce(-transform.up * _currentForceGravityNow * Time.deltaTime);
            }

        }

        //zicZac quest
        if (_varQuestCheck._varQuestZicZac.State == 1)
        {
            // Zigzag tracking, armed by a long jump: the hold direction is 1 for left only, 2 for
            // right only, and 0 for neither or both.
            int stateMove = 0;
            if (IsMoveLeft && !IsMoveRight)
            {
                stateMove = 1;
            }
            else if (IsMoveRight && !IsMoveLeft)
            {
                stateMove = 2;
            }


            if (stateMove > 0)
            {
                //move left right
                bool addStore = false;

                if (_varQuestCheck._varQuestZicZac.listStore.Count == 0)
                {
                    addStore = true;
                }
                else
                {
                    // A hold in progress that switches straight to the other side, without a
                    // release, starts the sequence over; holding the same side changes nothing.
                    varQuestZicZac.Store lastStore = _varQuestCheck._varQuestZicZac.listStore[_varQuestCheck._varQuestZicZac.listStore.Count - 1];
                    if (lastStore.State == 0)
                    {
                        if (lastStore.stateMove != stateMove)
                        {
                            _varQuestCheck._varQuestZicZac.listStore.Clear();
                            addStore = true;
                        }
                    }
                    else if (lastStore.State == 1)
                    {
                        //sometimes move fast left right
                        if (Time.realtimeSinceStartup - _varQuestCheck._varQuestZicZac.TimeBeginRest <= 0.2f)
                        {
                            // After a release, pressing the opposite side within 0.2 s of real
                            // time appends the next hold. Pressing the same side within 0.2 s adds
                            // nothing, and any press later than that starts over.
                            if (lastStore.stateMove != stateMove)
                            {
                                addStore = true;
                            }
                        }
                        else
                        {
                            _varQuestCheck._varQuestZicZac.listStore.Clear();
                            addStore = true;
                        }
                    }
                }

                //add store
                if (addStore)
                {
                    // Store is a class, so changing lastStore elsewhere edits the entry inside the
                    // list.
                    varQuestZicZac.Store newStore = new varQuestZicZac.Store();
                    newStore.stateMove = stateMove;
                    newStore.timeBegin = Time.realtimeSinceStartup;
                    newStore.State = 0;
                    _varQuestCheck._varQuestZicZac.listStore.Add(newStore);
                }
            }
            else if (stateMove == 0)
            {
                if (_varQuestCheck._varQuestZicZac.listStore.Count > 0)
                {
                    //rest
                    varQuestZicZac.Store lastStore = _varQuestCheck._varQuestZicZac.listStore[_varQuestCheck._varQuestZicZac.listStore.Count - 1];
                    if (lastStore.State == 0)
                    {
                        // A hold must last at least 0.4 s of real time to count, and a shorter one
                        // clears the list. Three counted holds finish the quest once: for example
                        // left 0.5 s, right 0.5 s and left 0.45 s with gaps under 0.2 s. State
                        // then stays 0 until the next long jump.
                        if (Time.realtimeSinceStartup - lastStore.timeBegin >= 0.4f)
                        {
                            lastStore.State = 1;
                            if (_varQuestCheck._varQuestZicZac.listStore.Count >= 3)
                            {
                                _varQuestCheck._varQuestZicZac.State = 0;//transform to state finished
                                _varQuestCheck._varQuestZicZac.totalInOneRun++;
                                _varQuestCheck._varQuestZicZac.totalInGame++;
                            }
                            else
                            {
                                _varQuestCheck._varQuestZicZac.TimeBeginRest = Time.realtimeSinceStartup;
                            }

                        }
                        else
                        {
                            _varQuestCheck._varQuestZicZac.listStore.Clear();
                        }
                    }
                }


            }
        }

        //end region - fall more going down

    }

    /// <summary>
    /// Back-key handling runs every frame; character logic waits until StartState reaches 10.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HudManager._this.OnButtonAndroidBackKey();
        }

        UpdateEffectStartGame();
        if (_varStartEffect.StartState < 10)
        {
            return;
        }

        UpdateCharacterState();
    }

    //Control
    public void TouchLeftBegin()
    {
        // Each touch handler acts only on a change of hold state. It resets that side's air force
        // to the base for the current jump type and records the action for AutoPlayAction.
        if (!_isCanControl)
        {
            return;
        }

        if (!TutorialControl._this.CanTouchLeftBegin())
            return;

        if (!IsMoveLeft)
        {
            IsMoveLeft = true;
            if (_currentJumpType == enumTypeJump.TYPE_JUMP_LONG)
            {
                _currentAccelerationSpeedOnAirLeft = _currentAccelerationSpeedOnAir;
            }
            else
            {
                _currentAccelerationSpeedOnAirLeft = AccelerationSpeedOnAirShortJump;
            }

            AutoPlayAction._this.AddAction(AutoPlayAction.enumAutoPlayAction.left);
        }
    }

    public void TouchLeftEnd()
    {
        if (!_isCanControl)
        {
            return;
        }

        if (!TutorialControl._this.CanTouchLeftEnd())
            return;

        if (IsMoveLeft)
        {
            IsMoveLeft = false;
            if (_currentJumpType == enumTypeJump.TYPE_JUMP_LONG)
            {
                _currentAccelerationSpeedOnAirLeft = _currentAccelerationSpeedOnAir;
            }
            else
            {
                _currentAccelerationSpeedOnAirLeft = AccelerationSpeedOnAirShortJump;
            }

            AutoPlayAction._this.AddAction(AutoPlayAction.enumAutoPlayAction.leftEnd);
        }
    }

    public void TouchRightBegin()
    {
        if (!_isCanControl)
        {
            return;
        }

        if (!TutorialControl._this.CanTouchRightBegin())
            return;

        if (!IsMoveRight)
        {
            IsMoveRight = true;
            if (_currentJumpType == enumTypeJump.TYPE_JUMP_LONG)
            {
                _currentAccelerationSpeedOnAirRight = _currentAccelerationSpeedOnAir;
            }
            else
            {
                _currentAccelerationSpeedOnAirRight = AccelerationSpeedOnAirShortJump;
            }

            AutoPlayAction._this.AddAction(AutoPlayAction.enumAutoPlayAction.right);
        }
    }

    public void TouchRightEnd()
    {
        if (!_isCanControl)
        {
            return;
        }

        if (!TutorialControl._this.CanTouchRightEnd())
            return;

        if (IsMoveRight)
        {
            IsMoveRight = false;
            if (_currentJumpType == enumTypeJump.TYPE_JUMP_LONG)
            {
                _currentAccelerationSpeedOnAirRight = _currentAccelerationSpeedOnAir;
            }
            else
            {
                _currentAccelerationSpeedOnAirRight = AccelerationSpeedOnAirShortJump;
            }

            AutoPlayAction._this.AddAction(AutoPlayAction.enumAutoPlayAction.rightEnd);
        }
    }

    /// <summary>
    /// Starts a jump only from RUN, or in any state during recorded playback. In the air it can
    /// only buffer a jump through _varHelperJump.
    /// </summary>
    public void Jump()
    {
        if (!_isCanControl)
        {
            return;
        }

        if (!TutorialControl._this.CanJumpBegin())
            return;

        // Pressing jump clears the pause set by the first high-jump hint.
        if (!HudManager._this.IsIntroMode && !TutorialControl._this.IsInTutorialState() && SegmentManager._this.CurrentHintHighJumpPass == 1)
        {
            Time.timeScale = 1;
            _currentCharacterModel._animator.speed = 1;
            HudManager._this.TutorialHintHighJumpAll.gameObject.SetActive(false);
        }

        //check
        if (_varHelperJump.state == 1)
        {
            // Pressed while falling after a jump, the press is buffered for 0.5 s so
            // OnCollisionEnter can fire it on touchdown.
            if (_rigidbody.velocity.y < 0f)
            {
                //JumpDelay
                _varHelperJump.state = 2;
                _varHelperJump.timeDelay = 0.5f;
            }
        }

        if (_characterState == enumCharacterState.CHARACTER_STATE_RUN || AutoPlayAction._this.IsPlayingRecord())
        {
            _characterState = enumCharacterState.CHARACTER_STATE_PUSH_JUMP;
            _currentTimeDelayPushJump = 0;
            _currentTimePushJump = 0;
            _currentTimeDelayFlyModeBeforeDie = 0;

            // The jump type comes from the zone the character is in; outside a high-jump zone the
            // jump is short or, half the time, flip.
            _currentJumpType = _zoneJumpType;

            if (_currentJumpType == enumTypeJump.TYPE_JUMP_SHORT)
            {
                if (UnityEngine.Random.value < 0.5f)
                {
                    _currentJumpType = enumTypeJump.TYPE_JUMP_FLIP;
                }
            }

            // Long jumps keep _currentJumpForce as set here; short and flip jumps switch to the
            // short-jump force.
            float jumpForce = _currentJumpForce;
            string animPlay = string.Empty;

            switch (_currentJumpType)
            {
                case enumTypeJump.TYPE_JUMP_SHORT:
                    _currentForceGravityNow = _currentForceGravityShortJump;
                    jumpForce = _currentJumpForceShortJump;
                    _currentMultiplyOnAirSpeedNow = _currentMultiplyOnAirShortJumpSpeed;

                    animPlay = "JumpShortBegin";
                    break;
                case enumTypeJump.TYPE_JUMP_FLIP:
                    _currentForceGravityNow = _currentForceGravityShortJump;
                    jumpForce = _currentJumpForceShortJump;
                    _currentMultiplyOnAirSpeedNow = _currentMultiplyOnAirShortJumpSpeed;

                    animPlay = "JumpFlipBegin";
                    break;
                case enumTypeJump.TYPE_JUMP_LONG:
                    _currentForceGravityNow = _currentForceGravity;
                    _currentMultiplyOnAirSpeedNow = _currentMultiplyOnAirSpeed;
                    animPlay = "JumpBegin";
                    break;
            }

            // The force goes along the normalized JumpPoint, and the animation restarts from its
            // first frame even if it is already playing.
            _rigidbody.AddForce(JumpPoint * jumpForce);
            //animation
            _currentCharacterModel._animator.Play(animPlay, -1, 0f);

            if (_currentJumpType == enumTypeJump.TYPE_JUMP_LONG)
            {
                _currentAccelerationSpeedOnAirLeft = _currentAccelerationSpeedOnAir;
                _currentAccelerationSpeedOnAirRight = _currentAccelerationSpeedOnAir;

                //zicZacQuest
                if (_varQuestCheck._varQuestZicZac.State == 0)
                {
                    // A long jump arms the zigzag check unless one is already running.
                    _varQuestCheck._varQuestZicZac.State = 1;
                    _varQuestCheck._varQuestZicZac.listStore.Clear();
                }

            }
            else
            {
                _currentAccelerationSpeedOnAirLeft = AccelerationSpeedOnAirShortJump;
                _currentAccelerationSpeedOnAirRight = AccelerationSpeedOnAirShortJump;
            }




            //region - TrickShots -Quest
            if (_varTrickShot.statePerfectJump == 1)
            {
                // The jump counts as perfect when a hintHighJump trigger was passed since the last
                // jump; a jump without one resets the perfect-jump streak.
                CompleteTrickShot(enumTypeTrickShot.PerformPerfectJump);
                if (_varQuestCheck._varQuestComboJumpAfterLanding.isPerfectLanding)
                {
                    _varQuestCheck._varQuestComboJumpAfterLanding.totalInOneRun++;
                    _varQuestCheck._varQuestComboJumpAfterLanding.totalInGame++;
                }

                // Moon jumps count only when SunFollow reports the sun centred and the current
                // time is moon.
                if (SunFollow._this.IsSunInCenter())
                {
                    SunFollow.TypeTimeEnviorment timeEnviorment = SunFollow._this.GetCurrentTime();
                    switch (timeEnviorment)
                    {
                        case SunFollow.TypeTimeEnviorment.moon:
                            _varQuestCheck._varQuestPerfectJump.totalWhenMoon++;
                            break;

                    }
                }
            }
            else
            {
                _varQuestCheck._varQuestPerfectJump.currentInRow = 0;
            }
            _varTrickShot.statePerfectJump = 0;

            //check hep jump sun near
            if (_varHelperJump.state == 0)
            {
                // Any jump made from state 0 enables the buffer for the next fall.
                _varHelperJump.state = 1;
            }

            _varQuestCheck._varQuestComboJumpAfterLanding.isPerfectLanding = false;

            if (_varQuestCheck._varQuestMomentLandJump.stateLanding > 0)
            {
                // A jump less than 0.1 s of wall-clock time after a long-jump landing counts, and
                // counts as perfect when that landing was perfect. Any jump clears the landing
                // mark.
                TimeSpan span = DateTime.Now - _varQuestCheck._varQuestMomentLandJump.timeLanding;
                if (span.TotalSeconds < 0.1)
                {
                    if (_varQuestCheck._varQuestMomentLandJump.stateLanding == 1)
                    {
                        _varQuestCheck._varQuestMomentLandJump.totalInOneRun++;
                        _varQuestCheck._varQuestMomentLandJump.totalInGame++;

                    }
                    else if (_varQuestCheck._varQuestMomentLandJump.stateLanding == 2)
                    {
                        _varQuestCheck._varQuestMomentLandJump.totalPerfectInOneRun++;
                        _varQuestCheck._varQuestMomentLandJump.totalPerfectInGame++;
                    }
                }

                _varQuestCheck._varQuestMomentLandJump.stateLanding = 0;

            }
            //end region - TrickShots - Quest


            characterSoundPlay.PlaySoundJump();
            AutoPlayAction._this.AddAction(AutoPlayAction.enumAutoPlayAction.jump);
        }
    }

    /// <summary>
    /// Releasing jump ends PUSH_JUMP early, and the release is recorded whatever the state.
    /// </summary>
    public void JumpEnd()
    {
        if (!_isCanControl)
        {
            return;
        }

        if (!TutorialControl._this.CanJumpEnd())
            return;

        if (_characterState == enumCharacterState.CHARACTER_STATE_PUSH_JUMP)
        {
            _characterState = enumCharacterState.CHARACTER_STATE_ON_AIR;
        }
        AutoPlayAction._this.AddAction(AutoPlayAction.enumAutoPlayAction.jumpEnd);
    }

    //region Cinematic

    public void StartGame()
    {

        // Begins the opening. The clone plays its start animation, and UpdateEffectStartGame keeps
        // the root at the current z gap from the clone's hip until SetEndCinematic.
        CameraControl._this.StartFollow();

        _varStartEffect.StartState = 1;

        _currentCharacterModel._animator.SetBool("HasStartGameNoZ", true);
        _currentCharacterModel._cloneModel._animator.SetBool("HasStartGame", true);


        _varStartEffect.OffsetZ = _transform.position.z - _currentCharacterModel._cloneModel._hip.position.z;

        _varCheckCharacterStuck.State = 1;
        _varCheckCharacterStuck.LastPosition = _transform.position;
        _varCheckCharacterStuck.TimeCheck = 0;
    }

    /// <summary>
    /// Acts only while the cinematic runs, so a second call does nothing. It hides the clone,
    /// starts the speed ramp and gives control.
    /// </summary>
    public void SetEndCinematic()
    {
        if (_varStartEffect.StartState == 1)
        {
            _varStartEffect.StartState = 2;
            _varStartEffect.TimeDelta = 0f;
            _currentCharacterModel._cloneModel.gameObject.SetActive(false);

            SetCanControl(true);
        }
    }

    /// <summary>
    /// Skips the cinematic and runs straight into the speed ramp with control on and the camera in
    /// its normal state.
    /// </summary>
    public void SetRestartNow()
    {
        ResetScore();
        _currentCharacterModel._animator.Play("Run");

        _varCheckCharacterStuck.State = 1;
        _varCheckCharacterStuck.LastPosition = _transform.position;
        _varCheckCharacterStuck.TimeCheck = 0;


        _varStartEffect.StartState = 2;
        _varStartEffect.TimeDelta = 0f;
        _currentCharacterModel._cloneModel.gameObject.SetActive(false);

        SetCanControl(true);
        CameraControl._this.SetCameraNormal();
    }

    /// <summary>
    /// Ramp example with the defaults: at 1 s into a 2 s ramp the factor is Lerp(0.8, 1, 0.5) = 0.9
    /// of the move speed. The percent is read before the timer advances, and StartState becomes 10
    /// on the frame that reads 1 or more.
    /// </summary>
    void UpdateEffectStartGame()
    {
        if (_varStartEffect.StartState == 1)
        {
            Vector3 tmpPosition = _transform.position;
            tmpPosition.z = _currentCharacterModel._cloneModel._hip.position.z + _varStartEffect.OffsetZ;
            _transform.position = tmpPosition;
        }
        else if (_varStartEffect.StartState == 2)
        {
            float valuePercent = _varStartEffect.TimeDelta / EffectBeginTimeToMaxSpeed;
            _varStartEffect.TimeDelta += Time.deltaTime;

            float newSpeed = Mathf.Lerp(EffectBeginSpeedStart, 1f, valuePercent);
            newSpeed = newSpeed * _currentSpeedMove;

            //move
            Vector3 newPosition = _transform.position;
            newPosition += _transform.forward * newSpeed * Time.deltaTime;
            _transform.position = newPosition;

            if (valuePercent >= 1)
            {
                _varStartEffect.StartState = 10;
            }
        }
    }

    //end region

    public void SetCanControl(bool IsCanControl)
    {
        _isCanControl = IsCanControl;
    }

    /// <summary>
    /// Adds 1 coin, or 2 under double coin, to this run's coin count; the quest coin counters are
    /// raised separately in OnTriggerCoinObstacle.
    /// </summary>
    public void AddCoin()
    {
        int addCoin = 1;
        if (SaveGame._this.dataSaveDetail.isDoubleCoin)
        {
            addCoin = 2;
        }

        _currentCoin += addCoin;
    }


    public double GetCurrentCoin()
    {
        return _currentCoin;
    }

    public void DoubleCoin()
    {
        _currentCoin = _currentCoin * 2;
    }

    public double GetCurrentScore()
    {
        return _currentScore;
    }

    public double GetCurrentDistance()
    {
        return _currentDistance;
    }

    //region - TrickShots

    public void CompleteTrickShot(enumTypeTrickShot type)
    {
        // Counts a trick and queues its score popup; ignored during recorded playback and during
        // the tutorial.
        if (AutoPlayAction._this.IsPlayingRecord())
        {
            return;
        }

        if (TutorialControl._this.IsInTutorialState())
        {
            return;
        }

        if (type == enumTypeTrickShot.CollectCompleteFormOfCoin)
        {
            _varQuestCheck._varQuestPerfectGrinds.totalInGame++;
            _varQuestCheck._varQuestPerfectGrinds.totalInOneRun++;
        }
        else if (type == enumTypeTrickShot.PassThroughCanyon)
        {
            _varQuestCheck._varQuestAcrossAChasm.totalInGame++;
            _varQuestCheck._varQuestAcrossAChasm.totalInOneRun++;


            // Arms the combo charm check for the next ground contact.
            _varQuestCheck._varQuestComboCharmLand.isActiveCheck = true;


        }
        else if (type == enumTypeTrickShot.LandInTheMiddleOfThePlatform)
        {
            _varQuestCheck._varQuestPerfectLanding.totalInGame++;
            _varQuestCheck._varQuestPerfectLanding.totalInOneRun++;
            _varQuestCheck._varQuestPerfectLanding.currentInRow++;

            // Keeps the longest streak of the run; the streak itself resets on a non-perfect
            // long-jump landing on a new path.
            if (_varQuestCheck._varQuestPerfectLanding.currentInRow > _varQuestCheck._varQuestPerfectLanding.maxInRow)
            {
                _varQuestCheck._varQuestPerfectLanding.maxInRow = _varQuestCheck._varQuestPerfectLanding.currentInRow;
            }

            _varAchivementCheck._varAchivementLanding.totalInGame++;
        }
        else if (type == enumTypeTrickShot.PerformPerfectJump)
        {
            _varQuestCheck._varQuestPerfectJump.totalInGame++;
            _varQuestCheck._varQuestPerfectJump.totalInOneRun++;
            _varQuestCheck._varQuestPerfectJump.currentInRow++;

            if (_varQuestCheck._varQuestPerfectJump.currentInRow > _varQuestCheck._varQuestPerfectJump.maxInRow)
            {
                _varQuestCheck._varQuestPerfectJump.maxInRow = _varQuestCheck._varQuestPerfectJump.currentInRow;
            }

            _varAchivementCheck._varAchivementJump.totalInGame++;
        }

        StartCoroutine(PlayCompleteTrickShot(type));
    }

    /// <summary>
    /// Shows the trick's text and score at once and adds the score 1 s later, using the multiplier
    /// in effect when the trick happened. For example, 50 points with a multiplier of 2 shows +100
    /// and adds 100.
    /// </summary>
    IEnumerator PlayCompleteTrickShot(enumTypeTrickShot type)
    {
        StringBuilder stringBuilder = new StringBuilder();
        string textTrickShot = GameDesign.Instance._FileDesign._SheetTrickShot._propertyDetail[(int)type].text;
        float scoreAdd = GameDesign.Instance._FileDesign._SheetTrickShot._propertyDetail[(int)type].point * SaveGame._this.GetCurrentMultiScore();
        stringBuilder.AppendFormat("<size=32>+</size><size=32>{0}</size>\n{1}", scoreAdd, textTrickShot);
        EffectTrickShot._this.PlayAnim(stringBuilder.ToString());
        yield return new WaitForSeconds(1f);
        AddScore(scoreAdd);
        //quest
        _varQuestCheck._varQuestBonusScore.totalInGame += scoreAdd;
        _varQuestCheck._varQuestBonusScore.totalInOneRun += scoreAdd;
    }

    //end region

    void AddScore(double scoreAdd)
    {
        // Ignored in intro mode. Otherwise every score source reaches the run score, the quest
        // totals, the minute in progress of the 15-minute quest and the achievements.
        if (HudManager._this.IsIntroMode)
        {
            return;
        }


        _currentScore += scoreAdd;

        //quest
        _varQuestCheck._varQuestScorePoint.totalInOneRun += scoreAdd;
        _varQuestCheck._varQuestScorePoint.totalInGame += scoreAdd;  

        _varQuestCheck._varQuestScorePoint.quest15MinCurrentScore += scoreAdd;

        //achivement
        _varAchivementCheck._varAchivementScore.totalInGame += scoreAdd;

        //plus score jump
        if (_characterState == enumCharacterState.CHARACTER_STATE_ON_AIR || _characterState == enumCharacterState.CHARACTER_STATE_PUSH_JUMP)
        {
            // Score earned while jumping also counts toward the on-air score achievement.
            _varAchivementCheck._varAchivementScore.totalInGameOnAir += scoreAdd;
        }

    }

    /// <summary>
    /// Called with 1 per score step. With a daily-quest distance of 500 and 320 already run, the
    /// HUD reads run 180m to unlock, and it never shows a negative number.
    /// </summary>
    void AddDistance(double distance)
    {
        if (HudManager._this.IsIntroMode)
        {
            return;
        }


        _currentDistance += distance;
        dailyQuest.UpdateDistance(_currentDistance);

        //text

        if (dailyQuest.DoingDailyQuest)
        {
            if (SaveGame._this.dataSaveDetail.dailyQuest.QuestState == SaveGame.enumQuestState.Doing)
            {
                double remainingDistance = dailyQuest.GetCurrentMaxDistance() - _currentDistance;
                if (remainingDistance < 0)
                {
                    remainingDistance = 0;
                }


                HudManager._this.DailyQuestGamePlayText.text = string.Format("run {0}m to unlock", remainingDistance);
            }
        }
    }

    /// <summary>
    /// True only after the cinematic, while grounded.
    /// </summary>
    public bool IsCharacterRunning()
    {
        return _varStartEffect.StartState >= 2 && _characterState == enumCharacterState.CHARACTER_STATE_RUN;
    }

    /// <summary>
    /// Playing means alive, past the cinematic and with the tutorial finished.
    /// </summary>
    public bool IsPlayingGame()
    {
        return _characterState != enumCharacterState.CHARACTER_STATE_DIE
            && _varStartEffect.StartState >= 2
            && SaveGame._this.dataSaveDetail.StateTutorial == SaveGame.StateTutorial.Complete;
    }

    /// <summary>
    /// Unity pause callback. On resume during play it calls the back-key handler. When
    /// notifications are allowed, pausing schedules one for the daily quest reset time and resuming
    /// clears all scheduled ones.
    /// </summary>
    public void OnApplicationPause(bool isPause)
    {
        if (!isPause)
        {
            if (IsPlayingGame())
            {
                HudManager._this.OnButtonAndroidBackKey();
            }
        }

        if (HudManager._this.pushLocalNotification.isCanPush)
        {
            if (isPause)
            {
                TimeSpan span = SaveGame._this.dataSaveDetail.dailyQuest.TimeToReset - DateTime.Now;
                HudManager._this.pushLocalNotification.AddNotification("Your daily reward is ready to unlock! Don’t miss it!", span);
            }
            else
            {
                HudManager._this.pushLocalNotification.ClearAllScheduleLocalNotification();
            }
        }
    }

    /// <summary>
    /// Night trophies count in addition to the plain totals.
    /// </summary>
    public void OnTakeTrophy()
    {
        _varQuestCheck._varQuestTrophy.totalInGame++;
        _varQuestCheck._varQuestTrophy.totalInOneRun++;

        if (SunFollow._this.IsNight())
        {
            _varQuestCheck._varQuestTrophy.totalInOneRunAtNight++;
            _varQuestCheck._varQuestTrophy.totalInGameAtNight++;
        }

        _varAchivementCheck._varAchivementTrophy.totalInGame++;
    }

    public int GetReviveTimes()
    {
        return _reviveTimes;
    }

    /// <summary>
    /// Brings the character back at the spawn point with control on, restarts following and music,
    /// and restores the speed settings for CurrentRoad's level. CurrentRoad must already have been
    /// set by a ground contact.
    /// </summary>
    public void SetRevive()
    {
        RePosition();
        // The fall speed of the death is not kept.
        _rigidbody.velocity = Vector3.zero;

        // REVIVE lasts only until the end of this method, where the state becomes RUN.
        _characterState = enumCharacterState.CHARACTER_STATE_REVIVE;

        _varCheckCharacterStuck.State = 0;

        SunFollow._this.Respawn();
        SunFollow._this.SetFollow(true);

        for (int i = 0; i < CameraControl._this.listFollowChar.Length; i++)
        {
            CameraControl._this.listFollowChar[i].SetFollow(true);
        }

        _isCanControl = true;
        _rigidbody.useGravity = true;

        _reviveTimes++;

        _currentLevelSegment = CurrentRoad._levelSegment;
        ConfigValueForSegment();

        _currentCharacterModel._animator.Play("Run");
        HudManager._this.SetReadyEffectPrepare();


        _currentCharacterModel._animator.enabled = true;
        SetChildRigidBodiesKinematic(true);

        _varCheckCharacterStuck.State = 1;
        _varCheckCharacterStuck.LastPosition = _transform.position;
        _varCheckCharacterStuck.TimeCheck = 0;
        _characterState = enumCharacterState.CHARACTER_STATE_RUN;

        SoundBackGroundManager._this.SetBackgroundMusicGamePlay();
    }

    /// <summary>
    /// True when every trophy-priced character, meaning one with a negative coinBuy, has enough
    /// trophies. Shop list position i is checked against sheet row i.
    /// </summary>
    public bool CompleteCollectTrophy()
    {
        for (int i = 0; i < SaveGame._this.dataSaveDetail.listCharacterShop.Count; i++)
        {
            GameDesign.FileDesign.SheetCharacter.PropertyDetail property = GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[i];
            if (property.coinBuy < 0 && SaveGame._this.dataSaveDetail.listCharacterShop[i].currentTrophy < property.trophyBuy)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Weighted pick of a gift box row: percents are summed into integer thresholds scaled by 1000.
    /// With percents 50, 30 and 20 the thresholds are 50000, 80000 and 100000, and a roll of 65000
    /// returns 1. Random.Range excludes its upper bound, hence the +1.
    /// </summary>
    public int GetGiftBoxReward()
    {
        int totalData = GameDesign.Instance._FileSkyDance_GiftBox._SheetGift_Box.totalData;
        int[] listPercent = new int[totalData];
        float totalPercent = 0f;
        for (int i = 0; i < totalData; i++)
        {
            GameDesign.FileSkyDance_GiftBox.SheetGift_Box.PropertyDetail property = GameDesign.Instance._FileSkyDance_GiftBox._SheetGift_Box._propertyDetail[i];
            totalPercent += property.percent;
            listPercent[i] = (int)(totalPercent * 1000f);
        }

        int randomValue = UnityEngine.Random.Range(1, listPercent[totalData - 1] + 1);
        for (int i = 0; i < totalData; i++)
        {
            if (randomValue <= listPercent[i])
            {
                return i;
            }
        }
        return 0;
    }

    //region - Functional Daily Quest

    private struct varQuestCheck
    {
        /// <summary>
        /// Every field is a nested struct reached through the _varQuestCheck field chain, which
        /// updates it in place. Copying one into a local and changing the copy would not reach the
        /// stored counters.
        /// </summary>
        public varQuestPerfectLanding _varQuestPerfectLanding;
        public varQuestScorePoint _varQuestScorePoint;
        public varQuestPerfectJump _varQuestPerfectJump;

        public varQuestLandTrick _varQuestLandTrick;
        public varQuestCollectCoin _varQuestCollectCoin;
        public varQuestPerfectGrinds _varQuestPerfectGrinds;
        public varQuestAcrossAChasm _varQuestAcrossAChasm;
        public varQuestSurvice _varQuestSurvice;

        public varQuestTrophy _varQuestTrophy;
        public varQuestComboJumpAfterLanding _varQuestComboJumpAfterLanding;
        public varQuestMomentLandJump _varQuestMomentLandJump;
        public varQuestComboCharmLand _varQuestComboCharmLand;

        //hit sand fall
        public varQuestHitSandFall _varQuestHitSandFall;

        
        public varQuestZicZac _varQuestZicZac;

        public varQuestBonusScore _varQuestBonusScore;
    }

    /// <summary>
    /// totalInGame is lifetime and saved; the other fields are per run and zeroed by ResetQuestVar.
    /// </summary>
    private struct varQuestPerfectLanding
    {
        //total variable
        public int totalInGame;

        //in one run
        public int totalInOneRun;
        public int currentInRow;
        public int maxInRow;
        public int totalWhenSun;
        public int totalWhenNoSunMoon;
    }

    /// <summary>
    /// quest15MinCurrentSecond and quest15MinCurrentScore cover the minute in progress;
    /// currentQuest15MinTotalScore is the best total SaveGame has reported.
    /// </summary>
    private struct varQuestScorePoint
    {
        //totalVariable
        public double totalInGame;
        public double totalInOneRun;

        public float quest15MinCurrentSecond;
        public double quest15MinCurrentScore;
        public double currentQuest15MinTotalScore;
    }

    /// <summary>
    /// currentInRow resets on any jump that is not a perfect jump.
    /// </summary>
    private struct varQuestPerfectJump
    {
        public int totalInGame;
        public int totalInOneRun;
        public int currentInRow;
        public int maxInRow;
        public int totalWhenMoon;
    }

    /// <summary>
    /// The count fields are per run and the total fields lifetime, and each side has plain and
    /// perfect variants.
    /// </summary>
    private struct varQuestLandTrick
    {
        public int countFromTheLeft;
        public int countFromTheRight;
        public int totalFromTheLeft;
        public int totalFromTheRight;

        public int countPerfectFromTheLeft;
        public int countPerfectFromTheRight;
        public int totalPerfectFromTheLeft;
        public int totalPerfectFromTheRight;
    }

    private struct varQuestPerfectGrinds
    {
        public int totalInOneRun;
        public int totalInGame;
    }

    /// <summary>
    /// The plain totals rise by 2 per coin under double coin, while the while-jumping totals rise
    /// by 1.
    /// </summary>
    private struct varQuestCollectCoin
    {
        public double totalInOneRun;
        public double totalInGame;

        public double whileJumpingTotalInOneRun;
        public double whileJumpingTotalInGame;
    }

    private struct varQuestAcrossAChasm
    {
        public int totalInOneRun;
        public int totalInGame;
    }

    /// <summary>
    /// Seconds alive this run, compared against survival quest targets.
    /// </summary>
    private struct varQuestSurvice
    {
        public float timeSurvice;
    }

    private struct varQuestTrophy
    {
        public int totalInOneRun;
        public int totalInGame;

        public int totalInOneRunAtNight;
        public int totalInGameAtNight;
    }

    /// <summary>
    /// isPerfectLanding is set by a perfect landing and cleared by any jump or non-perfect landing;
    /// a perfect jump made while it is set adds to the totals.
    /// </summary>
    private struct varQuestComboJumpAfterLanding
    {
        public int totalInOneRun;
        public int totalInGame;
        public bool isPerfectLanding;
    }

    private struct varQuestMomentLandJump
    {
        public int totalInOneRun;
        public int totalInGame;

        public int totalPerfectInOneRun;
        public int totalPerfectInGame;

        /// <summary>
        /// 0 is none, 1 is on land, 2 is on land perfect
        /// </summary>
        public int stateLanding;
        /// <summary>
        /// Wall-clock time of the last long-jump landing, used for the 0.1 s window in Jump.
        /// </summary>
        public DateTime timeLanding;
    }

    /// <summary>
    /// isActiveCheck is raised by a canyon pass and lowered after every ground contact.
    /// </summary>
    private struct varQuestComboCharmLand
    {
        public int totalInOneRun;
        public int totalInGame;
        public bool isActiveCheck;
    }

    /// <summary>
    /// The on-air counts include only hits during a long jump.
    /// </summary>
    private struct varQuestHitSandFall
    {
        public int totalHitInOneRun;
        public int totalHitInGame;

        public int totalHitOnAirInOneRun;
        public int totalHitOnAirInGame;
    }

    /// <summary>
    /// State is 1 while a long jump's zigzag is being tracked; TimeBeginRest is the real time of
    /// the last counted release.
    /// </summary>
    private struct varQuestZicZac
    {
        public float TimeBeginRest;
        public List<Store> listStore;
        /// <summary>
        /// 0 Not yet, 1 is active
        /// </summary>
        public int State;
        public int totalInOneRun;
        public int totalInGame;

        /// <summary>
        /// stateMove is 1 for a left-only hold and 2 for a right-only hold.
        /// </summary>
        public class Store
        {
            public int stateMove;
            public float timeBegin;
            /// <summary>
            /// 0 is stay, 1 is rest
            /// </summary>
            public int State;
        }
    }

    /// <summary>
    /// Totals of trick-shot score, added after the popup delay.
    /// </summary>
    private struct varQuestBonusScore
    {
        public double totalInOneRun;
        public double totalInGame;
    }

    //end region

    //region - functional Achivement

    struct varAchivementCheck
    {
        /// <summary>
        /// The same in-place rule as varQuestCheck applies, and these counters feed
        /// GetAchivementPercentComplete.
        /// </summary>
        public varAchivementScore _varAchivementScore;
        public varAchivementTimePlay _varAchivementTimePlay;
        public varAchivementJump _varAchivementJump;
        public varAchivementLanding _varAchivementLanding;
        public varAchivementCoin _varAchivementCoin;
        public varAchivementTrophy _varAchivementTrophy;
    }

    struct varAchivementScore
    {
        public double totalInGame;
        public double totalInGameOnAir;
    }

    struct varAchivementTimePlay
    {
        /// <summary>
        /// Seconds alive across all runs, compared against targets given in hours.
        /// </summary>
        public float totalTimePlay;
    }

    struct varAchivementJump
    {
        public int totalInGame;
    }

    struct varAchivementLanding
    {
        public int totalInGame;
    }

    struct varAchivementCoin
    {
        public double totalInGame;
    }

    struct varAchivementTrophy
    {
        public int totalInGame;
    }

    //end region - achivement 


    //----------------------------------------------
    //region - other function

    [Serializable]
    public struct ListChar
    {
        /// <summary>
        /// Serializable so arrays of models can be set in the inspector.
        /// </summary>
        public CharacterModel[] listModel;
    }

    struct varStartEffect
    {
        public int StartState;
        public float OffsetZ;
        public float TimeDelta;
    }

    struct varTrickShot
    {
        /// <summary>
        /// Set to 1 once a hintHighJump trigger is passed and consumed by the next jump.
        /// </summary>
        public int statePerfectJump;
    }

    struct varEffectGroundTurnLR
    {
        public float _baseY;
        public float _currentY;
        public Transform _animTransform;
    }

    public int TimesRevive = 1;

    /// <summary>
    /// state 0 means none and 1 means after a jump. 2 means jump was pressed while falling and
    /// waits up to timeDelay seconds for touchdown, and 3 means the buffered jump fired. Landing
    /// resets 1 and 3 to 0.
    /// </summary>
    struct varHelperJump
    {
        public int state;
        public float timeDelay;
    }

    /// <summary>
    /// State 1 means active. TimeCheck accumulates seconds, and LastPosition is where the last
    /// check passed.
    /// </summary>
    struct varCheckCharacterStuck
    {
        public int State;
        public float TimeCheck;
        public Vector3 LastPosition;
    }

    public enum enumCharacterTypeControl
    {
        ControlType1,
        ControlType2,
        ControlType3,
    }
}
