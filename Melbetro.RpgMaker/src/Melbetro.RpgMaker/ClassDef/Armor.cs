/*
 * Read-only view of an armor record tagged with RPG::Armor. Unlike Actor, features is a single
 * Data value, and params needs the @ prefix because params is a C# keyword.
 */
using Melbetro.Reflection.Ruby;

namespace Melbetro.RpgMaker
{
    [RubyClassBind("RPG::Armor")]
    public interface Armor : RubyRawObjectReference
    {
        ScriptString description { get; }
        ScriptString name { get; }
        long icon_index { get; }
        long price { get; }
        ScriptString note { get; }
        long id { get; }
        Data features { get; }
        Data @params { get; }
        long etype_id { get; }
        long atype_id { get; }
    }
}
