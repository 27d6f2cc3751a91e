/*
 * Describes a sound by name, pitch and volume, and carries no Ruby class binding.
 */
namespace Melbetro.RpgMaker
{
    public interface SoundInfo
    {
        ScriptString name { get; }
        long pitch { get; }
        long volume { get; }
    }
}
