/*
 * Loads one tileset entry from the RPG Maker VX Ace tileset data with its nine sheet images, and
 * maps tile IDs to source rectangles on those sheets. Autotile IDs are sorted by range onto sheets
 * 0 to 4, and each 16×16 quarter of an autotile is picked by a 4-bit field, chosen by shift, from
 * the pattern tables. Plain tile IDs map to 32×32 cells on sheets from index 5 on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Melbetro.RpgMaker
{
	public class TileSet_RpgMakerVXAce : TileSet
	{
		/// <summary>
		/// Shared 1×1 image for any tileset slot whose name is empty.
		/// </summary>
		private static readonly Image blankBitmap = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

		/// <summary>
		/// Origin of each A1 autotile block in 32-pixel units, indexed by (tile - TerrainStartA1) /
		/// 48.
		/// </summary>
		private static readonly Point[] tileMapBigParts =
		{
			new Point(0, 0), new Point(0, 3), new Point(6, 0), new Point(6, 3), new Point(8, 0), new Point(14, 0), new Point(8, 3), new Point(14, 3),
			new Point(0, 6), new Point(6, 6), new Point(0, 9), new Point(6, 9), new Point(8, 6), new Point(14, 6), new Point(8, 9), new Point(14, 9),
		};
		/// <summary>
		/// Indexed by tile offset % 48; each entry packs 4-bit fields that GetTerrainSpriteTiled2x3
		/// extracts by shift.
		/// </summary>
		private static readonly ushort[] tileMapParts =
		{
			21554, 5170, 20786, 4402,
			21553, 5169, 20785, 4401,
			21522, 5138, 20754, 4370,
			21521, 5137, 20753, 4369,
			17442, 16674, 17441, 16673,
			12850, 12849, 12818, 12817,
			21811, 21779, 5427, 5395,
			21588, 5204, 20820, 4436,
			17699, 12884, 8738, 8737,
			13107, 13075, 21845, 5461,
			17476, 16708, 8995, 8772,
			17733, 13141, 9029, 0,
		};
		/// <summary>
		/// Indexed by tile offset % 16 for 2×2 blocks and read the same way by
		/// GetTerrainSpriteTiled2x2.
		/// </summary>
		private static readonly ushort[] tileMapWallParts =
		{
			12816, 8704, 4112, 0,
			13073, 8961, 4369, 257,
			12850, 8738, 4146, 34,
			13107, 8995, 4403, 291,
		};

		private const ushort TerrainStartA1 = 0x800;
		private const ushort TerrainEndA1 = 2816;

		private const ushort TerrainStartA2 = TerrainEndA1;
		private const ushort TerrainEndA2 = 4352;

		private const ushort TerrainStartA3 = TerrainEndA2;
		private const ushort TerrainEndA3 = 5888;

		private const ushort TerrainStartA4 = TerrainEndA3;
		private const ushort TerrainEndA4 = 8192;

		private const ushort TerrainStartA5 = 0x600;
		private const ushort TerrainEndA5 = 1664;

		readonly DataObject t;
		public readonly List<Image> tileSetBitmaps = new List<Image>();

		/// <summary>
		/// Deserializes the whole tileset file, takes the entry at tilesetID and loads nine images
		/// from tileset_names in order. Empty names get the blank bitmap, so the list ends with
		/// nine entries in slot order.
		/// </summary>
		internal TileSet_RpgMakerVXAce(ResourceSet_RpgMakerVXAce resources, long tilesetID)
		{
			{
				var serializedData = resources.ReadFile(@"Data\Tilesets.rvdata2");
				var data = DataReader.Read(new ByteSlice(serializedData));

				this.t = (DataObject)data.Get(tilesetID);
			}
			{
				var names = this.t.Get("tileset_names");

				var s = new List<string>();
				for (var lindex = 0; lindex < 9; lindex++)
					s.Add((string)names.Get(lindex).AsString());

				for (var lindex = 0; lindex < 9; lindex++)
					this.tileSetBitmaps.Add((s[lindex] != "")
						? resources.LoadImage(@"Graphics\Tilesets\{0}.png".F(s[lindex]))
						: blankBitmap);
			}
		}

		/// <summary>
		/// Each autotile range holds 48 variants per autotile kind, and the result is a 16×16
		/// rectangle. Example for A2: tile 3248 is offset 432, which is kind 9; column 9 % 8 = 1
		/// gives X 2 and row 432 / 384 = 1 gives Y 3, so the block starts at (64 + subX, 96 + subY)
		/// on sheet 1 with pattern index 0.
		/// </summary>
		public Sprite GetTerrainSpriteTiled(ushort tile, int subX, int subY, int shift)
		{
			if (tile >= TerrainStartA1 && tile < TerrainEndA1)
			{
				var point = tileMapBigParts[(tile - TerrainStartA1) / (8 * 3 * 2)];
				return new Sprite(this.tileSetBitmaps[0],
					GetTerrainSpriteTiled2x3(new Point(subX + point.X * 32, subY + point.Y * 32), tileMapParts[(tile - TerrainStartA1) % 48], shift));
			}
			else if (tile >= TerrainStartA2 && tile < TerrainEndA2)
			{
				var point = new Point((tile - TerrainStartA2) / 48 % 8 * 2, (tile - TerrainStartA2) / (48 * 8) * 3);
				return new Sprite(this.tileSetBitmaps[1],
					GetTerrainSpriteTiled2x3(new Point(subX + point.X * 32, subY + point.Y * 32), tileMapParts[(tile - TerrainStartA2) % 48], shift));
			}
			else if (tile >= TerrainStartA3 && tile < TerrainEndA3)
			{
				var point = new Point((tile - TerrainStartA3) / 48 % 8, (tile - TerrainStartA3) / (48 * 8));
				return new Sprite(this.tileSetBitmaps[2],
					GetTerrainSpriteTiled2x2(new Point(subX + point.X * 32 * 2, subY + point.Y * 32 * 2), tile, shift));
			}
			else if (tile >= TerrainStartA4 && tile < TerrainEndA4)
			{
				// A4 rows alternate: even rows use a 2×3 block and odd rows a 2×2 block 96 pixels
				// lower, each pair of rows taking 160 pixels.
				var point = new Point((tile - TerrainStartA4) / 48 % 8, (tile - TerrainStartA4) / (48 * 8));
				if ((point.Y & 1) == 0)
					return new Sprite(this.tileSetBitmaps[3],
						GetTerrainSpriteTiled2x3(new Point(subX + point.X * 32 * 2, subY + point.Y / 2 * 32 * 5), tileMapParts[(tile - TerrainStartA4) % 48], shift));
				else
					return new Sprite(this.tileSetBitmaps[3],
						GetTerrainSpriteTiled2x2(new Point(subX + point.X * 32 * 2, subY + point.Y / 2 * 32 * 5 + 32 * 3), tile, shift));
			}
			else if (tile >= TerrainStartA5 && tile < TerrainEndA5)
			{
				// A5 tiles sit 8 to a row in 32-pixel cells, and only the 16×16 part offset by
				// subX and subY is returned.
				return new Sprite(this.tileSetBitmaps[4], 
					  new Rectangle((tile - TerrainStartA5) % 8 * 32 + subX,
						(tile - TerrainStartA5) / 8 * 32 + subY, 16, 16));
			}
			else
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Takes the 4-bit field at shift: bit 0 picks an X offset of 0 or 32, and the upper three
		/// bits pick the row. Example: n = 5 gives an offset of (32, 64).
		/// </summary>
		public Rectangle GetTerrainSpriteTiled2x3(Point terrainPart, int subTileBits, int shift)
		{
			var n = (subTileBits >> shift) & 0xF;
			var offset = new Point((n & 1) * 32, (n >> 1) * 32);

			return new Rectangle(offset.X + terrainPart.X, offset.Y + terrainPart.Y, 16, 16);
		}

		/// <summary>
		/// Only the low two bits of the field are used, giving an offset within a 64×64 block.
		/// </summary>
		public Rectangle GetTerrainSpriteTiled2x2(Point terrainPart, ushort tile, int shift)
		{
			int n = (tileMapWallParts[(tile - TerrainStartA3) % 16] >> shift) & 0xF;

			return new Rectangle(((n >> 0) & 1) * 32 + terrainPart.X, ((n >> 1) & 1) * 32 + terrainPart.Y, 16, 16);
		}

		/// <summary>
		/// Each sheet from index 5 on holds 256 tiles in two 8-column halves, with rows 0 to 15 on
		/// the left and rows 16 to 31 on the right. Example: tile 130 gives x 2, y 16, which moves
		/// to the right half at (320, 0) on sheet 5.
		/// </summary>
		public Sprite GetTerrainSpriteNonTiled(ushort tile)
		{
			if (tile > 1024) throw new NotImplementedException("bad tile index");

			var x = (tile % 256) % 8;
			var y = (tile % 256) / 8;
			if (y >= 16)
			{
				y -= 16;
				x += 8;
			}

			return new Sprite(this.tileSetBitmaps[5 + tile / 256], new Rectangle(x * 32, y * 32, 32, 32));
		}
	}
}
