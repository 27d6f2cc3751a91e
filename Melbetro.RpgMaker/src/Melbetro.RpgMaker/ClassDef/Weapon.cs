/*
 * Declares a typed, read-only view of a Ruby RPG::Weapon object.
 */
namespace Melbetro.RpgMaker
{
    using Melbetro.Reflection;

    [RubyClassBind("RPG::Weapon")]
    public interface Weapon : RubyRawObjectReference
    {
        ScriptString description { get; }
        ScriptString name { get; }
        long icon_index { get; }
        long price { get; }
        long animation_id { get; }
        ScriptString note { get; }
        long id { get; }
        Data features { get; }
        Data @params { get; }
        long etype_id { get; }
        long wtype_id { get; }
    }
}
