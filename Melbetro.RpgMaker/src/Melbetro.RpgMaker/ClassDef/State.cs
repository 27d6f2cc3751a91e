/*
 * Declares a typed, read-only view of a Ruby RPG::State object, with each getter named after one
 * of its members.
 */
namespace Melbetro.RpgMaker
{
    using Melbetro.Reflection;

    [RubyClassBind("RPG::State")]
    public interface State : RubyRawObjectReference
    {
        ScriptString message2 { get; }
        ScriptString name { get; }
        long priority { get; }
        long icon_index { get; }
        ScriptString message1 { get; }
        ScriptString message4 { get; }
        long restriction { get; }
        bool release_by_damage { get; }
        ScriptString message3 { get; }
        ScriptString note { get; }
        long id { get; }
        /// <summary>
        /// Typed as an array binder of Data, so its entries can be read one by one, unlike
        /// Skill.features.
        /// </summary>
        RubyArrayBinder<Data> features { get; }
        long auto_removal_timing { get; }
        long min_turns { get; }
        long max_turns { get; }
        long chance_by_damage { get; }
        long steps_to_remove { get; }
        bool remove_by_walking { get; }
        bool remove_at_battle_end { get; }
        bool remove_by_damage { get; }
        bool remove_by_restriction { get; }
    }
}
