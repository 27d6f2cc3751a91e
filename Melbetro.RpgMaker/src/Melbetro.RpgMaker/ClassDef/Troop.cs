/*
 * Declares typed views of Ruby RPG::Troop and its RPG::Troop::Page entries, which are reached
 * through Troop.pages. Each page exposes its event command list, span and condition.
 */
namespace Melbetro.RpgMaker
{
    using Melbetro.Reflection;

    [RubyClassBind("RPG::Troop")]
    public interface Troop : RubyRawObjectReference
    {
        Data members { get; }
        ScriptString name { get; }
        RubyArrayBinder<TroopPage> pages { get; }
        long id { get; }
    }

    [RubyClassBind("RPG::Troop::Page")]
    public interface TroopPage : RubyRawObjectReference
    {
        EventCommandList list { get; }
        long span { get; }
        DataObject condition { get; }
    }
}
