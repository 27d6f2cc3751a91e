/*
 * Reads and deserializes the RPG Maker XP tileset file through the resource set and keeps the
 * entry at tilesetID as this tileset's DataObject.
 */
using System;

namespace Melbetro.RpgMaker
{
	public class TileSet_RpgMakerXP : TileSet
	{
		private readonly DataObject t;

		internal TileSet_RpgMakerXP(ResourceSet_RpgMakerXP resources, long tilesetID)
		{
			var serializedData = resources.ReadFile(@"Data\Tilesets.rxdata");
			var data = DataReader.Read(new ByteSlice(serializedData));

			this.t = (DataObject)data.Get(tilesetID);
		}

		public Sprite GetTerrainSpriteNonTiled(ushort tile)
		{
			throw new NotImplementedException();
		}

		public Sprite GetTerrainSpriteTiled(ushort tile, int subX, int subY, int shift)
		{
			throw new NotImplementedException();
		}
	}
}
