/*
 * Members shared by every EventCommand_ interface: the nesting indent and the numeric command
 * code.
 */
using Melbetro.Reflection.Ruby;

namespace Melbetro.RpgMaker
{
    public interface EventCommandBase : RubyRawObjectReference
    {
        long indent { get; }
        long code { get; }
    }
}
