/*
 * A two-dimensional limited range built from one SmoothLimitedRangeFloat per axis, with the axes
 * handled independently. Each property getter builds a new Vector2 from the two axis values, and
 * each setter splits the vector across the axes. Because Vector2 is a struct, changing a vector
 * returned by a getter leaves the range unchanged, so assign the whole vector back.
 */
using UnityEngine;

namespace PMath {
	public sealed class SmoothLimitedRangeVector2 : SmoothLimitedRange<Vector2> {

		private SmoothLimitedRangeFloat x_, y_;

		public SmoothLimitedRangeVector2(Vector2 rangeBottom, Vector2 rangeTop, Vector2 overLimitMarginBottom, Vector2 overLimitMarginTop) {
			x_ = new SmoothLimitedRangeFloat(rangeBottom.x, rangeTop.x, overLimitMarginBottom.x, overLimitMarginTop.x);
			y_ = new SmoothLimitedRangeFloat(rangeBottom.y, rangeTop.y, overLimitMarginBottom.y, overLimitMarginTop.y);
		}

		override public Vector2 RangeBottom{
			get {
				return new Vector2(x_.RangeBottom, y_.RangeBottom);
			}
			set{
				x_.RangeBottom = value.x;
				y_.RangeBottom = value.y;
			}
		}

		override public Vector2 RangeTop{
			get {
				return new Vector2(x_.RangeTop, y_.RangeTop);
			}
			set{
				x_.RangeTop = value.x;
				y_.RangeTop = value.y;
			}
		}
		
		override public Vector2 OverLimitMarginBottom{
			get {
				return new Vector2(x_.OverLimitMarginBottom, y_.OverLimitMarginBottom);
			}
			set{
				x_.OverLimitMarginBottom = value.x;
				y_.OverLimitMarginBottom = value.y;
			}
		}
		
		override public Vector2 OverLimitMarginTop{
			get {
				return new Vector2(x_.OverLimitMarginTop, y_.OverLimitMarginTop);
			}
			set{
				x_.OverLimitMarginTop = value.x;
				y_.OverLimitMarginTop = value.y;
			}
		}
		
		/// <summary>
		/// This returns the axis object itself, so changes made through it change this range too.
		/// </summary>
		public SmoothLimitedRangeFloat RangeX{
			get {
				return x_;
			}
		}


		public SmoothLimitedRangeFloat RangeY{
			get {
				return y_;
			}
		}

		/// <summary>
		/// The value is inside only when both axes accept their component, and the check stops at x
		/// if x is outside.
		/// </summary>
		override public bool isInside(Vector2 value) {
			return x_.isInside(value.x) && y_.isInside(value.y); 
		}

		public bool isInsideX(float value) {
			return x_.isInside(value);
		}
		
		public bool isInsideY(float value) {
			return y_.isInside(value);
		}

		/// <summary>
		/// Each component is mapped on its own axis, so a point can be limited on x while y passes
		/// through as it is.
		/// </summary>
		override public Vector2 transUnLimitedToLimited(Vector2 src) {
			return new Vector2(x_.transUnLimitedToLimited(src.x), y_.transUnLimitedToLimited(src.y));
		}
		
		override public Vector2 transLimitedToUnLimited(Vector2 src) {
			return new Vector2(x_.transLimitedToUnLimited(src.x), y_.transLimitedToUnLimited(src.y));
		}
	}
}
