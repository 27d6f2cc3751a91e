/*
 * Declares sprite lookup by tile ID, either from the tile alone or with subX, subY and shift.
 */
namespace Melbetro.RpgMaker
{
    using System;

    public interface TileSet
    {
        Sprite GetTerrainSpriteNonTiled(UInt16 tile);
        Sprite GetTerrainSpriteTiled(UInt16 tile, int subX, int subY, int shift);
    }
}
