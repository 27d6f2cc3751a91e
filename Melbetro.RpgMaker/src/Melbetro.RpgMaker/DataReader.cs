/*
 * Decodes Ruby Marshal data (the 04 08 format) from a ByteSlice into a tree of Data nodes.
 * ReadMultiple walks the slice one record at a time and gives each record a fresh DataReader, so
 * the symbol and object back-reference tables start empty for every record. ReadRecord dispatches
 * on the one-byte type tag and recurses for nested values. Every helper takes the slice by ref, so
 * the bytes it consumes advance the caller's position. Values must be appended to the two
 * back-reference tables in the same order the writer numbered them, or later ';' and '@'
 * references resolve to the wrong node.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Melbetro.RpgMaker
{
    public class DataReader
    {
        private uint length;
        /// <summary>
        /// Symbols in the order they are first met in the current record; a ';' tag followed by
        /// index n returns entry n.
        /// </summary>
        private readonly List<DataSymbol> symbolBackrefs = new List<DataSymbol>();
        /// <summary>
        /// Non-symbol objects in the order the Marshal object table counts them, indexed by the '@'
        /// tag; nil, true, false and fixnums are never added.
        /// </summary>
        private readonly List<Data> objectBackrefs = new List<Data>();

        private DataReader()
        {
        }

        /// <summary>
        /// Accepts a slice holding exactly one record; zero or several records throw
        /// NotImplementedException.
        /// </summary>
        public static Data Read(ByteSlice file)
        {
            var records = ReadMultiple(file);
            if (records.Count != 1)
                throw new NotImplementedException("multiple records in file?!");
            return records.Single();
        }

        public static List<Data> ReadMultiple(ByteSlice file)
        {
            var dest = new List<Data>();

            while (true)
            {
                // A new reader per record keeps back-references from crossing from one record into
                // the next.
                var sub = new DataReader();

                sub.length = file.Length;
                // Every record, not only the first, must begin with the version bytes 4 and 8.
                if (file.SliceU8() != 4)
                    throw new NotImplementedException("expected 04 08 at start of file");
                if (file.SliceU8() != 8)
                    throw new NotImplementedException("expected 04 08 at start of file");
                dest.Add(sub.ReadRecord(ref file));

                // Stops only when the slice is fully consumed, so any bytes left after a record
                // are read as the header of another record.
                if (file.Length == 0)
                    return dest;
            }
        }

        private Data ReadRecord(ref ByteSlice file)
        {
            // The tag byte selects the value type; a tag not listed below throws
            // NotImplementedException.
            var chr = file.SliceU8();
            switch ((char)chr)
            {
                case '\"':
                    return ReadString(ref file, hasExtraProperties: false);
                case '0':
                    return null;
                case ':':
                    return ReadSymbol(ref file, hasEncoding: false);
                case ';':
                    {
                        var symlinkTableIndex = ReadNumber(ref file);
                        // The checked cast makes a negative index throw OverflowException instead
                        // of wrapping, and an index past the end of the table throws from the list
                        // indexer.
                        return symbolBackrefs[(int)checked((uint)symlinkTableIndex)];
                    }
                case '@':
                    {
                        var symlinkTableIndex = ReadNumber(ref file);
                        return objectBackrefs[(int)checked((uint)symlinkTableIndex)];
                    }
                case 'F':
                    return new DataBool(false);
                // 'I' wraps a string or symbol that carries instance variables, here its encoding;
                // wrapping any other type is not handled and throws.
                case 'I':
                    {
                        var chr2 = file.SliceU8();
                        switch ((char)chr2)
                        {
                            case '\"':
                                return ReadString(ref file, hasExtraProperties: true);
                            case ':':
                                return ReadSymbol(ref file, hasEncoding: true);
                            default:
                                throw new NotImplementedException();
                        }
                    }
                case 'T':
                    return new DataBool(true);
                case 'U':
                    {
                        var customMarshalTypeName = ReadSymbol(ref file);
                        // The slot is reserved before the wrapped value is read, so objects inside
                        // it take later indices; an '@' inside that points back to this slot gets
                        // null, because the slot is filled only after the wrapped value returns.
                        var backrefIndex = objectBackrefs.Count;
                        objectBackrefs.Add(null); // Ruby counts the object before its contents
                        var obj = ReadRecord(ref file);
                        var dobj = new DataObjectCustomMarshal2(customMarshalTypeName.SymName.ToString(), obj);
                        objectBackrefs[backrefIndex] = dobj;
                        return dobj;
                    }
                case 'c':
                    {
                        // 'c' carries the class name as a length-prefixed UTF-8 string rather than
                        // as a symbol, so it adds nothing to the symbol table.
                        var name = ReadUtf8String(ref file);
                        var dobj = new DataClassRef(name);
                        objectBackrefs.Add(dobj);
                        return dobj;
                    }
                case 'f':
                    {
                        // The float keeps its raw length-prefixed bytes; no numeric parsing
                        // happens here.
                        var blob = ReadArray(ref file);
                        var dobj = new DataFloat(blob);
                        objectBackrefs.Add(dobj);
                        return dobj;
                    }
                case 'i':
                    // Fixnums are not entered in the object table, so they take no '@' index.
                    return DataFixnum.Make(ReadNumber(ref file));
                case 'l':
                    {
                        // Layout: a sign byte, a count of 16-bit words, then the words with the
                        // least significant first; for example a count of 2 with words 0x0000 and
                        // 0x4000 gives x = 0x40000000 = 1073741824, negated for '-'.
                        var sign = file.SliceU8();
                        if (sign != '+' && sign != '-')
                            throw new NotImplementedException("bad sign in BIGNUM");
                        var words = ReadNumber(ref file);
                        // Four words is the most that fits in 64 bits.
                        if (words < 1 || words > 4)
                            throw new NotImplementedException("too many digits in BIGNUM");

                        ulong x = 0;
                        for (int i = 0; i < words; i++)
                            x |= ((ulong)file.SliceU16()) << (i * 16);
                        // Magnitudes above long.MaxValue cannot be held as a signed long and are
                        // rejected.
                        if (x > long.MaxValue)
                            throw new NotImplementedException("TODO: bigger BIGNUMs");

                        var big = DataFixnum.Make(sign == '+' ? (long)x : -(long)x);
                        objectBackrefs.Add(big); // Ruby counts a bignum in its object table
                        return big;
                    }
                case 'o':
                    return ReadObject(ref file);
                case 'u':
                    {
                        // 'u' holds a type-name symbol followed by a length-prefixed byte blob,
                        // which is stored unparsed.
                        var customMarshalTypeName = ReadSymbol(ref file);
                        var blob = ReadArray(ref file);
                        var dobj = new DataObjectCustomMarshal(customMarshalTypeName.SymName.ToString(), blob);
                        objectBackrefs.Add(dobj);
                        return dobj;
                    }
                case '[':
                    {
                        // The array is registered before its elements are read, because nested
                        // values take later indices and may refer back to it; elements are stored
                        // under Fixnum keys 0 to count-1.
                        var dobj = new DataArray();
                        objectBackrefs.Add(dobj);
                        var elementCount = ReadNumber(ref file);
                        for (uint i = 0; i < elementCount; i++)
                            dobj.Properties.Add(DataFixnum.Make(i), ReadRecord(ref file));
                        return dobj;
                    }
                case '{':
                    {
                        var dobj = new DataHash();
                        objectBackrefs.Add(dobj);
                        // Keys and values alternate in the stream, and each key is read before its
                        // value, so the key's objects take the lower indices.
                        var elementCount = ReadNumber(ref file);
                        for (uint i = 0; i < elementCount; i++)
                        {
                            var key = ReadRecord(ref file);
                            var value = ReadRecord(ref file);
                            dobj.Properties.Add(key, value);
                        }
                        return dobj;
                    }
                default:
                    throw new NotImplementedException();
            }
        }

        private DataString ReadString(ref ByteSlice file, bool hasExtraProperties /* true only if I<0x22 */)
        {
            // The string is registered after its bytes are read but before its instance variables,
            // which matches the object-table order.
            var payload = ReadArray(ref file);
            var dobj = new DataString(payload);
            objectBackrefs.Add(dobj);

            //  encoding
            if (hasExtraProperties)
            {
                // Each instance variable is a symbol key followed by any value.
                var extraPropertiesCount = ReadNumber(ref file);
                for (int i = 0; i < extraPropertiesCount; i++)
                {
                    var key = ReadSymbol(ref file);
                    var val = ReadRecord(ref file);
                    // The E key is renamed to encoding and a true value becomes the string UTF-8;
                    // a false or non-bool value throws, and other keys are stored as they were
                    // read.
                    if (key.SymName.ToString() == "E")
                        if (val is DataBool)
                        {
                            key = new DataSymbol(DataString.MakeFromString("encoding"));
                            if (((DataBool)val).Value)
                                val = DataString.MakeFromString("UTF-8");
                            else
                                throw new NotImplementedException();
                        }
                        else
                            throw new NotImplementedException();

                    dobj.Properties.Add(key, val);
                }
            }

            return dobj;
        }

        /// <summary>
        /// The symbol is registered before its encoding variable is read, so the E key symbol that
        /// follows takes the next symbol index.
        /// </summary>
        private DataSymbol ReadSymbol(ref ByteSlice file, bool hasEncoding)
        {
            var dd = new DataSymbol(DataString.MakeFromString(ReadUtf8String(ref file)));
            symbolBackrefs.Add(dd);

            if (hasEncoding)
            {
                // "One encoding a symbol can have is a ‘meaningful’ encoding, such as UTF-8, US-ASCII, etc."
                var count = ReadNumber(ref file);
                // Exactly one instance variable is accepted, and after the E rewrite it must be
                // named encoding; its value becomes the symbol's Encoding.
                if (count != 1) throw new InvalidDataException("symbol with custom-encoding has too many encodings");
                var key = ReadSymbol(ref file);
                var val = ReadRecord(ref file);
                if (key.SymName.ToString() == "E")
                    if (val is DataBool)
                    {
                        key = new DataSymbol(DataString.MakeFromString("encoding"));
                        if (((DataBool)val).Value)
                            val = DataString.MakeFromString("UTF-8");
                        else
                            throw new NotImplementedException();
                    }
                    else
                        throw new NotImplementedException();
                if (key.SymName.ToString() != "encoding")
                    throw new InvalidDataException("symbol with custom-encoding has non-encoding property");
                dd.Encoding = (DataString)val;
            }

            return dd;
        }

        /// <summary>
        /// 'o' layout: a class-name symbol, then a count of instance variables given as
        /// symbol/value pairs; the object is registered before its variables so they can refer back
        /// to it.
        /// </summary>
        private Data ReadObject(ref ByteSlice file)
        {
            var className = ReadSymbol(ref file);
            var dobj = new DataObject(className.SymName.ToString());
            objectBackrefs.Add(dobj);
            var elementCount = ReadNumber(ref file);
            for (uint i = 0; i < elementCount; i++)
            {
                var key = ReadSymbol(ref file);
                var val = ReadRecord(ref file);
                dobj.Properties.Add(key, val);
            }
            return dobj;
        }

        /// <summary>
        /// Decodes Marshal's variable-length integer. A lead byte of 0 means zero; 0x06 to 0x7F
        /// means the byte minus 5 (0x0A gives 5); 0x80 to 0xFA means the byte minus 251 (0x80 gives
        /// -123, 0xFA gives -1). Lead bytes 1 to 4 and 0xFF to 0xFC give how many little-endian
        /// bytes follow for positive and negative values.
        /// </summary>
        private static long ReadNumber(ref ByteSlice file)
        {
            var c = file.SliceU8();

            if (c == 0x0)
                return 0;
            else if (c >= 0x06 && c <= 0x7F)
                return c - 5;
            else if (c >= 0x80 && c <= 0xFA)
                return c - 251;

            ulong x;

            // Casting to sbyte turns 0xFF to 0xFC into -1 to -4. The upper bits start as all ones
            // so the result is negative: 0xFF followed by 0x80 gives 0xFFFFFFFFFFFFFF80, which is
            // -128.
            switch ((sbyte)c)
            {
                case -1:
                    x = 0xFFFFFFFFFFFFFF00;
                    x |= file.SliceU8();
                    return (long)x;
                case -2:
                    x = 0xFFFFFFFFFFFF0000;
                    x |= file.SliceU8();
                    x |= ((ulong)file.SliceU8()) << 8;
                    return (long)x;
                case -3:
                    x = 0xFFFFFFFFFF000000;
                    x |= file.SliceU8();
                    x |= ((ulong)file.SliceU8()) << 8;
                    x |= ((ulong)file.SliceU8()) << 16;
                    return (long)x;
                case -4:
                    x = 0xFFFFFFFF00000000;
                    x |= file.SliceU8();
                    x |= ((ulong)file.SliceU8()) << 8;
                    x |= ((ulong)file.SliceU8()) << 16;
                    x |= ((ulong)file.SliceU8()) << 24;
                    return (long)x;
            }

            // Positive counts read the same little-endian bytes with the upper bits zero: 02
            // followed by 0x34 0x12 gives 0x1234 = 4660.
            switch ((sbyte)c)
            {
                case 1:
                    return file.SliceU8();
                case 2:
                    {
                        long x2;
                        x2 = file.SliceU8();
                        x2 |= ((long)file.SliceU8()) << 8;
                        return x2;
                    }
                case 3:
                    {
                        long x2;
                        x2 = file.SliceU8();
                        x2 |= ((long)file.SliceU8()) << 8;
                        x2 |= ((long)file.SliceU8()) << 16;
                        return x2;
                    }
                case 4:
                    {
                        long x2;
                        x2 = file.SliceU8();
                        x2 |= ((long)file.SliceU8()) << 8;
                        x2 |= ((long)file.SliceU8()) << 16;
                        x2 |= ((long)file.SliceU8()) << 24;
                        return x2;
                    }
            }

            // The lead bytes 5 and 0xFB match none of the cases above and end here.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads a whole record and casts it, so a ':' symbol, an 'I:' symbol with an encoding or a
        /// ';' back-reference all work; a tag that yields a non-null value of another type fails
        /// the cast.
        /// </summary>
        private DataSymbol ReadSymbol(ref ByteSlice file)
        {
            return (DataSymbol)ReadRecord(ref file);
        }

        /// <summary>
        /// Decodes as UTF-8 whatever encoding the data declares.
        /// </summary>
        private static string ReadUtf8String(ref ByteSlice file)
        {
            return Encoding.UTF8.GetString(ReadArray(ref file));
        }

        /// <summary>
        /// A length prefix followed by that many bytes; the checked cast makes a negative length
        /// throw OverflowException.
        /// </summary>
        private static byte[] ReadArray(ref ByteSlice file)
        {
            var length = ReadNumber(ref file);
            var payload = file.SliceBytes(checked((uint)length));
            return payload.ToArray();
        }
    }
}
