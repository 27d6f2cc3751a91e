/*
 * Common return type of RpgClassLoader.ObjectToData, exposing only a ClassName string.
 */
namespace Melbetro.RpgMaker
{
    public interface Data
    {
        string ClassName { get; }
    }
}
