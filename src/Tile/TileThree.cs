/*
 * Tile whose model comes from the TileThree entry of TileInterface's table.
 */
using UnityEngine;

namespace Tile
{
    public class TileThree : TileInterface
    {
        public override GameObject InitPrefab()
        {
            return base.InitPrefab();
        }
    }
}
