/*
 * Sets up one road segment each time it is placed. It records its spawn indices, orients and may
 * mirror itself, then prepares everything under it. Curve pieces get their turn direction, one
 * random coin/obstacle group is enabled, one random trophy position and every high-jump hint are
 * registered with their pools, and tile, obstacle model and decoration children build their
 * prefabs. FirstInit must run before Init, because it stores the base scale that Init mirrors from
 * and creates the list that ResetToDefault empties.
 */
using UnityEngine;


public class RoadModel : MonoBehaviour
{
    public EndMarker[] _endMarker;
    public EndMarker _endMarkerDesign;

    public GroupCoinObstacle[] _listGroupCoinObstacle;

    public HighJumpHint[] _listHighJumpHint;

    public GameObject[] ListTrophyPosition;

    public int _levelSegment;
    [HideInInspector]
    public int _indexSpawn;
    public int _currentIndexRoadTake;

    /// <summary>
    /// This is the unmirrored scale saved in FirstInit; each Init starts from it so that mirroring
    /// does not build up over repeated calls.
    /// </summary>
    Vector3 _baseLocalScale;

    PathModelCurve[] listCurvePath;
    Tile.TileInterface[] listTileInterface;

    ObstacleGenModel[] listGenModel;
    ObstacleGenModelParticalSystem[] listGenDecord;
    /// <summary>
    /// Objects in this list are destroyed and the list is cleared on each reset; the list exists
    /// only after FirstInit.
    /// </summary>
    System.Collections.Generic.List<GameObject> _listNeedDestroy;

    public void FirstInit()
    {
        _baseLocalScale = this.transform.localScale;

        _listNeedDestroy = new System.Collections.Generic.List<GameObject>();
    }

    public void ResetToDefault()
    {
        // Before FirstInit the list is null and the reset does nothing.
        if (_listNeedDestroy != null)
        {
            for (int i = 0; i < _listNeedDestroy.Count; i++)
            {
                GameObject.Destroy(_listNeedDestroy[i].gameObject);
            }
            _listNeedDestroy.Clear();
        }
    }

    public void Init(bool isRandomScaleX, bool isTurnSpawn, int levelSegment, int indexSpawn, int currentIndexRoadTake, Vector3 eul)
    {
        ResetToDefault();

        _levelSegment = levelSegment;
        _indexSpawn = indexSpawn;
        _currentIndexRoadTake = currentIndexRoadTake;

        this.transform.eulerAngles = eul;

        Vector3 scale = _baseLocalScale;
        // A 50% chance flips X to mirror the segment; curve pieces read their parent's X sign to
        // swap turn direction, so this has to happen before their InitValue below.
        if (isRandomScaleX)
        {
            if (UnityEngine.Random.value < 0.5f) { scale.x = -scale.x; }
        }
        this.transform.localScale = scale;
        if (isTurnSpawn)
        {
            Vector3 eulY = this.transform.eulerAngles;
            eulY.y += 180;
            this.transform.eulerAngles = eulY;
        }
        // A turned piece keeps the 180 degree turn; any other piece faces along eul.
        if (!isTurnSpawn) { this.transform.eulerAngles = eul; }

        // The lookup runs only on the first Init and, by default, skips inactive children, so
        // children that are inactive at that moment or added later are never set up.
        if (listCurvePath == null)
        {
            listCurvePath = this.transform.GetComponentsInChildren<PathModelCurve>();
        }

        for(int i = 0; i < listCurvePath.Length; i ++)
        {
            listCurvePath[i].InitValue();
        }

        if (_listGroupCoinObstacle.Length > 0)
        {
            // The integer Range excludes its upper bound, so with 3 groups the index is 0, 1 or 2
            // and exactly one group ends up active.
            int indexRandom = UnityEngine.Random.Range(0, _listGroupCoinObstacle.Length);
            for(int i = 0; i < _listGroupCoinObstacle.Length ; i ++)
            {
                if (i == indexRandom)
                {
                    _listGroupCoinObstacle[i].gameObject.SetActive(true);
                    _listGroupCoinObstacle[i].Init(_indexSpawn);
                }
                else if (i != indexRandom)
                {
                    _listGroupCoinObstacle[i].gameObject.SetActive(false);
                }
            }
        }

        if (ListTrophyPosition.Length > 0)
        {
            int indexRandom = UnityEngine.Random.Range(0, ListTrophyPosition.Length);
            TrophyManager._this.AddTrophy(ListTrophyPosition[indexRandom].transform.position, _indexSpawn);
        }

        for (int i = 0; i < _listHighJumpHint.Length; i ++)
        {
            // Each hint is registered with this segment's current rotation, which already includes
            // any 180° turn applied above.
            HighJumpHintPool._this.AddJumpHint(_listHighJumpHint[i].transform.position, this.transform.rotation, _indexSpawn);
        }

        if (listTileInterface == null)
        {
            listTileInterface = this.transform.GetComponentsInChildren<Tile.TileInterface>();
        }
        for (int i = 0; i < listTileInterface.Length; i++)
        {
            // For each tile, InitValue runs before InitPrefab.
            listTileInterface[i].InitValue();
            listTileInterface[i].InitPrefab();
        }

        if (listGenModel == null)
        {
            listGenModel = this.transform.GetComponentsInChildren<ObstacleGenModel>();
        }
        for (int i = 0; i < listGenModel.Length ; i++)
        {
            listGenModel[i].InitPrefab();
        }

        if (listGenDecord == null)
        {
            listGenDecord = this.transform.GetComponentsInChildren<ObstacleGenModelParticalSystem>();
        }
        for (int i = 0; i < listGenDecord.Length; i++)
        {
            listGenDecord[i].InitPrefab();
        }
    }


    /// <summary>
    /// This depends on Init having run, because listGenDecord is filled there.
    /// </summary>
    public void ConfigSoundForDecord()
    {
        for (int i = 0; i < listGenDecord.Length; i ++)
        {
            listGenDecord[i].ConfigSoundDecord();
        }
    }

    /// <summary>
    /// The end position comes from _endMarkerDesign, not from the _endMarker array.
    /// </summary>
    public Vector3 GetEndPosition()
    {
        return _endMarkerDesign.transform.position;
    }
}
