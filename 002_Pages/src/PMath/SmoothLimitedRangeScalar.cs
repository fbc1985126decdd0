/*
 * Fixes the type parameter of SmoothLimitedRangeScalar to int, float and double, so each kind can
 * be built without generic syntax. Each constructor passes the range ends and the two over-limit
 * margins through to the base unchanged.
 */
using UnityEngine;

namespace PMath {
	public sealed class SmoothLimitedRangeInt : SmoothLimitedRangeScalar<int> {
		public SmoothLimitedRangeInt(int rangeBottom, int rangeTop, int overLimitMarginBottom, int overLimitMarginTop) : 
			base(rangeBottom, rangeTop, overLimitMarginBottom, overLimitMarginTop) {}
	}

	public sealed class SmoothLimitedRangeFloat : SmoothLimitedRangeScalar<float> {
		public SmoothLimitedRangeFloat(float rangeBottom, float rangeTop, float overLimitMarginBottom, float overLimitMarginTop) : 
			base(rangeBottom, rangeTop, overLimitMarginBottom, overLimitMarginTop) {}
	}

	public sealed class SmoothLimitedRangeDouble : SmoothLimitedRangeScalar<double> {
		public SmoothLimitedRangeDouble(double rangeBottom, double rangeTop, double overLimitMarginBottom, double overLimitMarginTop) : 
			base(rangeBottom, rangeTop, overLimitMarginBottom, overLimitMarginTop) {}
	}
}
