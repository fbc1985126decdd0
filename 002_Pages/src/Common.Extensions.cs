/*
 * Adds two small array helpers: turning a float array into strings through each value's default
 * ToString, and joining strings with a separator that defaults to a comma.
 */
using System;
using System.Linq;

internal static class Extensions
{
    /// <summary>
    /// float配列を Stirng[]に変換
    /// </summary>
    public static string[] ToStrings(this float[] objectArray)
    {
        return Array.ConvertAll(objectArray, o => o.ToString());
    }

    /// <summary>
    /// Stirng[]の要素を sepalator区切りで１本の文字列に結合する.
    /// </summary>
    public static string Join(this string[] stringArray, string separator = ",")
    {
        return string.Join(separator, stringArray);
    }
}
