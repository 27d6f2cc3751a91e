/*
 * Holds a loaded object graph as `Data` subclasses (objects, strings, fixnums, floats, symbols,
 * bools, arrays, hashes, class references) and gives extension methods to read and write them.
 * Named fields sit under symbol keys in a `DataObjectBase`'s `Properties`, where `Get` and `Set`
 * add an "@" prefix and `GetNoAt` does not. Array elements sit under integer keys. Every
 * constructor except `DataClassRef`'s bumps a counter in `Stats`, which `Dump` prints.
 * `ScriptString` pairs a string's raw bytes with the encoding name that `AsString` reads off it.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;

namespace Melbetro.RpgMaker {
	public static class Exts_Data {
		public static Data Get(this Data d, string propName) {
			var obj = (DataObjectBase)d;
			return obj.Properties.GetSymbolOpt ("@" + propName);
		}
		public static Data GetNoAt(this Data d, string propName) {
			var obj = (DataObjectBase)d;
			return obj.Properties.GetSymbolOpt (propName);
		}
		/// <summary>
		/// Wraps the number with `DataFixnum.Make` and goes through the `Data` overload, so the key
		/// gets the same "@" prefix.
		/// </summary>
		public static void Set(this Data d, string propName, long value) {
			d.Set (propName, DataFixnum.Make (value));
		}
		public static void Set(this Data d, string propName, Data value) {
			propName = "@" + propName;
			// The cast needs a plain `DataObject`, so setting a field on a string, array or hash
			// this way throws `InvalidCastException`.
			var obj = (DataObject)d;
			obj.Properties.SetOrAdd_Symbol (propName, value);
		}
		public static void Set(this Data d, long index, Data value) {
			// Needs a `DataArray`; other receivers throw on the cast.
			var obj = (DataArray)d;
			obj.Properties.SetOrAdd_Integer (index, value);
		}
		public static Data Get(this Data obj, long elementIndex) {
			return ((DataObjectBase)obj).Properties.GetInteger (elementIndex);
		}
		/// <summary>
		/// `Single` throws when no pair, or more than one pair, carries the index.
		/// </summary>
		public static Data Get(this List<Pair<long,Data>> array, long elementIndex) {
			return array
				.Where(x=>x.First==elementIndex)
				.Select(x=>x.Second)
				.Single();
		}
		public static List<Pair<long, Data>> GetArrayElements(this Data d) {
			var obj = (DataObjectBase)d;
			var res = new List<Pair<long, Data>> ();
			foreach (var kvp in obj.Properties.EnumerateArray())
				res.Add (Pair.New (kvp.Key, kvp.Value));
			return res;
		}
		/// <summary>
		/// Builds a dense array where each element lands at the slot given by its integer key, so
		/// the keys must be 0 to Count-1. For example, keys 0,1,2 with Count 3 give a full array,
		/// while a key of 3 in that case throws `IndexOutOfRangeException`.
		/// </summary>
		public static Data[] GetArrayElements_Fast(this Data d) {
			var obj = (DataArray)d;
			var exists = new bool[ obj.Properties.Count ];
			var res = new Data[ obj.Properties.Count ];
			foreach (var kvp in obj.Properties.EnumerateArray()) {
				// `checked` makes a key beyond int range throw `OverflowException` rather than
				// wrap.
				var index = checked((int)kvp.Key);
				if (exists [index])
					throw new NotImplementedException ();
				exists [index] = true;
				res [index] = kvp.Value;
			}
			// Throws when some slot stays empty, that is when `Properties.Count` counts more
			// entries than the enumeration yields.
			if (!exists.All (x => x))
				throw new NotImplementedException ();
			return res;
		}
		public static bool IsSymbol(this Data d, string symbolName) {
			var sym = d as DataSymbol;
			if (sym != null) {
				// Compares the full stored name, whereas `GetSymbol` drops the first character.
				if (sym.SymName.ToString () == symbolName)
					return true;
			}
			return false;
		}
		public static bool IsInteger(this Data d, long value) {
			var sym = d as DataFixnum;
			if (sym != null) {
				if (sym.Value == value)
					return true;
			}
			return false;
		}
		public static string GetSymbol(this Data d) {
            var sym = d as DataSymbol;
            if (sym == null)
                throw new NotImplementedException("not a symbol");
			// An empty name makes `Substring(1)` throw `ArgumentOutOfRangeException`.
			return sym.SymName.ToString().Substring(1);
		}
		public static long ToInteger(this Data d) {
			var num = (DataFixnum)d;
			return num.Value;
		}
		public static bool ToBool(this Data d) {
			var num = (DataBool)d;
			return num.Value;
		}
		public static ScriptString AsString(this Data d) {
			var str = (DataString)d;
			// The encoding is read without an "@" prefix and must itself be a `DataString`; its
			// bytes are decoded as UTF-8 to give the name.
			DataString encoding = GetNoAt (str, "encoding") as DataString;
			if (encoding != null)
				return new ScriptString (Encoding.UTF8.GetString (encoding.Contents), str.Contents);
			else if (str.Properties.Count == 0)
				return new ScriptString (null, str.Contents);
			else
				throw new NotImplementedException ();
		}
		public static void CheckEmpty(this ByteSlice b) {
			// `SliceRest` takes everything left, so a non-zero length means the reader stopped
			// before the end of the buffer.
			var rest = b.SliceRest ().Length;
			if (rest != 0)
				throw new NotImplementedException ("too much data in byteslice ?!");
		}
	}
	
	public struct ScriptString {
		public string encoding;
		public byte[] content;
		public ScriptString(string encoding, byte[] content) {
			this.encoding = encoding;
			this.content = content;
		}
		public static explicit operator string(ScriptString s) {
			return s.ToString ();
		}
		public override string ToString() {
			// Decodes as UTF-8 whatever the `encoding` field says; null `content` gives null.
			return content == null ? null : Encoding.UTF8.GetString (content);
		}
		/// <summary>
		/// Replaces each `needle` with the second argument and stores the result as UTF-8 bytes,
		/// keeping `encoding`. Null `content` throws here, because `ToString` returns null.
		/// </summary>
		public ScriptString Replace(string needle, string haystack) {
			var str = ToString ();
			var newContent = Encoding.UTF8.GetBytes(str.Replace(needle, haystack));
			return new ScriptString (encoding, newContent);
		}
		public bool IsNullOrEmpty() {
			return string.IsNullOrEmpty (ToString ());
		}
		public bool IsNull() {
			return ToString () == null;
		}
	}
	
	/// marshalled using marshal_object
	public class DataObject : DataObjectBase {
		public DataObject(string className) : base(className) {
			Stats.NumObjects ++;
		}
	}
	
	public class DataObjectCustomMarshal : DataObjectBase {
		public readonly byte[] Contents;
		/// marshalled using marshal_object_with_dump
		public DataObjectCustomMarshal(string className, byte[] contents) : base(className) {
			Contents = contents;
			Stats.NumObjects ++;
		}
	}
	
	public class DataObjectCustomMarshal2 : DataObjectBase {
		public readonly Data Contents;
		/// marshalled using marshal_object_with_demand_dump
		public DataObjectCustomMarshal2(string className, Data contents) : base(className) {
			Contents = contents;
			Stats.NumObjects ++;
		}
	}
	
	public class DataString : DataObjectBase {
		public byte[] Contents;
		public static DataString MakeFromString(string str) {
			return new DataString (Encoding.UTF8.GetBytes (str));
		}
		public DataString(byte[] contents) : base("String") {
			this.Contents = contents;
			Stats.NumStrings ++;
		}
		public override string ToString() {
			return Encoding.UTF8.GetString (Contents);
		}
	}
	
	public class DataFixnum : Data {
		static Dictionary<long, DataFixnum> cachedFixnums = new Dictionary<long, DataFixnum>();
		public readonly long Value;
		public string ClassName { get { return "Fixnum"; } }
		private DataFixnum (long value) {
			this.Value = value;
			Stats.NumFixnums ++;
		}
		public override string ToString() {
			return Value.ToString ();
		}
		public static DataFixnum Make(long value) {
			// Hands back the cached instance for a value if one exists, so `NumFixnums` grows only
			// when the factory makes a new one.
			return cachedFixnums.GetOrAdd (value, x => new DataFixnum (x));
		}
	}
	
	public class DataFloat : DataObjectBase {
		public readonly byte[] Digits;
		public DataFloat(byte[] digits) : base("Float") {
			this.Digits = digits;
			Stats.NumFloats ++;
		}
		public override string ToString() {
			return Encoding.UTF8.GetString (Digits);
		}
	}
	
	public class DataSymbol : Data {
		public readonly DataString SymName;
		public string ClassName { get { return "Symbol"; } }
		public DataString Encoding;
		public DataSymbol(DataString sym) {
			this.SymName = sym;
			Stats.NumSymbols ++;
		}
		public override string ToString() {
			return SymName.ToString ();
		}
	}
	
	public class DataBool : Data {
		public readonly bool Value;
		public string ClassName { get { return Value ? "TrueClass" : "FalseClass"; } }
		public DataBool(bool value) {
			this.Value = value;
			Stats.NumBools ++;
		}
		public override string ToString() {
			return Value ? "true" : "false";
		}
	}
	
	public class DataArray : DataObjectBase {
		public DataArray() : base("Array") {
			Stats.NumArrays ++;
		}
		public void Append(Data d) {
			// The new key is the current count, so appending to a 3-element array stores the value
			// under Fixnum 3; this assumes the existing keys run 0 to Count-1.
			this.Properties.Add (DataFixnum.Make (Properties.Count), d);
		}
	}
	
	public class DataHash : DataObjectBase {
		public DataHash() : base("Hash") {
			Stats.NumHashes ++;
		}
	}
	
	public class DataClassRef : DataObjectBase {
		public readonly string Name;
		public DataClassRef(string Name) : base("Class") {
			this.Name = Name;
		}
		public override string ToString () {
			return string.Format("Class {0}", Name);
		}
	}
	
	static class Stats {
		public static long
			NumObjects = 0,
			NumStrings = 0,
			NumFixnums = 0,
			NumFloats = 0,
			NumSymbols = 0,
			NumBools = 0,
			NumArrays = 0,
			NumHashes = 0;
		/// <summary>
		/// Prints the eight counters one per line, unlabelled, in field order, followed by a blank
		/// line.
		/// </summary>
		public static void Dump() {
			Console.WriteLine (NumObjects);
			Console.WriteLine (NumStrings);
			Console.WriteLine (NumFixnums);
			Console.WriteLine (NumFloats);
			Console.WriteLine (NumSymbols);
			Console.WriteLine (NumBools);
			Console.WriteLine (NumArrays);
			Console.WriteLine (NumHashes);
			Console.WriteLine ();
		}
	}
}
