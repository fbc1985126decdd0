/*
 * Supplies Vector2 arithmetic to generic code through one shared NumericalOperators<Vector2>
 * object. It is built the same way as the double version: delegates are created once in static
 * readonly fields, and the overriding properties return them. Vector-by-vector operations work on
 * each component separately, and scalar operations apply the scalar to both components. Double
 * inputs are first narrowed to float because Vector2 stores floats. Comparison orders vectors by x
 * and then by y.
 */
using System;
using UnityEngine;


namespace PMath
{
    public sealed class NumericalOperatorsVector2 : NumericalOperators<Vector2>
    {
        /// <summary>
        /// Safe to create ahead of the delegate fields because the constructor reads none of them.
        /// </summary>
        static readonly NumericalOperatorsVector2 instance_g = new NumericalOperatorsVector2();


        /// <summary>
        /// A scalar becomes a vector with both components equal, e.g. 3 gives (3, 3). Large ints
        /// and doubles are rounded to the nearest float, so 16777217 becomes 16777216.
        /// </summary>
        static readonly Func<int, Vector2> createFromInt_g = (a) => new Vector2(a, a);
        static readonly Func<float, Vector2> createFromFloat_g = (a) => new Vector2(a, a);
        static readonly Func<double, Vector2> createFromDouble_g = (a) => new Vector2((float)a, (float)a);
        static readonly Func<Vector2, Vector2> switchSign_g = (a) => -a;
        static readonly Func<Vector2, Vector2, Vector2> add_g = (a, b) => a + b;
        static readonly Func<Vector2, Vector2, Vector2> minus_g = (a, b) => a - b;
        /// <summary>
        /// Multiplies component by component rather than forming a dot product: (2, 3) times (4, 5)
        /// gives (8, 15). Div and Mod below follow the same per-component rule.
        /// </summary>
        static readonly Func<Vector2, Vector2, Vector2> mult_g = (a, b) => new Vector2(a.x * b.x, a.y * b.y);
        /// <summary>
        /// The int factor is converted to float before both components are scaled.
        /// </summary>
        static readonly Func<Vector2, int, Vector2> multInt_g = (a, b) => a * b;
        static readonly Func<Vector2, float, Vector2> multFloat_g = (a, b) => a * b;
        /// <summary>
        /// The double factor is cast to float first, so precision beyond float is dropped and
        /// values past float range become infinity.
        /// </summary>
        static readonly Func<Vector2, double, Vector2> multDouble_g = (a, b) => a * (float)b;
        /// <summary>
        /// A zero component in b gives infinity or NaN in that component only, without an
        /// exception: (1, 4) / (0, 2) gives (+infinity, 2).
        /// </summary>
        static readonly Func<Vector2, Vector2, Vector2> div_g = (a, b) => new Vector2(a.x / b.x, a.y / b.y);
        static readonly Func<Vector2, int, Vector2> divInt_g = (a, b) => a / b;
        static readonly Func<Vector2, float, Vector2> divFloat_g = (a, b) => a / b;
        static readonly Func<Vector2, double, Vector2> divDouble_g = (a, b) => a / (float)b;
        /// <summary>
        /// Each remainder keeps the sign of its dividend component: (-7, 7) % (3, 3) gives (-1, 1).
        /// </summary>
        static readonly Func<Vector2, Vector2, Vector2> mod_g = (a, b) => new Vector2(a.x % b.x, a.y % b.y);
        static readonly Func<Vector2, int, Vector2> modInt_g = (a, b) => new Vector2(a.x % b, a.y % b);
        static readonly Func<Vector2, float, Vector2> modFloat_g = (a, b) => new Vector2(a.x % b, a.y % b);
        static readonly Func<Vector2, double, Vector2> modDouble_g = (a, b) => new Vector2(a.x % (float)b, a.y % (float)b);
        /// <summary>
        /// Because x and y are chosen independently, the result can match neither input: the max of
        /// (1, 5) and (3, 2) is (3, 5).
        /// </summary>
        static readonly Func<Vector2, Vector2, Vector2> max_g = (a, b) => new Vector2(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
        static readonly Func<Vector2, Vector2, Vector2> min_g = (a, b) => new Vector2(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y));
        static readonly Func<Vector2, Vector2> abs_g = (a) => new Vector2(Mathf.Abs(a.x), Mathf.Abs(a.y));
        /// <summary>
        /// A negative component turns into NaN in that component only, leaving the other
        /// component's root intact.
        /// </summary>
        static readonly Func<Vector2, Vector2> sqrt_g = (a) => new Vector2(Mathf.Sqrt(a.x), Mathf.Sqrt(a.y));
        /// <summary>
        /// Uses lexicographic order, so y is examined only when the x values are equal. (1, 5)
        /// against (2, 0) gives -1 because x decides, and (1, 5) against (1, 3) gives 1. A NaN
        /// component differs from every value and fails the less-than test, so it yields 1.
        /// </summary>
        static readonly Func<Vector2, Vector2, int> compareTo_g = (a, b) => a.x != b.x ? (a.x < b.x ? -1 : 1) : a.y != b.y ? (a.y < b.y ? -1 : 1) : 0;

        /// <summary>
        /// Private so that Instance is the only object of this type.
        /// </summary>
        NumericalOperatorsVector2() { }
        public static NumericalOperatorsVector2 Instance { get { return instance_g; } }


        /// <summary>
        /// Each override returns its cached delegate rather than building a new one per read.
        /// </summary>
        public override Func<int, Vector2> CreateFromInt { get { return createFromInt_g; } }
        public override Func<float, Vector2> CreateFromFloat { get { return createFromFloat_g; } }
        public override Func<double, Vector2> CreateFromDouble { get { return createFromDouble_g; } }
        public override Func<Vector2, Vector2> SwitchSign { get { return switchSign_g; } }
        public override Func<Vector2, Vector2, Vector2> Add { get { return add_g; } }
        public override Func<Vector2, Vector2, Vector2> Minus { get { return minus_g; } }
        public override Func<Vector2, Vector2, Vector2> Mult { get { return mult_g; } }
        public override Func<Vector2, int, Vector2> MultInt { get { return multInt_g; } }
        public override Func<Vector2, float, Vector2> MultFloat { get { return multFloat_g; } }
        public override Func<Vector2, double, Vector2> MultDouble { get { return multDouble_g; } }
        public override Func<Vector2, Vector2, Vector2> Div { get { return div_g; } }
        public override Func<Vector2, int, Vector2> DivInt { get { return divInt_g; } }
        public override Func<Vector2, float, Vector2> DivFloat { get { return divFloat_g; } }
        public override Func<Vector2, double, Vector2> DivDouble { get { return divDouble_g; } }
        public override Func<Vector2, Vector2, Vector2> Mod { get { return mod_g; } }
        public override Func<Vector2, int, Vector2> ModInt { get { return modInt_g; } }
        public override Func<Vector2, float, Vector2> ModFloat { get { return modFloat_g; } }
        public override Func<Vector2, double, Vector2> ModDouble { get { return modDouble_g; } }
        public override Func<Vector2, Vector2, Vector2> Max { get { return max_g; } }
        public override Func<Vector2, Vector2, Vector2> Min { get { return min_g; } }
        public override Func<Vector2, Vector2> Abs { get { return abs_g; } }
        public override Func<Vector2, Vector2> Sqrt { get { return sqrt_g; } }
        public override Func<Vector2, Vector2, int> CompareTo { get { return compareTo_g; } }
    }
}
