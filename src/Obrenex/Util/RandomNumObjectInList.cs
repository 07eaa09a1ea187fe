/*
 * Hands out each index from 0 to totalObject - 1 exactly once, in random order, using an
 * incremental Fisher–Yates shuffle. Each call picks a random slot from the not-yet-used tail of
 * the array, swaps it to the front of that tail and advances the boundary.
 */
using UnityEngine;

namespace Obrenex.Util
{
    public class RandomNumObjectInList
    {
        // index of my _data
        private int[] _indexObject;

        // index of current _data
        private int _currentIndexObject;

        // num my _data
        private int _totalObject;
        
        /// <summary>
        /// A total of 0 gives an empty array, so the first call returns -1.
        /// </summary>
        public RandomNumObjectInList(int totalObject)
        {
            _totalObject = totalObject;

            _indexObject = new int[_totalObject];

            for (int i = 0; i < _totalObject; i++)
                _indexObject[i] = i;

            _currentIndexObject = 0;
        }

        /// <summary>
        /// <para>return -1 if it has not more data</para>
        /// return index of next data
        /// </summary>
        public int GetNextIndexObjectRandom()
        {
            //if no mroe data
            if (_currentIndexObject > _totalObject - 1) return -1;

            //random a number has a position greater
            int randTempNum = Random.Range(_currentIndexObject, _totalObject);

            //cache index of data
            int currentData = _indexObject[randTempNum];

            //Swap indexObject[randTempNum]  and indexObject[_currentIndexData] + increase _currentIndexData
            _indexObject[randTempNum] = _indexObject[_currentIndexObject];
            // With 3 items the array starts as [0,1,2]. If Random.Range(0,3) returns 2, the swap
            // gives [2,1,0], the boundary moves to 1, and 2 is returned.
            _indexObject[_currentIndexObject++] = currentData;
                        
            //return current index
            return _indexObject[_currentIndexObject - 1];
        }

        ~RandomNumObjectInList()
        {
            _indexObject = null;
        }
    }
}
