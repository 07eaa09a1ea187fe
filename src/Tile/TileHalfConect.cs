/*
 * Tile whose model comes from the TileHalfConect entry of TileInterface's table.
 */
using UnityEngine;

namespace Tile
{
    public class TileHalfConect : TileInterface
    {
        public override GameObject InitPrefab()
        {
            return base.InitPrefab();
        }
    }
}
