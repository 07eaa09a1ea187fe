/*
 * Tile whose model comes from the TileHalfOne entry of TileInterface's table.
 */
using UnityEngine;

namespace Tile
{
    public class TileHalfOne : TileInterface
    {
        public override GameObject InitPrefab()
        {
            return base.InitPrefab();
        }
    }
}
