/*
 * Converts a CLR value into the Data model: null stays null, bool and long become DataBool and
 * DataFixnum, ScriptString becomes DataString, and ScriptString lists become DataArray. RpgObject
 * and Data values pass through as their underlying Data. Branches are tried in order, so the first
 * matching type wins. Any other type, including a boxed int rather than a long, throws
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Melbetro.Reflection.Ruby;

namespace Melbetro.RpgMaker
{
    public class RpgClassLoader
    {
        static public Data ObjectToData(object obj)
        {
            if (obj == null)
                return null;
            else if (obj is bool)
                return new DataBool((bool)obj);
            else if (obj is long)
                return DataFixnum.Make((long)obj);
            else if (obj is ScriptString)
            {
                var script = (ScriptString)obj;

                var datastring = new DataString(script.content);
                // A non-null encoding name is attached under an encoding symbol key, holding the
                // name's UTF-8 bytes; a null encoding leaves that property off.
                if (script.encoding != null)
                    datastring.Properties.Add(new DataSymbol(DataString.MakeFromString("encoding")), new DataString(Encoding.UTF8.GetBytes(script.encoding)));
                return datastring;
            }
            else if (obj is RubyArrayBinder<ScriptString>)
            {
                DataArray arr = new DataArray();
                int i = 0;
                foreach (var str in ((RubyArrayBinder<ScriptString>)obj))
                {
                    // Elements are keyed by fixnum index from 0 and converted recursively, so
                    // ["a","b"] becomes {0: "a", 1: "b"}, and a null element becomes a null value.
                    arr.Properties.Add(DataFixnum.Make(i++), ObjectToData(str));
                }

                return arr;
            }
            else if (obj is List<ScriptString>)
            {
                DataArray arr = new DataArray();
                int i = 0;
                foreach (var str in ((List<ScriptString>)obj))
                {
                    arr.Properties.Add(DataFixnum.Make(i++), ObjectToData(str));
                }

                return arr;
            }
            else if (obj is RpgObject)
            {
                // RpgObject is tested before Data and yields its RawObject rather than the wrapper
                // itself.
                return ((RpgObject)obj).RawObject;
            }
            else if (obj is Data)
            {
                return (Data)obj;
            }
            throw new NotImplementedException();
        }
    }
}
