/*
 * Supplies float arithmetic as delegates that override the members of NumericalOperators<float>,
 * so code written against that base type can convert, add, divide, compare and take roots of
 * values without knowing the element type. The constructor is private, so Instance is the only
 * object. Every property returns a delegate held in a static readonly field, so repeated reads
 * hand back the same delegate instead of building a new lambda. Int operands are converted to
 * float, while double operands pull the work into double before the result is narrowed back to
 * float.
 */
namespace PMath
{
    public sealed class NumericalOperatorsFloat : NumericalOperators<float>
    {
        public static NumericalOperatorsFloat Instance { get; } = new NumericalOperatorsFloat();

        NumericalOperatorsFloat() { }

        static readonly System.Func<int, float> createFromInt_g = a => a;
        public override System.Func<int, float> CreateFromInt => createFromInt_g;

        static readonly System.Func<float, float> createFromFloat_g = a => a;
        public override System.Func<float, float> CreateFromFloat => createFromFloat_g;

        /// <summary>
        /// Narrowing rounds to the nearest float, and doubles beyond the float range become
        /// infinity.
        /// </summary>
        static readonly System.Func<double, float> createFromDouble_g = a => (float)a;
        public override System.Func<double, float> CreateFromDouble => createFromDouble_g;

        static readonly System.Func<float, float> switchSign_g = a => -a;
        public override System.Func<float, float> SwitchSign => switchSign_g;

        static readonly System.Func<float, float, float> add_g = (a, b) => a + b;
        public override System.Func<float, float, float> Add => add_g;

        static readonly System.Func<float, float, float> minus_g = (a, b) => a - b;
        public override System.Func<float, float, float> Minus => minus_g;

        static readonly System.Func<float, float, float> mult_g = (a, b) => a * b;
        public override System.Func<float, float, float> Mult => mult_g;

        static readonly System.Func<float, int, float> multInt_g = (a, b) => a * b;
        public override System.Func<float, int, float> MultInt => multInt_g;

        static readonly System.Func<float, float, float> multFloat_g = (a, b) => a * b;
        public override System.Func<float, float, float> MultFloat => multFloat_g;

        /// <summary>
        /// The product is formed in double and only then rounded to float, so there is a single
        /// rounding at the end.
        /// </summary>
        static readonly System.Func<float, double, float> multDouble_g = (a, b) => (float)(a * b);
        public override System.Func<float, double, float> MultDouble => multDouble_g;

        static readonly System.Func<float, float, float> div_g = (a, b) => a / b;
        public override System.Func<float, float, float> Div => div_g;

        /// <summary>
        /// b is converted to float, and dividing by zero yields infinity or NaN rather than
        /// throwing, as with every float division here.
        /// </summary>
        static readonly System.Func<float, int, float> divInt_g = (a, b) => a / b;
        public override System.Func<float, int, float> DivInt => divInt_g;

        static readonly System.Func<float, float, float> divFloat_g = (a, b) => a / b;
        public override System.Func<float, float, float> DivFloat => divFloat_g;

        static readonly System.Func<float, double, float> divDouble_g = (a, b) => (float)(a / b);
        public override System.Func<float, double, float> DivDouble => divDouble_g;

        /// <summary>
        /// The remainder keeps the sign of a: -5.5f % 2f is -1.5f.
        /// </summary>
        static readonly System.Func<float, float, float> mod_g = (a, b) => a % b;
        public override System.Func<float, float, float> Mod => mod_g;

        static readonly System.Func<float, int, float> modInt_g = (a, b) => a % b;
        public override System.Func<float, int, float> ModInt => modInt_g;

        static readonly System.Func<float, float, float> modFloat_g = (a, b) => a % b;
        public override System.Func<float, float, float> ModFloat => modFloat_g;

        static readonly System.Func<float, double, float> modDouble_g = (a, b) => (float)(a % b);
        public override System.Func<float, double, float> ModDouble => modDouble_g;

        static readonly System.Func<float, float, float> max_g = UnityEngine.Mathf.Max;
        public override System.Func<float, float, float> Max => max_g;

        static readonly System.Func<float, float, float> min_g = UnityEngine.Mathf.Min;
        public override System.Func<float, float, float> Min => min_g;

        static readonly System.Func<float, float> abs_g = UnityEngine.Mathf.Abs;
        public override System.Func<float, float> Abs => abs_g;

        static readonly System.Func<float, float> sqrt_g = UnityEngine.Mathf.Sqrt;
        public override System.Func<float, float> Sqrt => sqrt_g;

        /// <summary>
        /// Equal values, including -0f and +0f, give 0. When either side is NaN both tests are
        /// false, so the result is 1 whichever side holds it.
        /// </summary>
        static readonly System.Func<float, float, int> compareTo_g = (a, b) => a < b ? -1 : a == b ? 0 : 1;
        public override System.Func<float, float, int> CompareTo => compareTo_g;
    }
}
