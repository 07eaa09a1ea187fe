/*
 * Tile whose model comes from the TileHead entry of TileInterface's table.
 */
using UnityEngine;

namespace Tile
{
    public class TileHead : TileInterface
    {
        public override GameObject InitPrefab()
        {
            return base.InitPrefab();
        }
    }
}
