/*
 * View of a map event tagged with RPG::Event: its id, x and y, and a typed array of EventPage
 * entries.
 */
using Melbetro.Reflection.Ruby;

namespace Melbetro.RpgMaker
{
    [RubyClassBind("RPG::Event")]
    public interface Event
    {
        long id { get; }
        long x { get; }
        long y { get; }
        RubyArrayBinder<EventPage> pages { get; }
    }
}
