/*
 * Inspector settings for one road segment: which road models it hands out and in what order, plus
 * movement, jump and timing values. Init must run before GetNextSpawnRoad. Init fills
 * _indexRoadTake with RoadTake indices into _listRoadTake, and GetNextSpawnRoad walks that array
 * once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Obrenex.Util;
using static GameDesign;


public class SegmentConfig : MonoBehaviour
{
    #region Var
    #region Segment Config
    [Header("Segment Config")]
    public int RoadTake = 1;
    public bool IsTakeRandomRoad = true;
    public List<RoadModel> _listRoadTake;
    #endregion

    #region _
    /// <summary>
    /// Position of the next entry in _indexRoadTake to hand out; callers can read and restore it
    /// through the two methods below.
    /// </summary>
    public int _currentIndex;
    public int[] _indexRoadTake;
    #endregion

    #region Acceleration
    [Header("Acceleration")]
    public float AccelerationSpeed = 3.5f;
    public float AccelerationSpeedMoveOnAir = 14;
    public float AccelerationSpeedOnAir = 1500;
    public float AccelerationSpeedOnAirMax = 40;
    #endregion

    #region Speed Config
    [Header("Speed Config")]
    public float SpeedMove = 20;
    public float MultiplyOnAirSpeed = 1;
    public float MultiplyOnAirShortJumpSpeed = 1;
    #endregion

    #region Jump Config
    [Header("Jump Config")]
    public float JumpForce = 1200;
    public float JumpForceShortJump = 1100;
    public float JumpPushForce = 50;
    public float ForceGravity = 3000;
    public float ForceGravityShortJump = 3500;
    public float ForceSpeedWhenToGround = 800;
    #endregion

    #region Time Delay Config
    [Header("Time Delay Config")]
    public float TimeOnAirBeforeDie = 4;
    #endregion
    #endregion
    #region Init
    public void Init()
    {
        _currentIndex = 0;
        _indexRoadTake = new int[RoadTake];

        // Random mode draws each index from a RandomNumObjectInList built over the list's count.
        // Otherwise roads come in list order, so RoadTake must not exceed _listRoadTake.Count.
        if (IsTakeRandomRoad)
        {
            RandomNumObjectInList tempRandom = new RandomNumObjectInList(_listRoadTake.Count);
            for (int i = 0; i < _indexRoadTake.Length; i++)
            {
                _indexRoadTake[i] = tempRandom.GetNextIndexObjectRandom();
            }
        }
        else
        {
            for (int i = 0; i < RoadTake; i++)
            {
                _indexRoadTake[i] = i;
            }
        }
    }
    #endregion

    #region Spawn Road
    /// <summary>
    /// Returns the next road and advances; once RoadTake roads have been handed out, it returns
    /// null until the index is set back.
    /// </summary>
    public RoadModel GetNextSpawnRoad()
    {
        if (_currentIndex < _indexRoadTake.Length)
        {
            RoadModel roadModelReturn = _listRoadTake[_indexRoadTake[_currentIndex]];
            _currentIndex++;//Tang de tinh lan lay tiep theo
            return roadModelReturn;
        }
        return null;
    }
    public void SetCurrentIndexRoadTake(int value)
    {
        _currentIndex = value;
    }

    public int GetCurrentIndexRoadTake()
    {
        return _currentIndex;
    }
    #endregion
}
