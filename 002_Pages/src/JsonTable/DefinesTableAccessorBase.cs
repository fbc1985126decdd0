/*
 * Reads typed settings from a key/value JSON table in which each row keeps its payload under the
 * "value" column. The constructor hands the table name to the inherited reset. After that, each
 * getter fetches a row through the inherited get, by string key or by uint key, and converts that
 * row's value. When get returns null the getter gives a default instead of throwing: 0 for
 * numbers, false for bools, and null for strings and arrays.
 */
using System.Collections.Generic;
using System.Linq;
using ParameterTable;
using PMath;

namespace JsonTable
{
    public class DefinesTableAccessorBase : JsonTableAccessorBase
    {
        public DefinesTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }

        protected double getDouble(string key)
        {
            var row = get(key);

            // Numbers go through NumericalConvert rather than an unboxing cast such as (double),
            // which throws when the stored object is boxed as a different numeric type. A missing
            // row and a stored 0 both give 0.0.
            return row == null ? 0.0 : NumericalConvert.ToDouble(row["value"]);
        }

        protected long getLong(string key)
        {
            var row = get(key);

            return row == null ? 0L : NumericalConvert.ToInt64(row["value"]);
        }

        protected bool getBool(string key)
        {
            var row = get(key);

            // The && short-circuits, so a missing row gives false without reading the cell. A
            // present value must be a boxed bool, or the cast throws InvalidCastException.
            return row != null && (bool) row["value"];
        }

        protected string getString(string key)
        {
            var row = get(key);

            // A missing row gives null here, where the message accessors return string.Empty. A
            // stored non-string value makes the cast throw.
            return row == null ? (string) null : (string) row["value"];
        }

        protected IArray<double> getDoubleArray(string key)
        {
            var row = get(key);
            if (row == null) return null;
            // The value must be a List<object>, or the cast throws. A missing row returns null,
            // not an empty array.
            var v = (List<object>) row["value"];

            // ToArray converts every element eagerly, so a bad element throws here rather than on
            // later access. An empty list gives an empty array.
            return new CSharpArray<double>(v.Select(NumericalConvert.ToDouble).ToArray());
        }

        protected IArray<long> getLongArray(string key)
        {
            var row = get(key);
            if (row == null) return null;
            var v = (List<object>) row["value"];

            return new CSharpArray<long>(v.Select(NumericalConvert.ToInt64).ToArray());
        }

        protected IArray<bool> getBoolArray(string key)
        {
            var row = get(key);
            if (row == null) return null;
            var v = (List<object>) row["value"];

            return new CSharpArray<bool>(v.Select(i => (bool) i).ToArray());
        }

        protected IArray<string> getStringArray(string key)
        {
            var row = get(key);
            if (row == null) return null;
            var v = (List<object>) row["value"];

            return new CSharpArray<string>(v.Select(i => (string) i).ToArray());
        }

        /// <summary>
        /// The uint overloads repeat the string ones step for step and differ only in which get
        /// overload finds the row, so any change to a conversion belongs in both twins.
        /// </summary>
        protected double getDouble(uint keyHash)
        {
            var row = get(keyHash);

            return row == null ? 0.0 : NumericalConvert.ToDouble(row["value"]);
        }

        protected long getLong(uint keyHash)
        {
            var row = get(keyHash);

            return row == null ? 0L : NumericalConvert.ToInt64(row["value"]);
        }

        protected bool getBool(uint keyHash)
        {
            var row = get(keyHash);

            return row != null && (bool) row["value"];
        }

        protected string getString(uint keyHash)
        {
            var row = get(keyHash);

            return row == null ? (string) null : (string) row["value"];
        }

        protected IArray<double> getDoubleArray(uint keyHash)
        {
            var row = get(keyHash);
            if (row == null) return null;
            var v = (List<object>) row["value"];

            return new CSharpArray<double>(v.Select(NumericalConvert.ToDouble).ToArray());
        }

        protected IArray<long> getLongArray(uint keyHash)
        {
            var row = get(keyHash);
            if (row == null) return null;
            var v = (List<object>) row["value"];

            return new CSharpArray<long>(v.Select(NumericalConvert.ToInt64).ToArray());
        }

        protected IArray<bool> getBoolArray(uint keyHash)
        {
            var row = get(keyHash);
            if (row == null) return null;
            var v = (List<object>) row["value"];

            return new CSharpArray<bool>(v.Select(i => (bool) i).ToArray());
        }

        protected IArray<string> getStringArray(uint keyHash)
        {
            var row = get(keyHash);
            if (row == null) return null;
            var v = (List<object>) row["value"];

            return new CSharpArray<string>(v.Select(i => (string) i).ToArray());
        }
    }
}
