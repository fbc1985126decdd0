/*
 * Converts boxed values among bool, int, uint, float, double and string through a table of
 * converters keyed first by the value's runtime type and then by the target type. When the value
 * is null or either type is outside the table, abstract_cast returns the value unchanged and
 * numeric_cast returns zero of T. auto_cast unboxes abstract_cast's result to T. Strings are
 * parsed with TryParse, so unparseable text becomes zero or false; numbers narrow with C# explicit
 * casts.
 */
using System;
using System.Collections.Generic;


namespace Script
{
    public static class Cast
    {
        private delegate object Parser(object value);
        /// <summary>
        /// The outer key is the source's runtime type and the inner key is the target type. Because
        /// the outer key is the exact runtime type, each converter's unboxing cast such as
        /// (int)value matches the boxed value.
        /// </summary>
        private static Dictionary<Type, Dictionary<Type, Parser>> castMatrix_g = new Dictionary<Type, Dictionary<Type, Parser>>()
        {
            {
                typeof(bool),
                new Dictionary<Type, Parser>()
                {
                    {typeof(bool), nop},
                    {typeof(int), boolToInt},
                    {typeof(uint), boolToUInt},
                    {typeof(float), boolToFloat},
                    {typeof(double), boolToDouble},
                    {typeof(string), toString},
                }
            },
            {
                typeof(int),
                new Dictionary<Type, Parser>()
                {
                    {typeof(bool), intToBool},
                    {typeof(int), nop},
                    {typeof(uint), intToUInt},
                    {typeof(float), intToFloat},
                    {typeof(double), intToDouble},
                    {typeof(string), toString},
                }
            },
            {
                typeof(uint),
                new Dictionary<Type, Parser>()
                {
                    {typeof(bool), uintToBool},
                    {typeof(int), uintToInt},
                    {typeof(uint), nop},
                    {typeof(float), uintToFloat},
                    {typeof(double), uintToDouble},
                    {typeof(string), toString},
                }
            },
            {
                typeof(float),
                new Dictionary<Type, Parser>()
                {
                    {typeof(bool), floatToBool},
                    {typeof(int), floatToInt},
                    {typeof(uint), floatToUInt},
                    {typeof(float), nop},
                    {typeof(double), floatToDouble},
                    {typeof(string), toString},
                }
            },
            {
                typeof(double),
                new Dictionary<Type, Parser>()
                {
                    {typeof(bool), doubleToBool},
                    {typeof(int), doubleToInt},
                    {typeof(uint), doubleToUInt},
                    {typeof(float), doubleToFloat},
                    {typeof(double), nop},
                    {typeof(string), toString},
                }
            },
            {
                typeof(string),
                new Dictionary<Type, Parser>()
                {
                    {typeof(bool), boolParse},
                    {typeof(int), intParse},
                    {typeof(uint), uintParse},
                    {typeof(float), floatParse},
                    {typeof(double), numberParse},
                    {typeof(string), nop},
                }
            }
        };

        /// <summary>
        /// bool.TryParse accepts only "true" or "false" in any letter case; anything else,
        /// including "1", gives false.
        /// </summary>
        private static object boolParse(object value)
        {
            bool b = false;
            bool.TryParse((string)value, out b);
            return b;
        }

        private static object boolToInt(object value)
        {
            return (bool)value ? 1 : 0;
        }

        private static object boolToUInt(object value)
        {
            return (bool)value ? (uint)1 : (uint)0;
        }

        private static object boolToFloat(object value)
        {
            return (bool)value ? 1f : 0f;
        }

        private static object boolToDouble(object value)
        {
            return (bool)value ? 1d : 0d;
        }

        private static object intToBool(object value)
        {
            return (int)value != 0;
        }

        /// <summary>
        /// On failure TryParse sets the out value to 0, so "abc" or an out-of-range "9999999999"
        /// returns 0.
        /// </summary>
        private static object intParse(object value)
        {
            int i = 0;
            int.TryParse((string)value, out i);
            return i;
        }

        /// <summary>
        /// Keeps the bits in an unchecked context, so -1 becomes 4294967295.
        /// </summary>
        private static object intToUInt(object value)
        {
            return (uint)(int)value;
        }

        private static object intToFloat(object value)
        {
            return (float)(int)value;
        }

        private static object intToDouble(object value)
        {
            return (double)(int)value;
        }

        private static object uintToBool(object value)
        {
            return (uint)value != 0u;
        }

        private static object uintToInt(object value)
        {
            return (int)(uint)value;
        }

        /// <summary>
        /// A leading minus sign fails the parse, so "-5" returns 0u.
        /// </summary>
        private static object uintParse(object value)
        {
            uint u = 0;
            uint.TryParse((string)value, out u);
            return u;
        }

        private static object uintToFloat(object value)
        {
            return (float)(uint)value;
        }

        private static object uintToDouble(object value)
        {
            return (double)(uint)value;
        }

        /// <summary>
        /// Magnitudes below 0.00001 count as false, so 0.000001f gives false and 0.5f gives true;
        /// NaN fails the comparison and so gives true.
        /// </summary>
        private static object floatToBool(object value)
        {
            return !(System.Math.Abs((float)value) < 0.00001f);
        }

        /// <summary>
        /// Truncates toward zero: 2.7f gives 2 and -2.7f gives -2.
        /// </summary>
        private static object floatToInt(object value)
        {
            return (int)(float)value;
        }

        private static object floatToUInt(object value)
        {
            return (uint)(float)value;
        }

        /// <summary>
        /// Parses with the current culture, so the accepted decimal separator depends on the thread
        /// culture; failure returns 0.
        /// </summary>
        private static object floatParse(object value)
        {
            float f = 0f;
            float.TryParse((string)value, out f);
            return f;
        }

        private static object floatToDouble(object value)
        {
            return (double)(float)value;
        }

        private static object doubleToBool(object value)
        {
            return !(System.Math.Abs((double)value) < 0.00001);
        }

        private static object doubleToInt(object value)
        {
            return (int)(double)value;
        }

        private static object doubleToUInt(object value)
        {
            return (uint)(double)value;
        }

        private static object doubleToFloat(object value)
        {
            return (float)(double)value;
        }

        private static object numberParse(object value)
        {
            double d = 0f;
            double.TryParse((string)value, out d);
            return d;
        }

        private static object cast<T>(object value)
        {
            return (T)value;
        }

        /// <summary>
        /// bool gives "True" or "False", and float and double format with the current culture.
        /// </summary>
        private static object toString(object value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Same-type entries return the very object passed in, with no new boxing.
        /// </summary>
        private static object nop(object value)
        {
            return value;
        }

        /// <summary>
        /// Example: abstract_cast&lt;int&gt;("42") runs intParse and returns 42 boxed as int, while
        /// abstract_cast&lt;long&gt;(3) returns the int 3 unchanged because long is not a table
        /// key.
        /// </summary>
        public static object abstract_cast<T>(object value)
        {
            if (null == value ||
                !castMatrix_g.ContainsKey(typeof(T)) ||
                !castMatrix_g.ContainsKey(value.GetType()))
            {
                return value;
            }

            return castMatrix_g[value.GetType()][typeof(T)](value);
        }

        /// <summary>
        /// A fallback gives zero of T: Convert.ChangeType(0, typeof(T)) yields false for bool and 0
        /// for numeric T, and throws InvalidCastException for a struct that an Int32 cannot convert
        /// to.
        /// </summary>
        public static T numeric_cast<T>(object value)
            where T : struct
        {
            if (null == value ||
                !castMatrix_g.ContainsKey(typeof(T)) ||
                !castMatrix_g.ContainsKey(value.GetType()))
            {
                return (T)System.Convert.ChangeType(0, typeof(T));
            }

            // T is a struct, so the string column is never reached here; the unboxing cast
            // succeeds because each converter returns exactly the target type.
            return (T)castMatrix_g[value.GetType()][typeof(T)](value);
        }

        /// <summary>
        /// When the value comes back unchanged and is not a T, this cast throws
        /// InvalidCastException, and a null value with a value-type T throws
        /// NullReferenceException.
        /// </summary>
        public static T auto_cast<T>(object value)
        {
            return (T)abstract_cast<T>(value);
        }
    }
}
