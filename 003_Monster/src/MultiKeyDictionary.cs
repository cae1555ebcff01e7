/*
 * A two-level dictionary in which each T1 key maps to an inner dictionary of T2 to T3 values.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public MultiKeyDictionary() : base()
    {

    }

    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            // Reading a missing key adds an empty inner dictionary, so plain lookups grow the
            // outer map.
            if (!base.ContainsKey(key))
                base.Add(key, new Dictionary<T2, T3>());
            Dictionary<T2, T3> ret;
            base.TryGetValue(key, out ret);
            return ret;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> temp;
        // Unlike the indexer, a missing key1 leaves temp null and returns false without adding
        // anything.
        base.TryGetValue(key1, out temp);
        if(temp == null) return false;
        return temp.ContainsKey(key2);
    }
}
