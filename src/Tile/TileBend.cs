/*
 * Tile whose model comes from the TileBend entry of TileInterface's table.
 */
using UnityEngine;

namespace Tile
{
    public class TileBend : TileInterface
    {
        public override GameObject InitPrefab()
        {
            return base.InitPrefab();
        }
    }
}
