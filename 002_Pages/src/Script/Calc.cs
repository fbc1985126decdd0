/*
 * Performs arithmetic on boxed operands whose runtime type is bool, int, uint, float, double or
 * string. operation looks up a result kind from the two operands' runtime types in calcMatrix_g,
 * then calls the handler at the operator's position in oprationList_g. Each handler converts both
 * sides to int, float or double through Cast.numeric_cast and returns the boxed result. Division
 * and remainder by zero give zero instead of throwing. Types outside the matrix fall back to the
 * double kind, where numeric_cast turns them into 0.
 */
using System;
using System.Collections.Generic;


namespace Script
{
    public static class Calc
    {
        private delegate object Operation(TypeId type, object lhs, object rhs);
        /// <summary>
        /// Each member's numeric value is used as an index into oprationList_g, so members and
        /// handlers must stay in the same order; a value outside 0 to 5 makes operation throw
        /// IndexOutOfRangeException.
        /// </summary>
        public enum OperationType
        {
            Add,
            Sub,
            Mul,
            Div,
            Mod,
            Neg,
        }

        /// <summary>
        /// Result kind for one calculation: Integer computes in int, Float in float and Number in
        /// double.
        /// </summary>
        private enum TypeId
        {
            Integer,
            Float,
            Number
        }

        /// <summary>
        /// Handlers in OperationType order; operation picks one by casting the enum to int, so
        /// adding a member to one list but not the other calls the wrong handler.
        /// </summary>
        private static Operation[] oprationList_g = new Operation[]
        {
            add,
            sub,
            mul,
            div,
            mod,
            neg
        };

        /// <summary>
        /// Maps (lhs type, rhs type) to the kind used for the calculation. Integer wins only when
        /// both sides are bool, int or uint; float beside any of those gives Float; double or
        /// string on either side gives Number (double).
        /// </summary>
        private static Dictionary<Type, Dictionary<Type, TypeId>> calcMatrix_g = new Dictionary<Type, Dictionary<Type, TypeId>>()
        {
            {
                typeof(bool),
                new Dictionary<Type, TypeId>()
                {
                    {typeof(bool), TypeId.Integer},
                    {typeof(int), TypeId.Integer},
                    {typeof(uint), TypeId.Integer},
                    {typeof(float), TypeId.Float},
                    {typeof(double), TypeId.Number},
                    {typeof(string), TypeId.Number},
                }
            },
            {
                typeof(int),
                new Dictionary<Type, TypeId>()
                {
                    {typeof(bool), TypeId.Integer},
                    {typeof(int), TypeId.Integer},
                    {typeof(uint), TypeId.Integer},
                    {typeof(float), TypeId.Float},
                    {typeof(double), TypeId.Number},
                    {typeof(string), TypeId.Number},
                }
            },
            {
                typeof(uint),
                new Dictionary<Type, TypeId>()
                {
                    {typeof(bool), TypeId.Integer},
                    {typeof(int), TypeId.Integer},
                    {typeof(uint), TypeId.Integer},
                    {typeof(float), TypeId.Float},
                    {typeof(double), TypeId.Number},
                    {typeof(string), TypeId.Number},
                }
            },
            {
                typeof(float),
                new Dictionary<Type, TypeId>()
                {
                    {typeof(bool), TypeId.Float},
                    {typeof(int), TypeId.Float},
                    {typeof(uint), TypeId.Float},
                    {typeof(float), TypeId.Float},
                    {typeof(double), TypeId.Number},
                    {typeof(string), TypeId.Number},
                }
            },
            {
                typeof(double),
                new Dictionary<Type, TypeId>()
                {
                    {typeof(bool), TypeId.Number},
                    {typeof(int), TypeId.Number},
                    {typeof(uint), TypeId.Number},
                    {typeof(float), TypeId.Number},
                    {typeof(double), TypeId.Number},
                    {typeof(string), TypeId.Number},
                }
            },
            {
                typeof(string),
                new Dictionary<Type, TypeId>()
                {
                    {typeof(bool), TypeId.Number},
                    {typeof(int), TypeId.Number},
                    {typeof(uint), TypeId.Number},
                    {typeof(float), TypeId.Number},
                    {typeof(double), TypeId.Number},
                    {typeof(string), TypeId.Number},
                }
            }
        };

        /// <summary>
        /// Both operands go through calcType even for Neg, so both must be non-null. Example: Add
        /// with 3 (int) and 1.5f gives Float, and add returns 4.5f boxed as float; Add with "2"
        /// (string) and 3 (int) gives Number, the string is parsed to 2.0, and the result is 5.0
        /// boxed as double.
        /// </summary>
        public static object operation(OperationType op, object lhs, object rhs)
        {
            return oprationList_g[(int)op](calcType(lhs, rhs), lhs, rhs);
        }

        private static object add(TypeId type, object lhs, object rhs)
        {
            switch (type)
            {
                case TypeId.Integer:
                    // bool operands become 1 or 0 first, so true + true gives 2; a uint above
                    // int.MaxValue turns negative through Cast's uint-to-int conversion in an
                    // unchecked context.
                    return Cast.numeric_cast<int>(lhs) + Cast.numeric_cast<int>(rhs);
                case TypeId.Float:
                    return Cast.numeric_cast<float>(lhs) + Cast.numeric_cast<float>(rhs);
                case TypeId.Number:
                    return Cast.numeric_cast<double>(lhs) + Cast.numeric_cast<double>(rhs);
                default:
                    return null;
            }
        }

        private static object sub(TypeId type, object lhs, object rhs)
        {
            switch (type)
            {
                case TypeId.Integer:
                    return Cast.numeric_cast<int>(lhs) - Cast.numeric_cast<int>(rhs);
                case TypeId.Float:
                    return Cast.numeric_cast<float>(lhs) - Cast.numeric_cast<float>(rhs);
                case TypeId.Number:
                    return Cast.numeric_cast<double>(lhs) - Cast.numeric_cast<double>(rhs);
                default:
                    return null;
            }
        }

        private static object mul(TypeId type, object lhs, object rhs)
        {
            switch (type)
            {
                case TypeId.Integer:
                    return Cast.numeric_cast<int>(lhs) * Cast.numeric_cast<int>(rhs);
                case TypeId.Float:
                    return Cast.numeric_cast<float>(lhs) * Cast.numeric_cast<float>(rhs);
                case TypeId.Number:
                    return Cast.numeric_cast<double>(lhs) * Cast.numeric_cast<double>(rhs);
                default:
                    return null;
            }
        }

        private static object div(TypeId type, object lhs, object rhs)
        {
            switch (type)
            {
                case TypeId.Integer:
                {
                    // A zero divisor yields 0 rather than throwing DivideByZeroException;
                    // otherwise C# integer division truncates toward zero, so 7 / 2 gives 3 and -7
                    // / 2 gives -3.
                    int divisor = Cast.numeric_cast<int>(rhs);
                    return divisor != 0 ? Cast.numeric_cast<int>(lhs) / divisor : 0;
                }
                case TypeId.Float:
                {
                    // Zero yields 0f instead of the infinity or NaN that float division by zero
                    // would give.
                    float divisor = Cast.numeric_cast<float>(rhs);
                    return divisor != 0f ? Cast.numeric_cast<float>(lhs) / divisor : 0f;
                }
                case TypeId.Number:
                {
                    double divisor = Cast.numeric_cast<double>(rhs);
                    return divisor != 0d ? Cast.numeric_cast<double>(lhs) / divisor : 0d;
                }
                default:
                    return null;
            }
        }

        private static object mod(TypeId type, object lhs, object rhs)
        {
            switch (type)
            {
                case TypeId.Integer:
                {
                    // Zero yields 0 instead of throwing; the remainder takes the sign of the
                    // dividend, so -7 % 3 gives -1 and 7 % -3 gives 1.
                    int divisor = Cast.numeric_cast<int>(rhs);
                    return divisor != 0 ? Cast.numeric_cast<int>(lhs) % divisor : 0;
                }
                case TypeId.Float:
                {
                    // Float and double remainders follow the same zero rule and sign rule, e.g.
                    // 5.5 % 2 gives 1.5.
                    float divisor = Cast.numeric_cast<float>(rhs);
                    return divisor != 0f ? Cast.numeric_cast<float>(lhs) % divisor : 0f;
                }
                case TypeId.Number:
                {
                    double divisor = Cast.numeric_cast<double>(rhs);
                    return divisor != 0d ? Cast.numeric_cast<double>(lhs) % divisor : 0d;
                }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Negates only lhs; rhs plays no part in the value but still picks the kind through
        /// calcType, so passing the same operand twice keeps the kind of lhs alone.
        /// </summary>
        private static object neg(TypeId type, object lhs, object rhs)
        {
            switch (type)
            {
                case TypeId.Integer:
                    return -Cast.numeric_cast<int>(lhs);
                case TypeId.Float:
                    return -Cast.numeric_cast<float>(lhs);
                case TypeId.Number:
                    return -Cast.numeric_cast<double>(lhs);
                default:
                    return null;
            }
        }

        private static TypeId calcType(object lhs, object rhs)
        {
            // GetType on a null operand throws NullReferenceException before any lookup.
            if (!calcMatrix_g.ContainsKey(lhs.GetType()) || !calcMatrix_g.ContainsKey(rhs.GetType()))
            {
                // A type missing from the matrix, such as long, selects double; numeric_cast then
                // has no converter for it and returns 0.0, so 5L + 1 gives 1.0.
                return TypeId.Number;
            }
            else
            {
                // Every inner dictionary lists all six outer keys, so this double index cannot
                // miss once both ContainsKey checks pass.
                return calcMatrix_g[lhs.GetType()][rhs.GetType()];
            }
        }
    }
}
