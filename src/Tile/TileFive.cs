/*
 * Tile whose model comes from the TileFive entry of TileInterface's table.
 */
using UnityEngine;

namespace Tile
{
    public class TileFive : TileInterface
    {
        public override GameObject InitPrefab()
        {
            return base.InitPrefab();
        }
    }
}
