/*
 * Read-only view of a class record tagged with RPG::Class, where learnings, features and
 * exp_params are arrays of untyped Data.
 */
using Melbetro.Reflection.Ruby;

namespace Melbetro.RpgMaker
{
    [RubyClassBind("RPG::Class")]
    public interface Class : RubyRawObjectReference
    {
        ScriptString name { get; }
        RubyArrayBinder<Data> learnings { get; }
        long id { get; }
        RubyArrayBinder<Data> features { get; }
        ScriptString note { get; }
        /// <summary>
        /// params is a C# keyword, so the property is named params_ and this attribute supplies the
        /// bound name params.
        /// </summary>
        [BindToRubyObject("params")]
        Data params_ { get; }
        RubyArrayBinder<Data> exp_params { get; }
        long icon_index { get; }
        ScriptString description { get; }
    }
}
