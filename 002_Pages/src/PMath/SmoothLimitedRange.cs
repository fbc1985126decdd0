/*
 * Describes a range with soft margins past each end, and moves values between a limited space and
 * an unlimited one through abstract conversions that each concrete subclass supplies. calc carries
 * a limited value into the unlimited space, adds an unlimited offset there, maps the sum back and
 * reports whether it lies inside the range. Arithmetic goes through the shared operator table
 * opr_g, and the static create method picks the subclass that matches T.
 */
using UnityEngine;

namespace PMath
{
	//数字範囲
	public abstract class SmoothLimitedRange<T>
	{
		public abstract T RangeBottom{ get; set; }
		public abstract T RangeTop{ get; set; }

		//範囲外の境界となるマージン幅です
		public abstract T OverLimitMarginBottom{ get; set; }
		public abstract T OverLimitMarginTop{ get; set; }
		
		
		/// <summary>
		/// Static per closed generic type, so every range of the same T shares one operator table.
		/// </summary>
		protected static NumericalOperators<T> opr_g = NumericalOperators<T>.Instance;
		
		public bool calc( T limitedSrcValue, T unLimitedSrcValue, out T limitedDstValue )
		{
			limitedDstValue = opr_g.Add( transLimitedToUnLimited( limitedSrcValue ), unLimitedSrcValue );
			limitedDstValue = transUnLimitedToLimited( limitedDstValue );
			
			return isInside( limitedDstValue );
		}
		
		public abstract bool isInside( T value );
		


		public T getNearestInsideValue( T src )
		{
			// Clamps with Min, then Max: with bottom 0 and top 10, 12 becomes 10 and -3 becomes 0.
			// If bottom were above top, the Max step would always return bottom.
			return opr_g.Max( RangeBottom, opr_g.Min( src, RangeTop ) );
		}	
		
		public abstract T transUnLimitedToLimited( T src );
		
		public abstract T transLimitedToUnLimited( T src );
		

		public static SmoothLimitedRange<T> create( T rangeBottom,T rangeTop, T overLimitMarginBottom,T overLimitMarginTop ){
			if( typeof(T) == typeof( int ) ) {
				// The cast through object lets the generic T be unboxed to the concrete type that
				// typeof has just confirmed.
				return (SmoothLimitedRange<T>)(object)new SmoothLimitedRangeInt( (int)(object)rangeBottom, (int)(object)rangeTop, (int)(object)overLimitMarginBottom, (int)(object)overLimitMarginTop );
			}else if( typeof(T) == typeof( float ) ) {
				return (SmoothLimitedRange<T>)(object)new SmoothLimitedRangeFloat( (float)(object)rangeBottom, (float)(object)rangeTop, (float)(object)overLimitMarginBottom, (float)(object)overLimitMarginTop );
			}else if( typeof(T) == typeof( double ) ) {
				return (SmoothLimitedRange<T>)(object)new SmoothLimitedRangeDouble( (double)(object)rangeBottom, (double)(object)rangeTop, (double)(object)overLimitMarginBottom, (double)(object)overLimitMarginTop );
			}else if( typeof(T) == typeof( Vector2 ) ) {
				return (SmoothLimitedRange<T>)(object)new SmoothLimitedRangeVector2( (Vector2)(object)rangeBottom, (Vector2)(object)rangeTop, (Vector2)(object)overLimitMarginBottom, (Vector2)(object)overLimitMarginTop );
			}else if( typeof(T) == typeof( Vector3 ) ) {
				return (SmoothLimitedRange<T>)(object)new SmoothLimitedRangeVector3( (Vector3)(object)rangeBottom, (Vector3)(object)rangeTop, (Vector3)(object)overLimitMarginBottom, (Vector3)(object)overLimitMarginTop );
			}
			// Any T not listed above throws, so a new type needs both a subclass and a branch
			// here.
			throw new System.SystemException( "定義されていない型です。定義を追加してください。" );
		}
	}
}
