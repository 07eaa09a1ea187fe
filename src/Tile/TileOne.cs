/*
 * Tile whose model comes from the TileOne entry of TileInterface's table.
 */
using UnityEngine;

namespace Tile
{
    public class TileOne : TileInterface
    {

        public override GameObject InitPrefab()
        {
            return base.InitPrefab();
        }

    }
}
