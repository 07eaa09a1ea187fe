/*
 * Tile whose model comes from the TileHalfTwo entry of TileInterface's table.
 */
using UnityEngine;

namespace Tile
{
    public class TileHalfTwo : TileInterface
    {
        public override GameObject InitPrefab()
        {
            return base.InitPrefab();
        }
    }
}
