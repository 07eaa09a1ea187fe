/*
 * Keeps a chain of road pieces ahead of the player, drawn from a pool of RoadModel instances that
 * is added to but never emptied here. Respawn resets the counters, hides the pool, puts the begin
 * road at the origin and then CachedRoadSpawn - 1 more pieces, each at the previous piece's end
 * position and end-marker rotation. SpawnNewRoad adds one piece and retires pieces that are too
 * many spawns behind, along with the coins, trophies and jump hints keyed by their spawn index.
 * SetRevive rebuilds the chain from the character's current road.
 */
using UnityEngine;
using System.Collections.Generic;

public class SegmentManager : MonoBehaviour
{
    public static SegmentManager _this;
    public RoadModel _roadRevive, _roadBegin;
    public SegmentConfig SegmentConfig;
    //config road tutorial
    public SegmentConfig SegmentTutorial;
    /// <summary>
    /// Index into _listSegment; SpawnNextRoad clamps it to the last entry, so that entry repeats
    /// once the list runs out.
    /// </summary>
    public int _currentIndexSegment;
    public List<SegmentConfig> _listSegment;
    //cache
    private RoadModel _lastRoadSpawn;
    /// <summary>
    /// Count of pieces placed since Respawn; each piece gets it as its spawn index, and
    /// SpawnNewRoad measures age against it. SetRevive does not reset it.
    /// </summary>
    private int _currentIndexSpawn;
    private int _currentIndexRoadTake;
    private Tile.TileInterface _tileInterface;
    /// <summary>
    /// Set while the tutorial is not complete; GetCurrentSegmentConfig then serves SegmentTutorial
    /// until that config runs out.
    /// </summary>
    private bool IsSpawnTutorial;
    //hint high jump
    [HideInInspector]
    public int CurrentHintHighJumpPass;

    private class VarriableOfList
    {
        public RoadModel _roadModel;
        public string Type = "null";
    }

    private List<VarriableOfList> _listPool;

    /// <summary>
    /// Pieces placed by Respawn and SetRevive, counting the first one; with the default 5, pieces
    /// more than 7 spawns old are retired.
    /// </summary>
    public int CachedRoadSpawn = 5;

    // Use this for initialization
    void Awake()
    {
        _this = this;
        // The TileInterface component has to sit on the same GameObject; its Init builds the tile
        // name lookup.
        _tileInterface = transform.GetComponent<Tile.TileInterface>();
        _tileInterface.Init();
        _listPool = new List<VarriableOfList>();
    }

    public void Init()
    {
        CoinPool._this.Init();
        TrophyManager._this.Init();

        HighJumpHintPool._this.Init();

        // Unity's Destroy takes effect at the end of the frame, so these children still exist
        // while Respawn runs.
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        Respawn();
    }

    public void Respawn()
    {
        CurrentHintHighJumpPass = 0;

        if (SaveGame._this.dataSaveDetail.StateTutorial == SaveGame.StateTutorial.Complete)
        {
            IsSpawnTutorial = false;
        }
        else
        {
            IsSpawnTutorial = true;
        }

        CoinPool._this.ReSpawn();
        TrophyManager._this.ReSpawn();

        HighJumpHintPool._this.ReSpawn();

        _currentIndexSpawn = 0;
        _currentIndexSegment = 0;
        _currentIndexRoadTake = 0;

        _lastRoadSpawn = null;
        for (int i = 0; i < _listPool.Count; i++)
        {
            _listPool[i]._roadModel.gameObject.SetActive(false);
        }
        GetCurrentSegmentConfig().Init();
        CheckAndSpawnRoad(_roadBegin, Vector3.zero, Vector3.zero, false);
        _currentIndexSpawn++;

        // With the tutorial active the list index moves to 1 now, because SpawnNextRoad does not
        // advance it when the tutorial config runs out; after the tutorial, _listSegment[1] is
        // used, not [0].
        if (IsSpawnTutorial)
        {
            _currentIndexSegment++;
        }

        // Starting at 1 counts the begin road: with CachedRoadSpawn 5, four more pieces follow.
        for (int i = 1; i < CachedRoadSpawn; i++)
        {
            SpawnNextRoad();
        }
    }

    private void SpawnNextRoad()
    {
        RoadModel _newRoadSpawn = GetCurrentSegmentConfig().GetNextSpawnRoad();
        if (_newRoadSpawn == null)
        {
            if (!IsSpawnTutorial)
            {
                _currentIndexSegment++;
            }

            // Example with 3 segments: index 3 is pulled back to 2, and Init restarts that last
            // segment.
            if (_currentIndexSegment >= _listSegment.Count)
            {
                _currentIndexSegment = _listSegment.Count - 1;
            }

            if (IsSpawnTutorial)
            {
                IsSpawnTutorial = false;
            }
            GetCurrentSegmentConfig().Init();
            _newRoadSpawn = GetCurrentSegmentConfig().GetNextSpawnRoad();
        }
        Vector3 _posToSpawnNextRoad = _lastRoadSpawn.GetEndPosition();

        bool isRandomScaleX = true;
        if (HudManager._this.IsIntroMode)
        {
            isRandomScaleX = false;
        }
        else if (SaveGame._this.dataSaveDetail.StateTutorial != SaveGame.StateTutorial.Complete)
        {
            isRandomScaleX = false;
        }
        CheckAndSpawnRoad(_newRoadSpawn, _posToSpawnNextRoad, _lastRoadSpawn._endMarkerDesign.transform.eulerAngles, isRandomScaleX);
        _currentIndexSpawn++;
    }

    private void CheckAndSpawnRoad(RoadModel roadToSpawn, Vector3 position, Vector3 eul, bool IsRandomScaleX)
    {
        // Reuse takes the first hidden entry whose recorded name equals the prefab's GameObject
        // name; otherwise a clone is made, FirstInit runs on it once, and it joins the pool.
        VarriableOfList _poolTake = null;

        for (int i = 0; i < _listPool.Count; i++)
        {
            if (!_listPool[i]._roadModel.gameObject.activeSelf)
            {
                if (_listPool[i].Type.Equals(roadToSpawn.gameObject.name))
                {
                    _poolTake = _listPool[i];
                    break;
                }
            }
        }

        if (_poolTake == null)
        {
            RoadModel _clone = Instantiate(roadToSpawn);
            _poolTake = new VarriableOfList();
            _poolTake.Type = roadToSpawn.gameObject.name;
            _poolTake._roadModel = _clone;
            _poolTake._roadModel.FirstInit();
            _listPool.Add(_poolTake);
        }
        else
        {
            _poolTake._roadModel.gameObject.SetActive(true);
        }
        // Parenting to the manager lets SetRevive shift every piece by moving this transform; the
        // position is then set in world space.
        _poolTake._roadModel.transform.parent = this.transform;
        _poolTake._roadModel.transform.position = position;

        // One less than the config's current index; SetRevive adds the 1 back when it restores the
        // config.
        _currentIndexRoadTake = GetCurrentSegmentConfig().GetCurrentIndexRoadTake() - 1;
      
        // IsCurvePath still sees the previous piece here, since _lastRoadSpawn is replaced only on
        // the next line.
        _poolTake._roadModel.Init(IsRandomScaleX, IsCurvePath() ,_currentIndexSegment, _currentIndexSpawn, _currentIndexRoadTake, eul);
        _lastRoadSpawn = _poolTake._roadModel;
    }

    public SegmentConfig GetSegment(int index)
    {
        return _listSegment[index];
    }

    public SegmentConfig GetCurrentSegmentConfig()
    {
        if (HudManager._this.IsIntroMode)
        {
            return SegmentConfig;
        }
        else if (IsSpawnTutorial)
        {
            return SegmentTutorial;
        }

        return _listSegment[_currentIndexSegment];
    }

    /// <summary>
    /// True only when the previous piece turns (its end marker yaw differs from its own) and was
    /// mirrored to a negative X scale.
    /// </summary>
    private bool IsCurvePath()
    {
        if (_lastRoadSpawn == null) return false;

        if (_lastRoadSpawn.transform.eulerAngles.y != _lastRoadSpawn._endMarkerDesign.transform.eulerAngles.y)
        {
            if (_lastRoadSpawn.transform.localScale.x < 0)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// for head loop
    /// </summary>
    public void ConfigSoundForDecord()
    {
        for (int i = 0; i < _listPool.Count; i++)
        {
            _listPool[i]._roadModel.ConfigSoundForDecord();
        }
    }

    public void SpawnNewRoad(int currentSegmentLevel)
    {
        SpawnNextRoad();

        //remove old segmnet
        for (int i = 0; i < _listPool.Count; i++)
        {
            // Every entry is checked, hidden or not. With CachedRoadSpawn 5 and _currentIndexSpawn
            // 10, a piece with spawn index 2 gives 8 > 7 and is retired, while index 3 gives 7 and
            // stays.
            if (_currentIndexSpawn - _listPool[i]._roadModel._indexSpawn > CachedRoadSpawn + 2)
            {
                CoinPool._this.Destroy(_listPool[i]._roadModel._indexSpawn);
                TrophyManager._this.Destroy(_listPool[i]._roadModel._indexSpawn);
                HighJumpHintPool._this.Destroy(_listPool[i]._roadModel._indexSpawn);

                _listPool[i]._roadModel.gameObject.SetActive(false);
                _listPool[i]._roadModel.ResetToDefault();
            }
        }
    }

    private void ClearAllSegments()
    {
        for (int i = 0; i < _listPool.Count; i++)
        {
            CoinPool._this.Destroy(_listPool[i]._roadModel._indexSpawn);
            TrophyManager._this.Destroy(_listPool[i]._roadModel._indexSpawn);
            HighJumpHintPool._this.Destroy(_listPool[i]._roadModel._indexSpawn);

            _listPool[i]._roadModel.gameObject.SetActive(false);
            _listPool[i]._roadModel.ResetToDefault();
        }
    }

    /// <summary>
    /// Clears every piece, restores the segment and road-take position from the character's current
    /// road, places the revive road, shifts the manager, refills the chain, then hands over to the
    /// character, camera and pause panel.
    /// </summary>
    public void SetRevive()
    {
        ClearAllSegments();
        _lastRoadSpawn = null;
        _currentIndexSegment = MainCharacter._this.CurrentRoad._levelSegment;
        _currentIndexRoadTake = MainCharacter._this.CurrentRoad._currentIndexRoadTake + 1;
        this.GetCurrentSegmentConfig().SetCurrentIndexRoadTake(_currentIndexRoadTake);
        
        CheckAndSpawnRoad(_roadRevive, Vector3.zero, Vector3.zero, false);
        // Moves the revive road two units back along the manager's forward; the pieces that follow
        // start from its shifted end, so the chain stays joined.
        this.transform.position -= this.transform.forward * 2;
        for (int i = 1; i < CachedRoadSpawn; i++)
        {
            SpawnNextRoad();
        }

        MainCharacter._this.SetRevive();
        CameraControl._this.SetRevive();
        HudManager._this.PanelPause.gameObject.SetActive(true);
    }
}
