/*
 * Supplies long arithmetic through the delegate members of NumericalOperators<long>. They are
 * exposed by one Instance, built with a private constructor. The delegates live in static readonly
 * fields, so each property returns the same object on every read. Long and int operands stay in
 * integer arithmetic, with int values promoted to long. Float and double operands move the
 * computation into that floating type before the result is cast back to long, truncating toward
 * zero.
 */
namespace PMath
{
    public sealed class NumericalOperatorsLong : NumericalOperators<long>
    {
        public static NumericalOperatorsLong Instance { get; } = new NumericalOperatorsLong();

        NumericalOperatorsLong() { }

        static readonly System.Func<int, long> createFromInt_g = a => a;
        public override System.Func<int, long> CreateFromInt => createFromInt_g;

        /// <summary>
        /// Truncation drops the fraction toward zero, so 3.9f becomes 3 and -3.9f becomes -3.
        /// </summary>
        static readonly System.Func<float, long> createFromFloat_g = a => (long)a;
        public override System.Func<float, long> CreateFromFloat => createFromFloat_g;

        static readonly System.Func<double, long> createFromDouble_g = a => (long)a;
        public override System.Func<double, long> CreateFromDouble => createFromDouble_g;

        static readonly System.Func<long, long> switchSign_g = a => -a;
        public override System.Func<long, long> SwitchSign => switchSign_g;

        static readonly System.Func<long, long, long> add_g = (a, b) => a + b;
        public override System.Func<long, long, long> Add => add_g;

        static readonly System.Func<long, long, long> minus_g = (a, b) => a - b;
        public override System.Func<long, long, long> Minus => minus_g;

        static readonly System.Func<long, long, long> mult_g = (a, b) => a * b;
        public override System.Func<long, long, long> Mult => mult_g;

        /// <summary>
        /// b is promoted to long, so the product can exceed the int range without first overflowing
        /// as an int.
        /// </summary>
        static readonly System.Func<long, int, long> multInt_g = (a, b) => a * b;
        public override System.Func<long, int, long> MultInt => multInt_g;

        /// <summary>
        /// a is converted to float, which holds integers exactly only up to 2^24: 16777217 * 1f
        /// comes back as 16777216.
        /// </summary>
        static readonly System.Func<long, float, long> multFloat_g = (a, b) => (long)(a * b);
        public override System.Func<long, float, long> MultFloat => multFloat_g;

        /// <summary>
        /// Double keeps integers exact up to 2^53, so precision loss starts much later than with
        /// MultFloat.
        /// </summary>
        static readonly System.Func<long, double, long> multDouble_g = (a, b) => (long)(a * b);
        public override System.Func<long, double, long> MultDouble => multDouble_g;

        static readonly System.Func<long, long, long> div_g = (a, b) => a / b;
        public override System.Func<long, long, long> Div => div_g;

        /// <summary>
        /// This stays integer division: 7 / 2 gives 3, and a zero divisor throws
        /// DivideByZeroException.
        /// </summary>
        static readonly System.Func<long, int, long> divInt_g = (a, b) => a / b;
        public override System.Func<long, int, long> DivInt => divInt_g;

        static readonly System.Func<long, float, long> divFloat_g = (a, b) => (long)(a / b);
        public override System.Func<long, float, long> DivFloat => divFloat_g;

        static readonly System.Func<long, double, long> divDouble_g = (a, b) => (long)(a / b);
        public override System.Func<long, double, long> DivDouble => divDouble_g;

        /// <summary>
        /// The remainder keeps the sign of a, so -7 % 3 is -1.
        /// </summary>
        static readonly System.Func<long, long, long> mod_g = (a, b) => a % b;
        public override System.Func<long, long, long> Mod => mod_g;

        static readonly System.Func<long, int, long> modInt_g = (a, b) => a % b;
        public override System.Func<long, int, long> ModInt => modInt_g;

        static readonly System.Func<long, float, long> modFloat_g = (a, b) => (long)(a % b);
        public override System.Func<long, float, long> ModFloat => modFloat_g;

        static readonly System.Func<long, double, long> modDouble_g = (a, b) => (long)(a % b);
        public override System.Func<long, double, long> ModDouble => modDouble_g;

        static readonly System.Func<long, long, long> max_g = (a, b) => System.Math.Max(a, b);
        public override System.Func<long, long, long> Max => max_g;

        static readonly System.Func<long, long, long> min_g = (a, b) => System.Math.Min(a, b);
        public override System.Func<long, long, long> Min => min_g;

        /// <summary>
        /// Math.Abs throws OverflowException for long.MinValue, whose magnitude has no long form.
        /// </summary>
        static readonly System.Func<long, long> abs_g = a => System.Math.Abs(a);
        public override System.Func<long, long> Abs => abs_g;

        static readonly System.Func<long, long> sqrt_g = a => (int)System.Math.Sqrt(a);
        public override System.Func<long, long> Sqrt => sqrt_g;

        /// <summary>
        /// The values are compared directly, so the sign is kept across the whole long range.
        /// With a = 2^32 and b = 0 the result is positive.
        /// </summary>
        static readonly System.Func<long, long, int> compareTo_g = (a, b) => a.CompareTo(b);
        public override System.Func<long, long, int> CompareTo => compareTo_g;
    }
}
