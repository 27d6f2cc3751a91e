/*
 * Wraps raw Ruby Array and Hash data as typed sequences. Elements are bound to T through the
 * shared RubyObjectBindingMap each time they are read, so a binder keeps no list of its own and
 * always reflects the raw object's current contents.
 */
using System.Collections;
using System.Collections.Generic;

namespace Melbetro.RpgMaker
{
    /// <summary>A Ruby Array seen as T's.</summary>
    public class RubyArrayBinder<T> : IEnumerable<T>
    {
        readonly RubyObjectBindingMap objectMap;

        public RubyArrayBinder(DataArray rawObject, RubyObjectBindingMap objectMap)
        {
            RawObject = rawObject;
            this.objectMap = objectMap;
        }

        public DataArray RawObject { get; private set; }

        public int Count
        {
            get { return RawObject.Properties.Count; }
        }

        public T this[int index]
        {
            // The bound object comes from objectMap.Get on every access, so a change made to
            // RawObject.Properties shows up on the next read.
            get { return objectMap.Get<T>(GetRaw(index)); }
        }

        public Data GetRaw(int index)
        {
            return RawObject.Get(index);
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Count is read again on every step, so the loop follows the raw array's length at
            // that moment.
            for (var i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A Ruby Hash of id => T, enumerated as its values.</summary>
    public class RubyIntHashBinder<T> : IEnumerable<T>
    {
        readonly RubyObjectBindingMap objectMap;

        public RubyIntHashBinder(DataHash rawObject, RubyObjectBindingMap objectMap)
        {
            RawObject = rawObject;
            this.objectMap = objectMap;
        }

        public DataHash RawObject { get; private set; }

        public IEnumerator<T> GetEnumerator()
        {
            // Keys are skipped and only the values are bound, in the order EnumerateValues yields
            // them.
            foreach (var value in RawObject.Properties.EnumerateValues())
                yield return objectMap.Get<T>(value);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
