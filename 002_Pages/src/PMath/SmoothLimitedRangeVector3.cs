/*
 * A three-dimensional limited range built from one SmoothLimitedRangeFloat per axis, with no link
 * between axes. Each Vector3 property getter builds a new vector from the three axis values, and
 * each setter writes one component to each axis. The limit mappings and isInside work component by
 * component. RangeX, RangeY and RangeZ return the live axis objects, so changes made through them
 * reach this range.
 */
using UnityEngine;

namespace PMath {
	public sealed class SmoothLimitedRangeVector3 : SmoothLimitedRange<Vector3> {
		
		private SmoothLimitedRangeFloat x_, y_, z_;
		
		public SmoothLimitedRangeVector3(Vector3 rangeBottom, Vector3 rangeTop, Vector3 overLimitMarginBottom, Vector3 overLimitMarginTop) {
			x_ = new SmoothLimitedRangeFloat(rangeBottom.x, rangeTop.x, overLimitMarginBottom.x, overLimitMarginTop.x);
			y_ = new SmoothLimitedRangeFloat(rangeBottom.y, rangeTop.y, overLimitMarginBottom.y, overLimitMarginTop.y);
			z_ = new SmoothLimitedRangeFloat(rangeBottom.z, rangeTop.z, overLimitMarginBottom.z, overLimitMarginTop.z);
		}
		
		/// <summary>
		/// Vector3 is a struct, so editing one component of the value this returns leaves the range
		/// unchanged; read it, change it, then assign it back.
		/// </summary>
		override public Vector3 RangeBottom{
			get {
				return new Vector3(x_.RangeBottom, y_.RangeBottom, z_.RangeBottom);
			}
			set{
				x_.RangeBottom = value.x;
				y_.RangeBottom = value.y;
				z_.RangeBottom = value.z;
			}
		}
		
		override public Vector3 RangeTop{
			get {
				return new Vector3(x_.RangeTop, y_.RangeTop, z_.RangeTop);
			}
			set{
				x_.RangeTop = value.x;
				y_.RangeTop = value.y;
				z_.RangeTop = value.z;	
			}
		}
		
		override public Vector3 OverLimitMarginBottom{
			get {
				return new Vector3(x_.OverLimitMarginBottom, y_.OverLimitMarginBottom, z_.OverLimitMarginBottom);
			}
			set{
				x_.OverLimitMarginBottom = value.x;
				y_.OverLimitMarginBottom = value.y;
				z_.OverLimitMarginBottom = value.z;
			}
		}
		
		override public Vector3 OverLimitMarginTop{
			get {
				return new Vector3(x_.OverLimitMarginTop, y_.OverLimitMarginTop, z_.OverLimitMarginTop);
			}
			set{
				x_.OverLimitMarginTop = value.x;
				y_.OverLimitMarginTop = value.y;
				z_.OverLimitMarginTop = value.z;
			}
		}
		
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

		public SmoothLimitedRangeFloat RangeZ{
			get {
				return z_;
			}
		}
		
		/// <summary>
		/// All three components must be inside. Evaluation stops at the first axis that rejects its
		/// component.
		/// </summary>
		override public bool isInside(Vector3 value) {
			return x_.isInside(value.x) && y_.isInside(value.y) && z_.isInside(value.z); 
		}
		
		public bool isInsideX(float value) {
			return x_.isInside(value);
		}
		
		public bool isInsideY(float value) {
			return y_.isInside(value);
		}

		public bool isInsideZ(float value) {
			return z_.isInside(value);
		}
		
		/// <summary>
		/// Maps each component on its own axis. For example, if only z lies past its range, x and y
		/// come back unchanged and only z is limited.
		/// </summary>
		override public Vector3 transUnLimitedToLimited(Vector3 src) {
			return new Vector3(x_.transUnLimitedToLimited(src.x), y_.transUnLimitedToLimited(src.y), z_.transUnLimitedToLimited(src.z));
		}
		
		/// <summary>
		/// The inverse mapping, also applied per axis, so it only undoes transUnLimitedToLimited
		/// when every axis can invert its own mapping.
		/// </summary>
		override public Vector3 transLimitedToUnLimited(Vector3 src) {
			return new Vector3(x_.transLimitedToUnLimited(src.x), y_.transLimitedToUnLimited(src.y), z_.transLimitedToUnLimited(src.z));
		}
	}
}
