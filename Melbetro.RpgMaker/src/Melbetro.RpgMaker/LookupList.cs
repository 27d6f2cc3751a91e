/*
 * Keeps Data-keyed entries in insertion order and serves integer or symbol-name lookups from a
 * dictionary built on first use. Only one dictionary exists at a time: building either one drops
 * the other, and every change to the list drops both, so the next lookup rebuilds from the list.
 * Symbol lookups cast every key to DataSymbol, so they need a list that holds only symbol keys.
 */
using System.Collections.Generic;
using System.Linq;
using Melbetro;

namespace Melbetro.RpgMaker
{
    public class LookupList<T>
    {
        #region Data                                                           //

        /// <summary>
        /// The list is the source of truth; the two dictionaries below are caches derived from it.
        /// </summary>
        private readonly List<Pair<Data, T>> elements = new List<Pair<Data, T>>();

        private Dictionary<string, T> symbolLookup = null;
        private Dictionary<long, T> integerLookup = null;

        #endregion                                                             //

        #region Properties                                                     //

        public int Count
        {
            get { return elements.Count; }
        }

        #endregion                                                             //

        #region Methods                                                        //

        public void Add(Data key, T value)
        {
            elements.Add(Pair.New(key, value));
            // Drops both caches so the new entry is seen by the next lookup.
            symbolLookup = null;
            integerLookup = null;
        }

        public void Clear()
        {
            elements.Clear();
            symbolLookup = null;
            integerLookup = null;
        }

        public T GetInteger(long i)
        {
            if (integerLookup == null)
            {
                // Building the integer cache drops the symbol cache, so alternating between the
                // two kinds of lookup rebuilds each time.
                symbolLookup = null;
                integerLookup = new Dictionary<long, T>();
                foreach (var kvp in EnumerateArray())
                    integerLookup.Add(kvp.Key, kvp.Value);
            }

            T ret;
            // A missing index returns default(T) instead of throwing.
            integerLookup.TryGetValue(i, out ret);
            return ret;
        }

        public T GetSymbolOpt(string propName)
        {
            if (symbolLookup == null)
            {
                integerLookup = null;
                symbolLookup = new Dictionary<string, T>();
                foreach (var kvp in EnumerateObject())
                    symbolLookup.Add(kvp.Key.SymName.ToString(), kvp.Value);
            }

            T ret;
            symbolLookup.TryGetValue(propName, out ret);
            return ret;
        }

        public IEnumerable<KeyValuePair<Data, T>> Enumerate()
        {
            foreach (var element in elements)
                yield return new KeyValuePair<Data, T>(element.First, element.Second);
        }

        public IEnumerable<KeyValuePair<long, T>> EnumerateArray()
        {
            foreach (var element in elements)
                yield return new KeyValuePair<long, T>(element.First.ToInteger(), element.Second);
        }

        public IEnumerable<KeyValuePair<DataSymbol, T>> EnumerateObject()
        {
            foreach (var element in elements)
                yield return new KeyValuePair<DataSymbol, T>((DataSymbol)element.First, element.Second);
        }

        public IEnumerable<T> EnumerateValues()
        {
            foreach (var element in elements)
                yield return element.Second;
        }

        public void SetOrAdd_Symbol(string propName, T value)
        {
            symbolLookup = null;
            integerLookup = null;

            // A linear scan finds the first key with this name and replaces its value in place, so
            // the entry keeps its position.
            for (var i = 0; i < elements.Count; ++i)
            {
                if (elements[i].First.IsSymbol(propName))
                {
                    elements[i].Second = value;
                    return;
                }
            }

            // No key matched, so a new symbol key is appended at the end.
            Add(new DataSymbol(DataString.MakeFromString(propName)), value);
        }

        public void SetOrAdd_Integer(long index, T value)
        {
            symbolLookup = null;
            integerLookup = null;

            for (var i = 0; i < elements.Count; ++i)
            {
                if (elements[i].First.IsInteger(index))
                {
                    elements[i].Second = value;
                    return;
                }
            }

            // An unmatched index is appended as a new fixnum key, after all existing entries
            // rather than in numeric order.
            Add(DataFixnum.Make(index), value);
        }

        #endregion                                                             //
    }
}
