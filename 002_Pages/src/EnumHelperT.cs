/*
 * Typed enum access for T: lazily cached value and name arrays, count and first/last helpers, and
 * parse variants that throw, report success, or fall back to a given value. The constraint admits
 * any struct with those interfaces, but the Enum calls inside throw unless T is an enum.
 */
using System;


/// <summary>
/// 拡張
/// </summary>
public static class EnumHelper<T> where T : struct, IFormattable, IConvertible, IComparable
{
    /// <summary>
    /// 値一覧.
    /// </summary>
    private static T[] values_g;


    /// <summary>
    /// 値一覧.
    /// </summary>
    public static T[] Values {
        get {
            // Filled on first read and then returned as the same array each time, so a caller that
            // writes into it changes what every later reader sees.
            if (values_g != null) return values_g;

            // Values come sorted by underlying value, not in declaration order.
            values_g = (T[])Enum.GetValues (typeof(T));
            return values_g;
        }
    }


    /// <summary>
    /// 名前一覧.
    /// </summary>
    private static string[] names_g;


    /// <summary>
    /// 名前一覧.
    /// </summary>
    public static string[] Names {
        get {
            if (names_g != null) return names_g;

            // Names come in the same order, so Names[i] names Values[i].
            names_g = Enum.GetNames (typeof(T));
            return names_g;
        }
    }


    /// <summary>
    /// 要素数.
    /// </summary>
    public static int Count {
        get {
            return Values.Length;
        }
    }


    /// <summary>
    /// 一番最初の値.
    /// </summary>
    public static T First {
        get {
            // Throws IndexOutOfRangeException for an enum with no members; Last does the same.
            return Values[0];
        }
    }


    /// <summary>
    /// 一番最後の値.
    /// </summary>
    public static T Last {
        get {
            return Values[Count - 1];
        }
    }


    /// <summary>
    /// 列挙型の名称から、その名称を持つこの列挙型の定数を返す.
    /// </summary>
    public static T parse (string name)
    {
        return parse (name, false);
    }
    

    /// <summary>
    /// 列挙型の名称から、その名称を持つこの列挙型の定数を返す.
    /// </summary>
    public static T parse (string name, bool ignoreCase)
    {
        // Throws for null, empty or unknown names; a numeric string such as "5" parses even when
        // no member has that value.
        return (T)Enum.Parse (typeof(T), name, ignoreCase);
    }


    /// <summary>
    /// 列挙型の名称から、その名称を持つこの列挙型の定数のパースを試みる.
    /// </summary>
    public static bool tryParse (string name, out T value)
    {
        return tryParse (name, false, out value);
    }
    
    
    /// <summary>
    /// 列挙型の名称から、その名称を持つこの列挙型の定数のパースを試みる.
    /// </summary>
    public static bool tryParse (string name, bool ignoreCase, out T value)
    {
        try {
            value = parse (name, ignoreCase);
            return true;
        }
        catch {
            // default(T) is the zero value, which need not be a declared member.
            value = default (T);
            return false;
        }
    }


    /// <summary>
    /// 列挙型の名称から、その名称を持つこの列挙型の定数のパースを試みる.
    /// 失敗したら第二引数の値を返す.
    /// </summary>
    public static T parseOrElse (string name, T elseValue)
    {
        return parseOrElse (name, false, elseValue);
    }


    /// <summary>
    /// 列挙型の名称から、その名称を持つこの列挙型の定数のパースを試みる.
    /// 失敗したら第三引数の値を返す.
    /// </summary>
    public static T parseOrElse (string name, bool ignoreCase, T elseValue)
    {
        T ret;
        if (tryParse (name, ignoreCase, out ret)) return ret;
        return elseValue;
    }
    
    
    /// <summary>
    /// Enum配列の要素番号を返す.
    /// </summary>
    public static int indexOf (T val)
    {
        // Returns -1 for a value not in Values; a value shared by several names gives its first
        // index.
        return Array.IndexOf (Values, val);
    }
}
