/*
 * Tile whose model comes from the TileHalfFive entry of TileInterface's table.
 */
using UnityEngine;

namespace Tile
{
    public class TileHalfFive : TileInterface
    {
        public override GameObject InitPrefab()
        {
            return base.InitPrefab();
        }

    }
}
