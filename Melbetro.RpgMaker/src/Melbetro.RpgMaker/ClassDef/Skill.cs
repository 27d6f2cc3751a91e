/*
 * Declares a typed, read-only view of a Ruby RPG::Skill object. Each getter is named after a Ruby
 * member, with numbers read as long and text as ScriptString.
 */
namespace Melbetro.RpgMaker
{
    using Melbetro.Reflection;

    [RubyClassBind("RPG::Skill")]
    public interface Skill : RubyRawObjectReference
    {
        ScriptString message2 { get; }
        ScriptString description { get; }
        ScriptString name { get; }
        long occasion { get; }
        long icon_index { get; }
        ScriptString message1 { get; }
        long scope { get; }
        long animation_id { get; }
        ScriptString note { get; }
        long mp_cost { get; }
        long speed { get; }
        long id { get; }
        /// <summary>
        /// Unlike State.features, this is typed as plain Data rather than as an array binder, so no
        /// element-level typing is provided here.
        /// </summary>
        Data features { get; }
        Data effects { get; }
        Data damage { get; }
        long success_rate { get; }
        long hit_type { get; }
        long stype_id { get; }
        long tp_cost { get; }
        long required_wtype_id1 { get; }
        long required_wtype_id2 { get; }
        long repeats { get; }
        long tp_gain { get; }
    }
}
