/*
 * Base for objects backed by a DataObjectBase tree. Write serializes that tree with DataWriter and
 * passes the bytes to a CommandTextWriter, and ObjectToData hands RawObject out directly.
 */
using Melbetro.Reflection.Ruby;

namespace Melbetro.RpgMaker
{
    public abstract class RpgObject : RubyRawObjectReference
    {
        public abstract DataObjectBase RawObject { get; }

        public void Write(CommandTextWriter w)
        {
            w.WriteBytes(DataWriter.ToArray(this.RawObject));
        }
    }
}
