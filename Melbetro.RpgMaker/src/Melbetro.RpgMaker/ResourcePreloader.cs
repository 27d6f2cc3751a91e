/*
 * Builds drawable map views and command text from the loaded data. `MapRenderer`'s constructor
 * looks up the tileset, has `ResourcePreloader` attach a `Sprite` to every event page, then
 * unpacks the map's tile bytes into an [x, y, layer] table. `Render` paints 32-pixel cells: layers
 * 0 and 1 as four 16-pixel quarters, layer 2 whole, then event sprites and overlays for certain
 * commands. `GetTeleporterTargetUnderMouse` hit-tests the same teleport squares.
 * `CommandTextWriter` turns event commands into indented text lines, pulling each argument from a
 * command's `parameters` array through reflection over `BindToRubyObjectAttribute` properties.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Text;

namespace Melbetro.RpgMaker {
	public static class ResourcePreloader {
		public static void LoadResources(Map map, ResourceSet resources, TileSet currentTileSet) {
			foreach (var e in map.events)
				LoadResources (e, resources, currentTileSet);
		}
		public static void LoadResources(Event e, ResourceSet resources, TileSet currentTileSet) {
			foreach (var page in e.pages)
				LoadResources (page, resources, currentTileSet);
		}
		public static void LoadResources(EventPage page, ResourceSet resources, TileSet currentTileSet) {
			var graphic = page.graphic;
			var characterName = graphic.Get("character_name").AsString ();
			// An empty character name means the page shows a tile. The checked cast throws for
			// tile IDs below 0 or above 65535.
			if ((string)characterName == "") {
				var tileID = graphic.Get("tile_id").ToInteger();
				page.Sprite = currentTileSet.GetTerrainSpriteNonTiled(checked((ushort)tileID));
			}
			else {
				var img = resources.LoadImage("Graphics\\Characters\\" + characterName + ".png");
				var characterIndex = (int)graphic.Get ("character_index").ToInteger ();
				var orientation = (int)graphic.Get ("direction").ToInteger ();
				var pattern = (int)graphic.Get ("pattern").ToInteger ();
				// By default a sheet is 12 cells across and 8 down: four characters per row of
				// characters, each 3 pattern columns by 4 direction rows.
				var cellWidth = img.Width / 12;
				var cellHeight = img.Height / 8;
				// Only the leading run of '!' and '$' characters is inspected. For example,
				// "!$door" counts as a single-character 3x4 sheet, while "a$b" does not.
				if (characterName.ToString ().ToCharArray ().TakeWhile (x => x == '!' || x == '$').Contains ('$')) {
					cellWidth = img.Width / 3;
					cellHeight = img.Height / 4;
				}
				// The column is the character block plus the pattern; the row is the block plus
				// (direction/2+3)%4, so directions 2, 4, 6, 8 map to rows 0, 1, 2, 3. Example: a
				// 576x384 sheet gives 48x48 cells, and index 5, pattern 1, direction 4 give the
				// rectangle at (192, 240).
				page.Sprite = new Sprite (img, new Rectangle (cellWidth * 3 * (characterIndex % 4) + pattern * cellWidth, cellHeight * 4 * (characterIndex / 4) + (orientation / 2 + 3) % 4 * cellHeight, cellWidth, cellHeight));
			}
		}
	}
	
	public static class Exts_Map {
		/// <summary>
		/// Runs `Deduplicate` on the command list of every page of every event; `Reduplicate`
		/// mirrors it.
		/// </summary>
		public static void Deduplicate(this Map map) {
			foreach (var Event in map.events)
				foreach (var Event_Page in Event.pages)
					Event_Page.list.Deduplicate ();
		}
		public static void Reduplicate(this Map map) {
			foreach (var Event in map.events)
				foreach (var Event_Page in Event.pages)
					Event_Page.list.Reduplicate ();
		}
	}
	
	public class MapRenderer {
		public readonly Map map;
		public readonly long mapID;
	    
	    readonly TileSet tileSet;
		long Width { get { return map.width; } }
		long Height { get { return map.height; } }
		readonly long Depth;
		readonly ushort[,,] TileData;
		public MapRenderer(ResourceSet resources, Map map, long mapID) {
			this.map = map;
			this.mapID = mapID;
			this.tileSet = resources.GetTileSet (map.tileset_id);
			ResourcePreloader.LoadResources (map, resources, this.tileSet);
			// The table always has room for four layers, so a map whose depth exceeds 4 fails
			// during the fill below.
			TileData = new ushort[Width, Height, 4];
			var tileData = new ByteSlice (map.TileData.Contents);
			// The header must be, in order: dimension count (3), width, height, depth and total
			// count, and these must agree with the map's own width and height.
			var dim = tileData.SliceU32 ();
			if (dim != 3)
				throw new NotImplementedException ("invalid map data");
			var w = tileData.SliceU32 ();
			var h = tileData.SliceU32 ();
			this.Depth = tileData.SliceU32 ();
			var count = tileData.SliceU32 ();
			if (Width != w || Height != h || Width*Height*Depth != count)
				throw new NotImplementedException ("map data is wrong size");
			// Values are stored layer by layer, each layer row by row, so x varies fastest. The
			// loop order must match this or tiles land in the wrong cells.
			for (int z = 0; z < Depth; z++)
				for (int y = 0; y < Height; y++)
					for (int x = 0; x < Width; x++)
						TileData [x, y, z] = tileData.SliceU16 ();
			// Throws if bytes are left after width*height*depth values.
			tileData.CheckEmpty ();
		}
		public void Render(Canvas canvas) {
			for (int y = 0; y < map.height; y++)
				for (int x = 0; x < map.width; x++) {
					// The four calls per layer pass shifts 12, 8, 4 and 0 with offsets (0,0),
					// (16,0), (0,16) and (16,16), one per quarter of the 32-pixel cell. Every
					// layer of one cell is drawn before the next cell.
					DrawSubTile (canvas, x, y, 0, 12, 0, 0);
					DrawSubTile (canvas, x, y, 0, 8, 16, 0);
					DrawSubTile (canvas, x, y, 0, 4, 0, 16);
					DrawSubTile (canvas, x, y, 0, 0, 16, 16);
					DrawSubTile (canvas, x, y, 1, 12, 0, 0);
					DrawSubTile (canvas, x, y, 1, 8, 16, 0);
					DrawSubTile (canvas, x, y, 1, 4, 0, 16);
					DrawSubTile (canvas, x, y, 1, 0, 16, 16);
					DrawWholeTile (canvas, x, y, 2);
				}
			foreach (var Event in map.events) {
				// Events are drawn after all tiles, using only the first page's sprite; an event
				// with no pages makes `First` throw. The anchor is the cell's bottom centre, so
				// (2,3) gives (80,128).
				canvas.DrawSprite (Event.pages.First ().Sprite, new Point ((int)Event.x * 32 + 16, (int)Event.y * 32 + 32), ReferenceEdge.Bottom);
				foreach (var Event_Page in Event.pages)
					foreach (var Event_Command in Event_Page.list.AllCommands()) {
						if (Event_Command is EventCommand_ChangeVariable) {
							var cv = Event_Command as EventCommand_ChangeVariable;
							if (cv.param0 == 197) {
								// Draws a 42-pixel green square that reaches 5 pixels past each
								// side of the 32-pixel cell.
								canvas.DrawRectangle(debugPen, new Rectangle((int)Event.x * 32 - 5, (int)Event.y * 32 - 5, 42, 42));
							}
						}
						if (Event_Command is EventCommand_TeleportPlayer) {
							var tp = Event_Command as EventCommand_TeleportPlayer;
							// Only teleports with a fixed target are drawn. A target on another
							// map gets a red square on the cell; one on this map gets an arrow
							// from this cell's centre to the target's.
							if (tp.UseVariables == 0) {
								if (tp.TargetMap != mapID)
									canvas.DrawRectangle (teleportPen, new Rectangle ((int)Event.x * 32, (int)Event.y * 32, 32, 32));
								else
									canvas.DrawLine (teleportPen, CenterOfCell (Event.x, Event.y), CenterOfCell (tp.TargetX, tp.TargetY));
							}
						}
					}
			}
		}
		static readonly Pen teleportPen = new Pen (Color.Red, 4) { StartCap = System.Drawing.Drawing2D.LineCap.Round, EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor };
		static readonly Pen debugPen = new Pen (Color.Green, 4) { StartCap = System.Drawing.Drawing2D.LineCap.Round, EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor };
		public long? GetTeleporterTargetUnderMouse(Point point) {
			foreach (var Event in map.events)
				foreach (var Event_Page in Event.pages)
					foreach (var Event_Command in Event_Page.list.AllCommands())
						if (Event_Command is EventCommand_TeleportPlayer) {
							var tp = Event_Command as EventCommand_TeleportPlayer;
							// Only fixed-target teleports to another map count, matching the
							// squares `Render` draws; the first match in event, page and command
							// order wins.
							if (tp.UseVariables == 0 && tp.TargetMap != mapID)
							if (new Rectangle ((int)Event.x * 32, (int)Event.y * 32, 32, 32).IntersectsWith(new Rectangle(point, new Size(1, 1))))
								return tp.TargetMap;
						}
			return null;
		}
		/// <summary>
		/// Example: cell (2,3) has its centre at pixel (80,112).
		/// </summary>
		static Point CenterOfCell(long x, long y) {
			return new Point (16 + 32 * (int)x, 16 + 32 * (int)y);
		}
		void DrawWholeTile(Canvas canvas, int x, int y, int z) {
			var tile = TileData [x, y, z];
			// Tile 0 is treated as empty and skipped, here and in `DrawSubTile`.
			if (tile == 0)
				return;
			canvas.DrawSprite (tileSet.GetTerrainSpriteNonTiled (tile), new Point (x * 32, y * 32), ReferenceEdge.TopLeft);
		}
		void DrawSubTile(Canvas canvas, int x, int y, int z, int shift, int subX, int subY) {
			var tile = TileData [x, y, z];
			if (tile == 0)
				return;
			canvas.DrawSprite (tileSet.GetTerrainSpriteTiled (tile, subX, subY, shift), new Point (x * 32 + subX, y * 32 + subY), ReferenceEdge.TopLeft);
		}
	}
	
	public class CommandTextWriter {
		public readonly System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
		/// <summary>
		/// Holds the open line, or null between lines; `Add` and the `Write` methods need it open,
		/// or they throw `NullReferenceException`.
		/// </summary>
		StringBuilder sb;
		int indent = 0;
		readonly RubyObjectBindingMap objectMap;
		public CommandTextWriter(RubyObjectBindingMap objectMap) {
			this.objectMap = objectMap;
		}
		/// <summary>
		/// There is no `try`/`finally`, so if the action throws, the indent stays raised.
		/// </summary>
		public void WithIndent(Action a) {
			indent ++;
			a.Invoke ();
			indent --;
		}
		public void Add(string format, params object[] args) {
			sb.AppendFormat (format, args);
		}
		public void AddLine() {
			lines.Add ("");
		}
		public void AddLine(string format, params object[] args) {
			// With a line already open, this commits the partial text, writes the new line on its
			// own, then reopens an empty line at the current indent so the caller's later `Add`
			// calls still have a builder.
			if (sb != null) {
				EndLine ();
				StartLine ();
				Add (format, args);
				EndLine ();
				StartLine ();
			} else {
				StartLine ();
				Add(format, args);
				EndLine();
			}
		}
		public void StartLine() {
			sb = new StringBuilder ();
			// Indentation is one space per level.
			for (long n = 0; n < indent; n++)
				sb.Append (' ');
		}
		public void EndLine() {
			lines.Add(sb.ToString());
			sb = null;
		}
		public void WriteScript(EventCommandBase command) {
			WriteScript ((RubyRawObjectReference)command, command.indent);
		}
		/// <summary>
		/// The command must be an `Impl_EventCommand_` type, whose name minus that prefix becomes
		/// the text; any other type throws. The command's own indent adds extra spaces before it.
		/// </summary>
		void WriteScript(RubyRawObjectReference command, long additionalIndent) {
			var cmdName = command.GetType().Name;
			if (cmdName.StartsWith ("Impl_EventCommand_"))
				cmdName = cmdName.Substring ("Impl_EventCommand_".Length);
			else
				throw new NotImplementedException ();
			for (long n = 0; n < additionalIndent; n++)
				sb.Append (' ');
			sb.Append (cmdName);
            var parameters = command.RawObject.Get ("parameters").GetArrayElements_Fast();

			var args = new object[parameters.Length];
            const BindingFlags bindingFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public;
            foreach (var iface in command.GetType().GetInterfaces())
                foreach (var p in iface.GetProperties(bindingFlags)) {
                    var bindings = (BindToRubyObjectAttribute[])p.GetCustomAttributes(typeof(BindToRubyObjectAttribute), true);
                    if (bindings.Length == 0)
                        continue;
                    var bindPath = bindings.Single().BindPath;
                    if (!bindPath.StartsWith("parameters/"))
                        continue;
                    // A bind path of "parameters/2" fills `args[2]`. Slots no property binds to
                    // stay null and print as "null"; indexes past the parameter count are skipped.
                    var index = long.Parse(bindPath.Substring("parameters/".Length));
                    if (index < parameters.Length)
                        args[index] = objectMap.GetInner(p.PropertyType, parameters[index]);
                }
			WriteArgumentList (args);
		}
		public void WriteArgumentList(System.Collections.Generic.IEnumerable<object> args) {
			sb.Append ('(');
			bool first = true;
			foreach (var arg in args) {
				if (!first)
					sb.Append (',');
				WriteScriptParam (arg);
				first = false;
			}
			sb.Append (')');
		}
		public void WriteScriptParam(object obj) {
			if (obj == null)
				sb.Append ("null");
			else if (obj is long)
				sb.Append ((long)obj);
			else if (obj is bool)
				sb.Append((bool)obj ? "true" : "false");
			else if (obj is ScriptString) {
				var str = (ScriptString)obj;
				// Any encoding other than "UTF-8", including null, gets a "binary" prefix, so a
				// `ScriptString` with null encoding and content hi writes binary"hi".
				if (str.encoding != "UTF-8")
					sb.Append ("binary");
				EscapeAndAddString (str.ToString ());
			} else if (obj is DataSymbol) {
				var str = (DataSymbol)obj;
				sb.Append ("symbol");
				EscapeAndAddString (str.SymName.ToString ());
			} else if (obj is RpgObject) {
				var rpg = (RpgObject)obj;
				rpg.Write (this);
			} else if (obj is RubyArrayBinder<ScriptString>) {
				sb.Append ("strings");
				WriteArgumentList(((RubyArrayBinder<ScriptString>)obj).Select(x=>(object)x));
			} else if (obj is System.Collections.Generic.List<ScriptString>) {
				sb.Append ("strings");
				WriteArgumentList(((System.Collections.Generic.List<ScriptString>)obj).Select(x=>(object)x));
			} else
				throw new NotImplementedException ();
		}
		public void EscapeAndAddString(string s) {
			// Backslashes are doubled first so the backslashes added by the later replacements are
			// not doubled again. Example: a"b plus a newline becomes "a\"b\n".
			s = s.Replace ("\\", "\\\\");
			s = s.Replace ("\n", "\\n");
			s = s.Replace ("\r", "\\r");
			s = s.Replace ("\"", "\\\"");
			sb.Append ('"');
			sb.Append (s);
			sb.Append ('"');
		}
		/// <summary>
		/// Writes bytes as lowercase two-digit hex, e.g. {10, 255} becomes bytes(0x0a,0xff); an
		/// empty array gives bytes().
		/// </summary>
		public void WriteBytes(byte[] bytes) {
			sb.Append ("bytes(");
			bool first = true;
			foreach (var p in bytes) {
				if (!first)
					sb.Append (',');
				sb.Append ("0x");
				sb.Append (p.ToString ("x2"));
				first = false;
			}
			sb.Append (')');
		}
	}
}
