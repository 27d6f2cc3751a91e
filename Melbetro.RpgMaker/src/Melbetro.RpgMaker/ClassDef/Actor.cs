/*
 * Read-only view of an actor record tagged with the class string RPG::Actor. Numbers come back as
 * long and text as ScriptString, while features and equips are arrays of untyped Data elements.
 */
using Melbetro.Reflection.Ruby;

namespace Melbetro.RpgMaker
{
    [RubyClassBind("RPG::Actor")]
    public interface Actor : RubyRawObjectReference
    {
        ScriptString name { get; }
        long face_index { get; }
        long character_index { get; }
        long initial_level { get; }
        ScriptString face_name { get; }
        long class_id { get; }
        ScriptString character_name { get; }
        long id { get; }
        RubyArrayBinder<Data> features { get; }
        ScriptString note { get; }
        RubyArrayBinder<Data> equips { get; }
        ScriptString nickname { get; }
        ScriptString description { get; }
        long max_level { get; }
    }
}
