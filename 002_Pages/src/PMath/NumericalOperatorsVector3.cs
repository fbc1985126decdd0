/*
 * Supplies Vector3 arithmetic to generic numeric code through one shared instance whose overridden
 * properties each return a delegate. Each delegate is built once in a static field, so every
 * property read hands back the same Func object rather than a new lambda. The vector-by-vector
 * multiply, divide, remainder, min, max, abs and sqrt work per component. The int, float and
 * double overloads convert their scalar to float and apply it to all three components.
 */
using UnityEngine;
using System;


namespace PMath
{
	//
	//転用可能
	//

	//----------vector3
	public sealed class NumericalOperatorsVector3 : NumericalOperators<Vector3>
	{
		/// <summary>
		/// The private constructor leaves instance_g as the only object of this sealed class.
		/// </summary>
		private NumericalOperatorsVector3() { }

		private static NumericalOperatorsVector3 instance_g = new NumericalOperatorsVector3();
		public static NumericalOperatorsVector3 Instance {
			get{ return instance_g;}
		}

		
		/// <summary>
		/// An integer becomes a vector with that value in every component, for example 2 gives (2,
		/// 2, 2).
		/// </summary>
		private static Func<int,Vector3> createFromInt_g =(int a)=>{
			return new Vector3( a, a, a );
		};
		public override Func<int, Vector3> CreateFromInt {
			get{ return createFromInt_g;}
		}

		
		private static Func<float,Vector3> createFromFloat_g =(float a)=>{
			return new Vector3( a, a, a );
		};
		public override Func<float, Vector3> CreateFromFloat {
			get{ return createFromFloat_g;}
		}

		
		/// <summary>
		/// The double is narrowed to float, so precision beyond float is lost in each component.
		/// </summary>
		private static Func<double,Vector3> createFromDouble_g =(double a)=>{
			return new Vector3( (float)a, (float)a, (float)a );
		};
		public override Func<double, Vector3> CreateFromDouble {
			get{ return createFromDouble_g;}
		}
		
		
		private static Func<Vector3,Vector3> switchSign_g =(Vector3 a)=>{
			return -a;
		};
		public override Func<Vector3, Vector3> SwitchSign {
			get{ return switchSign_g;}
		}

		
		private static Func<Vector3,Vector3,Vector3> add_g =(Vector3 a, Vector3 b)=>{
			return a + b;
		};
		public override Func<Vector3, Vector3, Vector3> Add {
			get{ return add_g;}
		}

		
		private static Func<Vector3, Vector3, Vector3> minus_g =(Vector3 a, Vector3 b)=>{
			return a - b;
		};
		public override Func<Vector3, Vector3, Vector3> Minus {
			get{ return minus_g;}
		}

		
		/// <summary>
		/// Multiplies component by component rather than giving a dot or cross product: (1, 2, 3)
		/// times (4, 5, 6) gives (4, 10, 18).
		/// </summary>
		private static Func<Vector3, Vector3, Vector3> mult_g =(Vector3 a, Vector3 b)=>{
			return new Vector3( a.x * b.x, a.y * b.y, a.z * b.z );
		};
		public override Func<Vector3, Vector3, Vector3> Mult {
			get{ return mult_g;}
		}

		
		/// <summary>
		/// The int is converted to float and scales all three components by the same amount.
		/// </summary>
		private static Func<Vector3, int, Vector3> multInt_g =(Vector3 a, int b)=>{
			return a * b;
		};
		public override Func<Vector3, int, Vector3> MultInt {
			get{ return multInt_g;}
		}

		
		private static Func<Vector3, float, Vector3> multFloat_g =(Vector3 a, float b)=>{
			return a * b;
		};
		public override Func<Vector3, float, Vector3> MultFloat {
			get{ return multFloat_g;}
		}

		
		private static Func<Vector3, double, Vector3> multDouble_g =(Vector3 a, double b)=>{
			return a * (float)b;
		};
		public override Func<Vector3, double, Vector3> MultDouble {
			get{ return multDouble_g;}
		}

		
		/// <summary>
		/// These are float divisions per component, so a zero component in b yields infinity or NaN
		/// in that component instead of an exception.
		/// </summary>
		private static Func<Vector3,Vector3,Vector3> div_g =(Vector3 a, Vector3 b)=>{
			return new Vector3( a.x / b.x, a.y / b.y, a.z / b.z );
		};
		public override Func<Vector3, Vector3, Vector3> Div {
			get{ return div_g;}
		}

		
		private static Func<Vector3, int, Vector3> divInt_g =(Vector3 a, int b)=>{
			return a / b;
		};
		public override Func<Vector3, int, Vector3> DivInt {
			get{ return divInt_g;}
		}

		
		private static Func<Vector3, float, Vector3> divFloat_g =(Vector3 a, float b)=>{
			return a / b;
		};
		public override Func<Vector3, float, Vector3> DivFloat {
			get{ return divFloat_g;}
		}

		
		private static Func<Vector3, double, Vector3> divDouble_g =(Vector3 a, double b)=>{
			return a / (float)b;
		};
		public override Func<Vector3, double, Vector3> DivDouble {
			get{ return divDouble_g;}
		}

		
		/// <summary>
		/// Uses the C# float remainder per component, whose sign follows the dividend: (-5, 7, 1) %
		/// (3, 3, 3) gives (-2, 1, 1).
		/// </summary>
		private static Func<Vector3, Vector3, Vector3> mod_g =(Vector3 a, Vector3 b)=>{
			return new Vector3( a.x % b.x, a.y % b.y, a.z % b.z );
		};
		public override Func<Vector3, Vector3, Vector3> Mod {
			get{ return mod_g;}
		}

		
		/// <summary>
		/// The int divisor is converted to float, so a zero divisor gives NaN components rather
		/// than a DivideByZeroException.
		/// </summary>
		private static Func<Vector3,int,Vector3> modInt_g =(Vector3 a, int b)=>{
			return new Vector3( a.x % b, a.y % b, a.z % b );
		};
		public override Func<Vector3,int,Vector3> ModInt {
			get{ return modInt_g;}
		}

		
		private static Func<Vector3,float,Vector3> modFloat_g =(Vector3 a, float b)=>{
			return new Vector3( a.x % b, a.y % b, a.z % b );
		};
		public override Func<Vector3,float,Vector3> ModFloat {
			get{ return modFloat_g;}
		}

		
		private static Func<Vector3,double,Vector3> modDouble_g =(Vector3 a, double b)=>{
			return new Vector3( a.x % (float)b, a.y % (float)b, a.z % (float)b );
		};
		public override Func<Vector3,double,Vector3> ModDouble {
			get{ return modDouble_g;}
		}

		
		/// <summary>
		/// Picks the larger value in each component separately, so the result can mix both inputs:
		/// Max((1, 5, 0), (3, 2, 0)) is (3, 5, 0).
		/// </summary>
		private static Func<Vector3, Vector3, Vector3> max_g =(Vector3 a, Vector3 b)=>{
			return new Vector3( Mathf.Max( a.x, b.x ), Mathf.Max( a.y, b.y ), Mathf.Max( a.z, b.z ) );
		};
		public override Func<Vector3, Vector3, Vector3> Max {
			get{ return max_g;}
		}

		
		private static Func<Vector3, Vector3, Vector3> min_g =(Vector3 a, Vector3 b)=>{
			return new Vector3( Mathf.Min( a.x, b.x ), Mathf.Min( a.y, b.y ), Mathf.Min( a.z, b.z ) );
		};
		public override Func<Vector3, Vector3, Vector3> Min {
			get{ return min_g;}
		}


		private static Func<Vector3,Vector3> abs_g =(Vector3 a)=>{
			return new Vector3( Mathf.Abs( a.x ), Mathf.Abs( a.y ), Mathf.Abs( a.z ) );
		};
		public override Func<Vector3, Vector3> Abs {
			get{ return abs_g;}
		}

		/// <summary>
		/// Mathf.Sqrt returns NaN for a negative argument, so only the negative components of the
		/// result become NaN.
		/// </summary>
		private static Func<Vector3,Vector3> sqrt_g =(Vector3 a)=>{
			return new Vector3( Mathf.Sqrt( a.x ), Mathf.Sqrt( a.y ), Mathf.Sqrt( a.z ) );
		};
		public override Func<Vector3, Vector3> Sqrt {
			get{ return sqrt_g;}
		}

		/// <summary>
		/// Orders vectors lexicographically: x decides unless the two are equal, then y, then z,
		/// giving -1, 0 or 1. For (1, 5, 0) against (1, 2, 9) the x values tie and 5 &gt; 2, so the
		/// result is 1 even though z is smaller.
		/// </summary>
		private static Func<Vector3,Vector3,int> compareTo_g =(Vector3 a, Vector3 b)=>{
			if( a.x != b.x ){
				return (a.x < b.x) ? -1 : 1;
			}else if( a.y != b.y ){
				return (a.y < b.y) ? -1 : 1;
			}else if( a.z != b.z ){
				return (a.z < b.z) ? -1 : 1;
			}else{
				return 0;
			}
		};
		public override Func<Vector3, Vector3,int> CompareTo {
			get{ return compareTo_g;}
		}
	}
}
