/*
 * Exposes one entry of a script collection as a Ruby Array read by position: element 0 is the ID,
 * 1 the name, 2 the source data.
 */
namespace Melbetro.RpgMaker
{
    using System;
    using System.IO.Compression;
    using System.Reflection.Emit;
    using Melbetro.Reflection;

    [RubyClassBind("Array")]
    public interface Script : RubyRawObjectReference
    {
        [BindToRubyObject("0")]
        long ScriptID { get; }
        [BindToRubyObject("1")]
        ScriptString Name { get; }
        [BindToRubyObject("2")]
        DataString CompressedSource { get; }
    }
}
