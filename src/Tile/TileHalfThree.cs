/*
 * Tile whose model comes from the TileHalfThree entry of TileInterface's table.
 */
using UnityEngine;

namespace Tile
{
    public class TileHalfThree : TileInterface
    {
        public override GameObject InitPrefab()
        {
            return base.InitPrefab();
        }
    }
}
