/*
 * Parses enum names for a run-time Type and converts values to int, turning failures into a false
 * result or a fallback value instead of an exception.
 */
using System;
using UnityEngine;


/// <summary>
/// 拡張
/// </summary>
public static class EnumHelper
{
    /// <summary>
    /// Enumに変換.
    /// </summary>
    public static bool tryParse (Type type, string str, out object enumValue)
    {
        return tryParse (type, str, false, out enumValue);
    }
    
    
    /// <summary>
    /// Enumに変換.
    /// </summary>
    public static bool tryParse (Type type, string str, bool ignoreCase, out object enumValue)
    {
        // Any exception from Enum.Parse, whether from a null type or string or from an unknown
        // name, yields false with a null value.
        try {
            enumValue = Enum.Parse (type, str, ignoreCase);
            return true;
        }
        catch {
            enumValue = null;
            return false;
        }
    }
    
    
    /// <summary>
    /// int型にキャストする.
    /// </summary>
    public static int toInt (object obj)
    {
        try {
            // A null obj converts to 0 rather than failing; other inputs throw when Convert cannot
            // handle them or the value is outside the int range.
            return Convert.ToInt32 (obj);
        }
        catch (Exception e) {
            // The original error is kept as the inner exception.
            throw new System.InvalidCastException (string.Format ("次の型を int にキャストできない. 型: {0}", obj.GetType().Name), e);
        }
    }
    
    
    /// <summary>
    /// int型にキャストする.
    /// </summary>
    public static bool tryToInt (object obj, out int i)
    {
        try {
            i = toInt (obj);
            return true;
        }
        catch {
            i = 0;
            return false;
        }
    }
    
    
    /// <summary>
    /// int型にキャストする.
    /// </summary>
    public static int toIntOrElse (object obj, int elseValue = 0)
    {
        int ret;
        // E.g. toIntOrElse("12") gives 12, while toIntOrElse("x", -1) gives -1.
        if (!tryToInt (obj, out ret)) return elseValue;
        return ret;
    }
}
