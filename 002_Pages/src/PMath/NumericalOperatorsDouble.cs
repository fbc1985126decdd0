/*
 * Supplies double arithmetic to generic code through one shared NumericalOperators<double> object.
 * Each operation is a delegate created once in a static readonly field. Each overriding property
 * hands back that same delegate, so callers can fetch an operator once and invoke it repeatedly
 * instead of getting a new delegate per access. The int and float variants widen their argument to
 * double before operating.
 */
using System;
using UnityEngine;


namespace PMath
{
    public sealed class NumericalOperatorsDouble : NumericalOperators<double>
    {
        /// <summary>
        /// The instance is created before the delegate fields below are initialized. This is
        /// harmless because the empty constructor reads none of them, and each property reads its
        /// field only when called.
        /// </summary>
        static readonly NumericalOperatorsDouble instance_g = new NumericalOperatorsDouble();


        /// <summary>
        /// Widening from int or float to double is exact, so none of these three conversions loses
        /// precision.
        /// </summary>
        static readonly Func<int, double> createFromInt_g = (a) => a;
        static readonly Func<float, double> createFromFloat_g = (a) => a;
        static readonly Func<double, double> createFromDouble_g = (a) => a;
        static readonly Func<double, double> switchSign_g = (a) => -a;
        static readonly Func<double, double, double> add_g = (a, b) => a + b;
        static readonly Func<double, double, double> minus_g = (a, b) => a - b;
        static readonly Func<double, double, double> mult_g = (a, b) => a * b;
        static readonly Func<double, int, double> multInt_g = (a, b) => a * b;
        static readonly Func<double, float, double> multFloat_g = (a, b) => a * b;
        static readonly Func<double, double, double> multDouble_g = (a, b) => a * b;
        /// <summary>
        /// Division follows IEEE rules and never throws: 1 / 0 gives positive infinity and 0 / 0
        /// gives NaN. The int and float variants behave the same once their divisor is widened.
        /// </summary>
        static readonly Func<double, double, double> div_g = (a, b) => a / b;
        static readonly Func<double, int, double> divInt_g = (a, b) => a / b;
        static readonly Func<double, float, double> divFloat_g = (a, b) => a / b;
        static readonly Func<double, double, double> divDouble_g = (a, b) => a / b;
        /// <summary>
        /// The remainder takes the sign of the dividend, so -7 % 3 is -1 rather than 2, and any
        /// value % 0 is NaN.
        /// </summary>
        static readonly Func<double, double, double> mod_g = (a, b) => a % b;
        static readonly Func<double, int, double> modInt_g = (a, b) => a % b;
        static readonly Func<double, float, double> modFloat_g = (a, b) => a % b;
        static readonly Func<double, double, double> modDouble_g = (a, b) => a % b;
        /// <summary>
        /// Math.Max and Math.Min return NaN when either argument is NaN.
        /// </summary>
        static readonly Func<double, double, double> max_g = System.Math.Max;
        static readonly Func<double, double, double> min_g = System.Math.Min;
        static readonly Func<double, double> abs_g = System.Math.Abs;
        /// <summary>
        /// The square root of a negative number yields NaN instead of throwing.
        /// </summary>
        static readonly Func<double, double> sqrt_g = System.Math.Sqrt;
        /// <summary>
        /// Returns only -1, 0 or 1. Any comparison involving NaN takes the a != b branch and fails
        /// a &lt; b, so it returns 1. NaN compared with itself therefore gives 1, not 0.
        /// </summary>
        static readonly Func<double, double, int> compareTo_g = (a, b) => a != b ? (a < b ? -1 : 1) : 0;

        /// <summary>
        /// Private so that Instance is the only object of this type.
        /// </summary>
        NumericalOperatorsDouble() { }
        public static NumericalOperatorsDouble Instance { get { return instance_g; } }


        /// <summary>
        /// Each override returns its cached delegate, so repeated reads give the same reference.
        /// </summary>
        public override Func<int, double> CreateFromInt { get { return createFromInt_g; } }
        public override Func<float, double> CreateFromFloat { get { return createFromFloat_g; } }
        public override Func<double, double> CreateFromDouble { get { return createFromDouble_g; } }
        public override Func<double, double> SwitchSign { get { return switchSign_g; } }
        public override Func<double, double, double> Add { get { return add_g; } }
        public override Func<double, double, double> Minus { get { return minus_g; } }
        public override Func<double, double, double> Mult { get { return mult_g; } }
        public override Func<double, int, double> MultInt { get { return multInt_g; } }
        public override Func<double, float, double> MultFloat { get { return multFloat_g; } }
        public override Func<double, double, double> MultDouble { get { return multDouble_g; } }
        public override Func<double, double, double> Div { get { return div_g; } }
        public override Func<double, int, double> DivInt { get { return divInt_g; } }
        public override Func<double, float, double> DivFloat { get { return divFloat_g; } }
        public override Func<double, double, double> DivDouble { get { return divDouble_g; } }
        public override Func<double, double, double> Mod { get { return mod_g; } }
        public override Func<double, int, double> ModInt { get { return modInt_g; } }
        public override Func<double, float, double> ModFloat { get { return modFloat_g; } }
        public override Func<double, double, double> ModDouble { get { return modDouble_g; } }
        public override Func<double, double, double> Max { get { return max_g; } }
        public override Func<double, double, double> Min { get { return min_g; } }
        public override Func<double, double> Abs { get { return abs_g; } }
        public override Func<double, double> Sqrt { get { return sqrt_g; } }
        public override Func<double, double, int> CompareTo { get { return compareTo_g; } }
    }
}
