/*
 * Read-only view of a common event tagged with RPG::CommonEvent, with its commands exposed through
 * list as an EventCommandList.
 */
using Melbetro.Reflection.Ruby;

namespace Melbetro.RpgMaker
{
    [RubyClassBind("RPG::CommonEvent")]
    public interface CommonEvent : RubyRawObjectReference
    {
        long trigger { get; }
        ScriptString name { get; }
        long switch_id { get; }
        EventCommandList list { get; }
        long id { get; }
    }
}
