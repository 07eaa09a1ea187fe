/*
 * Tile whose model comes from the TileFour entry of TileInterface's table.
 */
using UnityEngine;

namespace Tile
{
    public class TileFour : TileInterface
    {
        public override GameObject InitPrefab()
        {
            return base.InitPrefab();
        }
    }
}
