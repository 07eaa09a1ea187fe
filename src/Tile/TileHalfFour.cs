/*
 * Tile whose model comes from the TileHalfFour entry of TileInterface's table.
 */
using UnityEngine;

namespace Tile
{
    public class TileHalfFour : TileInterface
    {
        public override GameObject InitPrefab()
        {
            return base.InitPrefab();
        }
    }
}
