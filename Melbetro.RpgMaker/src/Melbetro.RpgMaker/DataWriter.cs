/*
 * Serializes a Data tree into Ruby's Marshal byte format, writing one type-tag byte per record
 * followed by its payload. The static entry points create a fresh writer, write two header bytes
 * and call WriteRecord on the root, which recurses into nested values. Every record first goes
 * through TryWriteBackRef, which numbers symbols and objects in two separate tables, so a repeat
 * is written as a short index. Every length and count goes through WriteNumber's packed integer
 * form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Melbetro;

namespace Melbetro.RpgMaker
{
    public class DataWriter
    {
        #region Data                                                           //

        /// <summary>
        /// Index that each object got the first time it was written; a later '@' record refers back
        /// to this number.
        /// </summary>
        readonly Dictionary<DataObjectBase, int> objectBackrefs = new Dictionary<DataObjectBase, int>();
        int nextObjectBackref = 0;

        /// <summary>
        /// Symbol indexes are keyed by name text, so two distinct DataSymbol instances with the
        /// same name share one index.
        /// </summary>
        readonly Dictionary<string, int> symbolBackrefs = new Dictionary<string, int>();
        int nextSymbolBackref = 0;

        readonly BinaryWriter writer;

        #endregion                                                             //

        #region Constructors                                                   //

        /// <summary>
        /// Private, so every writer comes from WriteToStream and its back-reference tables start at
        /// zero for each serialized tree.
        /// </summary>
        DataWriter(BinaryWriter writer)
        {
            this.writer = writer;
        }

        #endregion                                                             //

        #region Statics                                                        //

        public static byte[] ToArray(Data data)
        {
            var stream = new MemoryStream();
            WriteToStream(data, stream);
            // MemoryStream.ToArray returns the whole buffer regardless of the stream position left
            // by writing.
            return stream.ToArray();
        }

        public static void WriteToStream(Data data, Stream stream)
        {
            var writer = new BinaryWriter(stream);
            var dataWriter = new DataWriter(writer);
            // Two header bytes go before the root record, which is the only top-level record
            // written.
            writer.Write((byte)4);
            writer.Write((byte)8);
            dataWriter.WriteRecord(data);
            // Pushes any buffered bytes into the stream before the caller reads from it.
            writer.Flush();
        }

        #endregion                                                             //

        #region Methods                                                        //

        /// <summary>
        /// The back-reference check runs before the type dispatch, so the first occurrence of a
        /// symbol or object claims its index before its contents are written, and children nested
        /// inside it get later numbers. Null passes through that check without being registered and
        /// is written as '0'.
        /// </summary>
        void WriteRecord(Data data)
        {
            //
            // is back ref?
            //
            if (TryWriteBackRef(data)) return;

            //
            // write non-ref
            //
            if (data == null)
            {
                writer.Write((byte)'0');
            }
            else if (data is DataString)
            {
                var string_ = (DataString)data;

                // A string with properties is wrapped in 'I', and its property count and pairs
                // follow the raw bytes.
                if (string_.Properties.Count != 0)
                    writer.Write((byte)'I');
                writer.Write((byte)'\"');

                WriteArray(string_.Contents);

                if (string_.Properties.Count != 0)
                {
                    WriteNumber(string_.Properties.Count);
                    foreach (var kvp in string_.Properties.EnumerateObject())
                    {
                        // An encoding property whose value is UTF-8 is written in the short form,
                        // symbol E followed by true. Because that symbol passes through the
                        // back-reference table, the second such string writes ';' plus the index
                        // of E instead.
                        if (kvp.Key.IsSymbol("encoding"))
                        {
                            var encodingString = kvp.Value as DataString;
                            if (encodingString != null && encodingString.ToString() == "UTF-8")
                            {
                                WriteRecord(new DataSymbol(DataString.MakeFromString("E")));
                                WriteRecord(new DataBool(true));
                                continue;
                            }
                            else if (encodingString != null && encodingString.ToString() == "US-ASCII")
                            {
                                throw new NotImplementedException();
                            }
                        }

                        WriteRecord(kvp.Key);
                        WriteRecord(kvp.Value);
                    }
                }
            }
            else if (data is DataSymbol)
            {
                var symbol = (DataSymbol)data;

                if (symbol.Encoding != null)
                    writer.Write((byte)'I');
                writer.Write((byte)':');

                // The symbol's name is written as its UTF-8 bytes, prefixed by the byte count.
                WriteArray(Encoding.UTF8.GetBytes(symbol.SymName.ToString()));

                // A symbol with an encoding carries exactly one property. Only UTF-8 is written;
                // any other encoding throws.
                if (symbol.Encoding != null)
                {
                    WriteNumber(1);

                    var encodingString = symbol.Encoding;
                    if (encodingString != null && encodingString.ToString() == "UTF-8")
                    {
                        WriteRecord(new DataSymbol(DataString.MakeFromString("E")));
                        WriteRecord(new DataBool(true));
                    }
                    else if (encodingString != null && encodingString.ToString() == "US-ASCII")
                    {
                        throw new NotImplementedException("unknown symbol encoding {0}".F(encodingString));
                    }
                    else
                    {
                        throw new NotImplementedException("unknown symbol encoding {0}".F(encodingString));
                    }
                }
            }
            else if (data is DataBool)
            {
                var bool_ = (DataBool)data;
                writer.Write((byte)(bool_.Value ? 'T' : 'F'));
            }
            else if (data is DataArray)
            {
                var array = (DataArray)data;

                var elements = array.GetArrayElements_Fast();

                writer.Write((byte)'[');

                WriteNumber(array.Properties.Count);

                // Elements are written in order, and each one may itself become a back-reference.
                for (var i = 0; i < elements.Length; ++i)
                    WriteRecord(elements[i]);
            }
            else if (data is DataFloat)
            {
                var float_ = (DataFloat)data;

                writer.Write((byte)'f');
                // The float payload is the stored Digits bytes with a length prefix; no numeric
                // conversion happens here.
                WriteArray(float_.Digits);
            }
            else if (data is DataFixnum)
            {
                var fixnum = (DataFixnum)data;

                // Values whose magnitude is below 2^30 use the compact 'i' form. Anything larger
                // is written as 'l' with a sign byte and 16-bit little-endian words.
                if (Math.Abs(fixnum.Value) < (1L << 30))
                {
                    writer.Write((byte)'i');
                    WriteNumber(fixnum.Value);
                }
                else
                {
                    writer.Write((byte)'l');
                    // The large-integer form takes an object-table slot in Ruby, so the counter
                    // moves too, keeping later '@' indexes aligned with what a reader counts.
                    nextObjectBackref++; // Ruby counts a bignum in its object table
                    writer.Write((byte)(fixnum.Value >= 0 ? '+' : '-'));

                    // Splits the magnitude into 16-bit words, lowest first. For example, 2^32
                    // gives the words 0, 0, 1, so the count written is 3.
                    var absFixnum = Math.Abs(fixnum.Value);
                    var toWrite = new List<ushort>();
                    while (absFixnum != 0)
                    {
                        toWrite.Add((ushort)(absFixnum & 0xFFFF));
                        absFixnum >>= 16;
                    }

                    WriteNumber(toWrite.Count);
                    for (var i = 0; i < toWrite.Count; ++i)
                    {
                        // BinaryWriter writes each ushort as two little-endian bytes.
                        writer.Write(toWrite[i]);
                    }
                }
            }
            else if (data is DataObject)
            {
                var obj = (DataObject)data;

                writer.Write((byte)'o');
                // The class name is written as a symbol record, so repeated class names collapse
                // to ';' references.
                WriteRecord(new DataSymbol(DataString.MakeFromString(obj.ClassName)));
                WriteNumber(obj.Properties.Count);

                foreach (var kvp in obj.Properties.EnumerateObject())
                {
                    WriteRecord(kvp.Key);
                    WriteRecord(kvp.Value);
                }
            }
            else if (data is DataObjectCustomMarshal)
            {
                var marshal = (DataObjectCustomMarshal)data;

                writer.Write((byte)'u');
                WriteRecord(new DataSymbol(DataString.MakeFromString(marshal.ClassName)));
                // The custom payload is written as length-prefixed raw bytes, whereas the 'U' form
                // below writes its contents as a nested record.
                WriteArray(marshal.Contents);
            }
            else if (data is DataObjectCustomMarshal2)
            {
                var marshal = (DataObjectCustomMarshal2)data;

                writer.Write((byte)'U');
                WriteRecord(new DataSymbol(DataString.MakeFromString(marshal.ClassName)));
                WriteRecord(marshal.Contents);
            }
            else if (data is DataHash)
            {
                var hash = (DataHash)data;

                writer.Write((byte)'{');
                // The hash is written as a pair count followed by each key record and then its
                // value record, in stored order.
                WriteNumber(hash.Properties.Count);

                foreach (var kvp in hash.Properties.Enumerate())
                {
                    WriteRecord(kvp.Key);
                    WriteRecord(kvp.Value);
                }
            }
            else throw new NotImplementedException();
        }

        /// <summary>
        /// Writes a packed length and then the raw bytes; the lengths of strings, symbol names,
        /// float digits and custom payloads all take this path.
        /// </summary>
        void WriteArray(byte[] stringBytes)
        {
            WriteNumber(stringBytes.Length);
            writer.Write(stringBytes, 0, stringBytes.Length);
        }

        /// <summary>
        /// Returns true when a reference was written in place of the record. On a first sighting it
        /// registers the next index and returns false, so the caller goes on to write the full
        /// form. Values that are neither symbols nor DataObjectBase are never registered.
        /// </summary>
        bool TryWriteBackRef(Data data)
        {
            int index;
            if (data is DataSymbol)
            {
                var dataSym = (DataSymbol)data;
                // A symbol is matched by the text of its name, and a repeat is written as ';' plus
                // its index.
                if (symbolBackrefs.TryGetValue(dataSym.SymName.ToString(), out index))
                {
                    writer.Write((byte)';');
                    WriteNumber(index);
                    return true;
                }
                else
                {
                    symbolBackrefs.Add(dataSym.SymName.ToString(), nextSymbolBackref++);
                    return false;
                }
            }
            else if (data is DataObjectBase)
            {
                // An object is matched by how the dictionary compares DataObjectBase keys, and a
                // repeat is written as '@' plus its index.
                if (objectBackrefs.TryGetValue((DataObjectBase)data, out index))
                {
                    writer.Write((byte)'@');
                    WriteNumber(index);
                    return true;
                }
                else
                {
                    objectBackrefs.Add((DataObjectBase)data, nextObjectBackref++);
                    return false;
                }
            }
            else return false;
        }

        /// <summary>
        /// Packs an integer into the variable-length form: 0 is a single 0x00, small values are
        /// offset by 5 into one byte, and larger ones are a byte count followed by little-endian
        /// bytes.
        /// </summary>
        void WriteNumber(long value)
        {
            if (value == 0)
            {
                writer.Write((byte)0x00);
            }
            else if (value > 0)
            {
                // For 1..122, one byte holding value + 5 is written; for example, 10 is written as
                // 15.
                if (value <= 122)
                {
                    writer.Write((byte)(value + 5));
                }
                else if (value <= 0xFF)
                {
                    writer.Write((byte)0x01);
                    writer.Write((byte)value);
                }
                else if (value <= 0xFFFF)
                {
                    writer.Write((byte)0x02);
                    writer.Write((byte)(value & 0xFF));
                    writer.Write((byte)((value >> 8) & 0xFF));
                }
                else if (value <= 0xFFFFFF)
                {
                    writer.Write((byte)0x03);
                    writer.Write((byte)(value & 0xFF));
                    writer.Write((byte)((value >> 8) & 0xFF));
                    writer.Write((byte)((value >> 16) & 0xFF));
                }
                else if (value <= 0xFFFFFFFF)
                {
                    writer.Write((byte)0x04);
                    writer.Write((byte)(value & 0xFF));
                    writer.Write((byte)((value >> 8) & 0xFF));
                    writer.Write((byte)((value >> 16) & 0xFF));
                    writer.Write((byte)((value >> 24) & 0xFF));
                }
            }
            else if (value < 0)
            {
                // For -1..-123, one byte holding value - 5 is written, wrapped to 8 bits; for
                // example, -123 becomes 0x80.
                if (Math.Abs(value) <= 123)
                {
                    writer.Write((byte)((value - 5) & 0xFF));
                }
                else
                {
                    // Larger negatives are written as their two's-complement bytes with the high
                    // 0xFF bytes trimmed, after a negative count byte. For -200, the bytes are 38
                    // FF ... FF, which trims to one byte, so the output is FF 38.
                    var bytes = NumberToBytes(value);
                    var len = 8;
                    while (bytes[len - 1] == 0xFF) --len;

                    writer.Write((byte)checked((sbyte)-len));
                    for (var i = 0; i < len; ++i)
                        writer.Write(bytes[i]);
                }
            }
            else throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the eight bytes of the value's two's-complement form, least significant first.
        /// </summary>
        private byte[] NumberToBytes(long value_)
        {
            var value = unchecked((ulong)value_);
            var bytes = new byte[8];
            for (var i = 0; i < 8; ++i)
            {
                bytes[i] = unchecked((byte)((value >> (i * 8)) & 0xFF));
            }
            return bytes;
        }

        #endregion                                                             //
    }
}
