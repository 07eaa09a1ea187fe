/*
 * Tile whose model comes from the TileTwo entry of TileInterface's table.
 */
using UnityEngine;

namespace Tile
{
    public class TileTwo : TileInterface
    {
        public override GameObject InitPrefab()
        {
            return base.InitPrefab();
        }
    }
}
