/*
 * Tile whose model comes from the TilePortal entry of TileInterface's table.
 */
using UnityEngine;

namespace Tile
{
    public class TilePortal : TileInterface
    {
        public override GameObject InitPrefab()
        {
            return base.InitPrefab();
        }
    }
}
