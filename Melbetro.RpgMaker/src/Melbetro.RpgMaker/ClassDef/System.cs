/*
 * Declares typed, read-only views of the Ruby RPG::System object and its nested Terms object.
 * SystemData.terms returns the SystemTerms binding, so both are reached from one system object.
 * Lists come back as RubyArrayBinder, scalars as long or bool, text as ScriptString, and grouped
 * values as untyped Data.
 */
namespace Melbetro.RpgMaker
{
    using System.Reflection.Emit;
    using System.Security.Policy;

    using Melbetro.Reflection;

    [RubyClassBind("RPG::System")]
    public interface SystemData : RubyRawObjectReference
    {
        RubyArrayBinder<ScriptString> elements { get; }
        long start_y { get; }
        Data airship { get; }
        RubyArrayBinder<Data> test_battlers { get; }
        long @_ { get; }
        long edit_map_id { get; }
        Data battle_end_me { get; }
        RubyArrayBinder<Data> party_members { get; }
        long start_x { get; }
        Data ship { get; }
        long battler_hue { get; }
        RubyArrayBinder<Data> sounds { get; }
        /// <summary>
        /// Elements are declared nullable here and in switches, so any entry may be null and must
        /// be checked before use.
        /// </summary>
        RubyArrayBinder<ScriptString?> variables { get; }
        Data battle_bgm { get; }
        long version_id { get; }
        long start_map_id { get; }
        ScriptString battler_name { get; }

        long magic_number { get; }
        RubyArrayBinder<ScriptString?> switches { get; }
        Data gameover_me { get; }
        ScriptString game_title { get; }
        Data title_bgm { get; }
        SystemTerms terms { get; }
        long test_troop_id { get; }
        Data boat { get; }
        RubyArrayBinder<ScriptString> skill_types { get; }
        RubyArrayBinder<ScriptString> weapon_types { get; }
        RubyArrayBinder<ScriptString> armor_types { get; }
        ScriptString currency_unit { get; }
        Data window_tone { get; }
        bool japanese { get; }

        bool opt_draw_title { get; }
        bool opt_use_midi { get; }
        bool opt_transparent { get; }
        bool opt_followers { get; }
        bool opt_slip_death { get; }
        bool opt_extra_exp { get; }
        bool opt_display_tp { get; }
        ScriptString battleback1_name { get; }
        ScriptString battleback2_name { get; }
        ScriptString title1_name { get; }
        ScriptString title2_name { get; }
        bool opt_floor_death { get; }
    }

    [RubyClassBind("RPG::System::Terms")]
    public interface SystemTerms : RubyRawObjectReference
    {
        /// <summary>
        /// This attribute binds the property to the Ruby member params, because its C# name params_
        /// differs from that member.
        /// </summary>
        [BindToRubyObject("params")]
        RubyArrayBinder<ScriptString> params_ { get; }
        RubyArrayBinder<ScriptString> etypes { get; }
        RubyArrayBinder<ScriptString> commands { get; }
        RubyArrayBinder<ScriptString> basic { get; }
    }
}
