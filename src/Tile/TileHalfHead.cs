/*
 * Tile whose model comes from the TileHalfHead entry of TileInterface's table.
 */
using UnityEngine;

namespace Tile
{
    public class TileHalfHead : TileInterface
    {
        public override GameObject InitPrefab()
        {
            return base.InitPrefab();
        }
    }
}
