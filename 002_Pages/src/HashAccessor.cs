/*
 * Reads typed values by string key from a Dictionary<object, object>, returning a default when the
 * key is missing. The numeric getters accept any boxed numeric type and convert it with C# casts.
 * The string, bool, array and hash getters cast directly and throw on a wrong type. Nested
 * dictionaries are wrapped in child accessors that are built once per key and cached. Keys can be
 * listed and sorted so that numeric strings come in numeric order.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class HashAccessor
{
    Dictionary<object, object> table_;

    /// <summary>
    /// Child accessors by key, created on the first getHashAccessor call that finds a nested
    /// dictionary.
    /// </summary>
    Dictionary<string, HashAccessor> cachedAccessors_;

    private static readonly System.Comparison<string> intStringSortFunc_g = (a, b) =>
    {
        int ia, ib;

        // Both keys must parse as int for a numeric comparison; otherwise they are compared as
        // strings. For example, "2", "10", "1" sort to "1", "2", "10", where plain string order
        // gives "1", "10", "2".
        return int.TryParse(a, out ia) && int.TryParse(b, out ib) ? ia - ib : a.CompareTo(b);
    };

    public HashAccessor(Dictionary<object, object> table)
    {
        table_ = table;
    }

    public bool hasKey(string key)
    {
        // Keys are matched with object equality, so a key stored as the int 5 is not found by "5".
        return table_.ContainsKey(key);
    }

    public int Count
    {
        get
        {
            return table_.Count;
        }
    }

    public Dictionary<object, object> Hash
    {
        get
        {
            return table_;
        }

        set { table_ = value; }
    }

    public T get<T>(string key)
    {
        try
        {
            // A missing key throws KeyNotFoundException and a value of another type throws
            // InvalidCastException; both are rethrown.
            return (T)table_[key];
        }
        catch (System.Exception e)
        {
            throw e;
        }
    }

    public int getInt(string key, int defaultValue = 0)
    {
        if (!table_.ContainsKey(key))
        {
            return defaultValue;
        }

        var v = get<object>(key);

        // Casts truncate toward zero, so 2.9 gives 2 and -2.9 gives -2. A value of any other type,
        // such as the string "12", yields defaultValue even though the key exists.
        if (v is double)
        {
            return (int)(double)v;
        }
        else if (v is int)
        {
            return (int)v;
        }
        else if (v is uint)
        {
            return (int)(uint)v;
        }
        else if (v is short)
        {
            return (short)v;
        }
        else if (v is ushort)
        {
            return (ushort)v;
        }
        else if (v is sbyte)
        {
            return (sbyte)v;
        }
        else if (v is byte)
        {
            return (byte)v;
        }
        else if (v is long)
        {
            // Under the default unchecked context, a long beyond the int range wraps rather than
            // throwing.
            return (int)(long)v;
        }
        else if (v is ulong)
        {
            return (int)(ulong)v;
        }
        else if (v is float)
        {
            return (int)(float)v;
        }
        else if (v is decimal)
        {
            return (int)(decimal)v;
        }

        return defaultValue;
    }

    public long getLong(string key, long defaultValue = 0)
    {
        if (!table_.ContainsKey(key))
        {
            return defaultValue;
        }

        var v = get<object>(key);

        // Same dispatch as getInt but into long; non-numeric values also fall back to
        // defaultValue.
        if (v is double)
        {
            return (long)(double)v;
        }
        else if (v is long)
        {
            return (long)v;
        }
        else if (v is ulong)
        {
            return (long)(ulong)v;
        }
        else if (v is int)
        {
            return (int)v;
        }
        else if (v is uint)
        {
            return (uint)v;
        }
        else if (v is sbyte)
        {
            return (sbyte)v;
        }
        else if (v is byte)
        {
            return (int)(byte)v;
        }
        else if (v is short)
        {
            return (short)v;
        }
        else if (v is ushort)
        {
            return (int)(ushort)v;
        }
        else if (v is float)
        {
            return (long)(float)v;
        }
        else if (v is decimal)
        {
            return (long)(decimal)v;
        }

        return defaultValue;
    }

    public float getFloat(string key, float defaultValue = 0)
    {
        if (!table_.ContainsKey(key))
        {
            return defaultValue;
        }

        var v = get<object>(key);

        // Integer values convert to float, so magnitudes above 2^24 lose precision: 16777217
        // becomes 16777216.
        if (v is double)
        {
            return (float)(double)v;
        }
        else if (v is float)
        {
            return (float)v;
        }
        else if (v is long)
        {
            return (long)v;
        }
        else if (v is ulong)
        {
            return (ulong)v;
        }
        else if (v is int)
        {
            return (int)v;
        }
        else if (v is uint)
        {
            return (uint)v;
        }
        else if (v is sbyte)
        {
            return (sbyte)v;
        }
        else if (v is byte)
        {
            return (byte)v;
        }
        else if (v is short)
        {
            return (short)v;
        }
        else if (v is ushort)
        {
            return (ushort)v;
        }
        else if (v is decimal)
        {
            return (float)(decimal)v;
        }

        return defaultValue;
    }

    public double getDouble(string key, double defaultValue = 0.0D)
    {
        if (!table_.ContainsKey(key))
        {
            return defaultValue;
        }

        var v = get<object>(key);

        // Doubles are returned as they are and other numeric types convert, with the same fallback
        // to defaultValue.
        if (v is double)
        {
            return (double)v;
        }
        else if (v is float)
        {
            return (float)v;
        }
        else if (v is long)
        {
            return (long)v;
        }
        else if (v is ulong)
        {
            return (ulong)v;
        }
        else if (v is int)
        {
            return (int)v;
        }
        else if (v is uint)
        {
            return (uint)v;
        }
        else if (v is sbyte)
        {
            return (sbyte)v;
        }
        else if (v is byte)
        {
            return (byte)v;
        }
        else if (v is short)
        {
            return (short)v;
        }
        else if (v is ushort)
        {
            return (ushort)v;
        }
        else if (v is decimal)
        {
            return (double)(decimal)v;
        }

        return defaultValue;
    }

    public string getString(string key, string defaultValue = null)
    {
        if (!table_.ContainsKey(key))
        {
            return defaultValue;
        }

        // Unlike the numeric getters there is no conversion: a stored null returns null, and a
        // non-string value throws InvalidCastException.
        return get<string>(key);
    }

    public bool getBool(string key, bool defaultValue = false)
    {
        if (!table_.ContainsKey(key))
        {
            return defaultValue;
        }

        // Unboxing needs a stored bool; a null or other value throws rather than yielding
        // defaultValue.
        return get<bool>(key);
    }

    public List<object> getArray(string key, List<object> defaultValue = null)
    {
        if (!table_.ContainsKey(key))
        {
            return defaultValue;
        }

        return get<List<object>>(key);
    }

    public Dictionary<object, object> getHash(string key, Dictionary<object, object> defaultValue = null)
    {
        if (!table_.ContainsKey(key))
        {
            return defaultValue;
        }

        return get<Dictionary<object, object>>(key);
    }

    public HashAccessor getHashAccessor(string key, HashAccessor defaultValue = null)
    {
        // The cache is checked first, so repeated calls return the same instance. A defaultValue
        // is never cached.
        if (null != cachedAccessors_ && cachedAccessors_.ContainsKey(key))
        {
            return cachedAccessors_[key];
        }

        // getHash throws if the value is not a Dictionary<object, object>; a missing key or a null
        // value returns defaultValue here.
        var hash = getHash(key);
        if (null == hash)
        {
            return defaultValue;
        }

        var accessor = new HashAccessor(hash);

        if (null == cachedAccessors_)
        {
            cachedAccessors_ = new Dictionary<string, HashAccessor>();
        }

        cachedAccessors_[key] = accessor;

        return accessor;
    }

    public HashAccessor this[string key]
    {
        get
        {
            // Nested lookups chain as accessor["a"]["b"]. A missing level gives null, and indexing
            // that null throws.
            return getHashAccessor(key);
        }
    }

    public List<string> getSortedIntStringKeys()
    {
        return getSortedIntStringKeys(false);
    }

    public List<string> getSortedIntStringKeys(bool isReverse)
    {
        var list = getKeyList();

        list.Sort(intStringSortFunc_g);
        if (isReverse)
        {
            // Reversing after the sort gives descending order, such as "10", "2", "1".
            list.Reverse();
        }

        return list;
    }

    public List<string> getKeyList()
    {
        var list = new List<string>(table_.Count);

        // Each key is cast to string, so a non-string key throws InvalidCastException.
        foreach (string key in table_.Keys)
        {
            list.Add(key);
        }

        return list;
    }
}
