/*
 * Supplies int arithmetic to generic code through the delegate members of NumericalOperators<int>.
 * The constructor is private, so callers reach it through the single Instance. Each delegate is
 * cached in a static readonly field and returned by its property. Operations that take a float or
 * double operand compute in that floating type and then cast back to int, truncating toward zero,
 * while int-only operations use integer arithmetic.
 */
namespace PMath
{
    public sealed class NumericalOperatorsInt : NumericalOperators<int>
    {
        public static NumericalOperatorsInt Instance { get; } = new NumericalOperatorsInt();

        NumericalOperatorsInt() { }

        static readonly System.Func<int, int> createFromInt_g = a => a;
        public override System.Func<int, int> CreateFromInt => createFromInt_g;

        /// <summary>
        /// The cast truncates toward zero: 2.7f gives 2 and -2.7f gives -2.
        /// </summary>
        static readonly System.Func<float, int> createFromFloat_g = a => (int)a;
        public override System.Func<float, int> CreateFromFloat => createFromFloat_g;

        static readonly System.Func<double, int> createFromDouble_g = a => (int)a;
        public override System.Func<double, int> CreateFromDouble => createFromDouble_g;

        static readonly System.Func<int, int> switchSign_g = a => -a;
        public override System.Func<int, int> SwitchSign => switchSign_g;

        static readonly System.Func<int, int, int> add_g = (a, b) => a + b;
        public override System.Func<int, int, int> Add => add_g;

        static readonly System.Func<int, int, int> minus_g = (a, b) => a - b;
        public override System.Func<int, int, int> Minus => minus_g;

        static readonly System.Func<int, int, int> mult_g = (a, b) => a * b;
        public override System.Func<int, int, int> Mult => mult_g;

        static readonly System.Func<int, int, int> multInt_g = (a, b) => a * b;
        public override System.Func<int, int, int> MultInt => multInt_g;

        /// <summary>
        /// a is converted to float and the product is truncated: 7 * 0.5f is 3.5f, giving 3.
        /// </summary>
        static readonly System.Func<int, float, int> multFloat_g = (a, b) => (int)(a * b);
        public override System.Func<int, float, int> MultFloat => multFloat_g;

        static readonly System.Func<int, double, int> multDouble_g = (a, b) => (int)(a * b);
        public override System.Func<int, double, int> MultDouble => multDouble_g;

        /// <summary>
        /// Integer division truncates toward zero, so -7 / 2 is -3, and a zero divisor throws
        /// DivideByZeroException.
        /// </summary>
        static readonly System.Func<int, int, int> div_g = (a, b) => a / b;
        public override System.Func<int, int, int> Div => div_g;

        static readonly System.Func<int, int, int> divInt_g = (a, b) => a / b;
        public override System.Func<int, int, int> DivInt => divInt_g;

        /// <summary>
        /// Here the division is done in float first: 7 / 2.5f is 2.8f, which truncates to 2.
        /// </summary>
        static readonly System.Func<int, float, int> divFloat_g = (a, b) => (int)(a / b);
        public override System.Func<int, float, int> DivFloat => divFloat_g;

        static readonly System.Func<int, double, int> divDouble_g = (a, b) => (int)(a / b);
        public override System.Func<int, double, int> DivDouble => divDouble_g;

        /// <summary>
        /// The remainder takes the sign of a: -7 % 3 is -1.
        /// </summary>
        static readonly System.Func<int, int, int> mod_g = (a, b) => a % b;
        public override System.Func<int, int, int> Mod => mod_g;

        static readonly System.Func<int, int, int> modInt_g = (a, b) => a % b;
        public override System.Func<int, int, int> ModInt => modInt_g;

        static readonly System.Func<int, float, int> modFloat_g = (a, b) => (int)(a % b);
        public override System.Func<int, float, int> ModFloat => modFloat_g;

        static readonly System.Func<int, double, int> modDouble_g = (a, b) => (int)(a % b);
        public override System.Func<int, double, int> ModDouble => modDouble_g;

        static readonly System.Func<int, int, int> max_g = System.Math.Max;
        public override System.Func<int, int, int> Max => max_g;

        static readonly System.Func<int, int, int> min_g = System.Math.Min;
        public override System.Func<int, int, int> Min => min_g;

        /// <summary>
        /// Math.Abs throws OverflowException for int.MinValue, whose magnitude has no int form.
        /// </summary>
        static readonly System.Func<int, int> abs_g = System.Math.Abs;
        public override System.Func<int, int> Abs => abs_g;

        /// <summary>
        /// The root is taken in double and then truncated: 10 gives 3.162..., so the result is 3.
        /// </summary>
        static readonly System.Func<int, int> sqrt_g = a => (int)System.Math.Sqrt(a);
        public override System.Func<int, int> Sqrt => sqrt_g;

        /// <summary>
        /// The sign of the result is the ordering of a and b for every pair of ints, including
        /// int.MinValue and int.MaxValue.
        /// </summary>
        static readonly System.Func<int, int, int> compareTo_g = (a, b) => a.CompareTo(b);
        public override System.Func<int, int, int> CompareTo => compareTo_g;
    }
}
