/*
 * Chooses and places a model for each tile. A subclass calls InitPrefab, which finds the
 * TileDetail named after its runtime class, picks one of its models at random, shows a cached
 * instance of that model or creates one, and parents it to the tile. The table and name lookup are
 * read through the static _this, so Init must first run on the instance holding the table; each
 * tile needs InitValue before InitPrefab to create its own cache.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Tile
{
    public class TileInterface : MonoBehaviour
    {
        public static TileInterface _this;
        /// <summary>
        /// config to set many models under path
        /// </summary>
        [System.Serializable]
        public class TileDetail
        {
            public string Name;
            public GameObject[] ListModel;
        }

        /// <summary>
        /// One entry per tile class; Name must match a subclass's class name, as InitPrefab looks
        /// entries up by it.
        /// </summary>
        public TileDetail[] _listTile;

        private class VarDetailPathSpawn
        {
            public GameObject gameObjectPointer;
            public string TypePath = "null";
        }

        /// <summary>
        /// Name to index in _listTile; Dictionary.Add throws on a duplicate Name.
        /// </summary>
        private Dictionary<string, int> _dictionaryClassName;

        /// <summary>
        /// Per-instance cache of models this tile has created; stays null until InitValue runs.
        /// </summary>
        private List<VarDetailPathSpawn> _listDetailPathSpawn;

        public void InitValue()
        {
            if (_listDetailPathSpawn == null)
            {
                _listDetailPathSpawn = new List<VarDetailPathSpawn>();
            }
        }

        private void InitDictionary()
        {
            _dictionaryClassName = new Dictionary<string, int>();
            for (int i = 0; i < _listTile.Length; i++)
            {
                _dictionaryClassName.Add(_listTile[i].Name, i);
            }
        }

        public void Init()
        {
            _this = this;
            InitDictionary();
        }


        /// <summary>
        /// init prefab for segmnet
        /// </summary>
        private GameObject InitPrefab(string className, Transform transformParent)
        {
            // Reads the table through the static _this, not this instance; an unknown class name
            // throws KeyNotFoundException.
            TileDetail _currentTile = _this._listTile[_this._dictionaryClassName[className]];
            GameObject _tilePrefab = null;
            if (_currentTile.ListModel.Length > 0)
            {
                // Random.Range with ints excludes the upper bound, so any index from 0 to Length -
                // 1 can be picked.
                GameObject _fetchModel = _currentTile.ListModel[Random.Range(0, _currentTile.ListModel.Length)];

                // Models placed by this tile before are reused by name; the match is shown and all
                // the others are hidden, so one model ends up active.
                for (int i = 0; i < _listDetailPathSpawn.Count; i++)
                {
                    if (_listDetailPathSpawn[i].TypePath.Equals(_fetchModel.name))
                    {
                        _tilePrefab = _listDetailPathSpawn[i].gameObjectPointer;
                        _tilePrefab.SetActive(true);
                    }
                    else
                    {
                        _listDetailPathSpawn[i].gameObjectPointer.SetActive(false);
                    }
                }

                if (_tilePrefab == null)
                {
                    _tilePrefab = Instantiate(_fetchModel);

                    VarDetailPathSpawn _var = new VarDetailPathSpawn();
                    _var.TypePath = _fetchModel.name;
                    _var.gameObjectPointer = _tilePrefab;
                    _listDetailPathSpawn.Add(_var);
                }
                // Resets the local transform so the model sits exactly on the tile.
                _tilePrefab.transform.SetParent(transformParent);
                _tilePrefab.transform.localPosition = Vector3.zero;
                _tilePrefab.transform.localScale = Vector3.one;
                _tilePrefab.transform.localRotation = Quaternion.identity;
            }
            else
            {
                // With no models the method logs and returns null.
                Debug.Log("No tile prefab for " + className);
            }

            return _tilePrefab;
        }

        public virtual GameObject InitPrefab()
        {
            // Uses the runtime class name, so a TileHead instance resolves the "TileHead" entry.
            return this.InitPrefab(this.GetType().Name, transform);
        }

        /// <summary>
        /// Unity calls Reset in the editor when the component is added or reset; it replaces
        /// _listTile with 15 entries that have names but no models.
        /// </summary>
        private void Reset()
        {

            _listTile = new TileDetail[15];

            for (int i = 0; i < _listTile.Length; i++)
            {
                _listTile[i] = new TileDetail();
                _listTile[i].Name = GetClassName(i);
            }

        }

        /// <summary>
        /// Indexes 0 to 14 map to the tile class names; any other index gets a placeholder name.
        /// </summary>
        private string GetClassName(int index)
        {
            switch (index)
            {
                case 0:
                    return "TileBend";
                case 1:
                    return "TileHalfOne";
                case 2:
                    return "TileHalfTwo";
                case 3:
                    return "TileHalfThree";
                case 4:
                    return "TileHalfFour";
                case 5:
                    return "TileHalfFive";
                case 6:
                    return "TileHalfConect";
                case 7:
                    return "TileHalfHead";
                case 8:
                    return "TileHead";
                case 9:
                    return "TileOne";
                case 10:
                    return "TileThree";
                case 11:
                    return "TileTwo";
                case 12:
                    return "TileFour";
                case 13:
                    return "TileFive";
                case 14:
                    return "TilePortal";
                default:
                    return "Need add more";
            }
        }
    }
}
