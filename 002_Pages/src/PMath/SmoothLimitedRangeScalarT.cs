namespace PMath
{
	/// <summary>
	/// Range of one number with soft margins: inside RangeBottom..RangeTop a value maps to itself;
	/// beyond an end, an unlimited overshoot u maps to m*u/(m+u), which nears the margin m but never
	/// reaches it (a rubber band).
	/// </summary>
	public abstract class SmoothLimitedRangeScalar<T> : SmoothLimitedRange<T>
	{
		public override T RangeBottom { get; set; }
		public override T RangeTop { get; set; }
		public override T OverLimitMarginBottom { get; set; }
		public override T OverLimitMarginTop { get; set; }

		protected SmoothLimitedRangeScalar(T rangeBottom, T rangeTop, T overLimitMarginBottom, T overLimitMarginTop)
		{
			RangeBottom = rangeBottom;
			RangeTop = rangeTop;
			OverLimitMarginBottom = overLimitMarginBottom;
			OverLimitMarginTop = overLimitMarginTop;
		}

		public override bool isInside(T value)
		{
			return opr_g.CompareTo(value, RangeBottom) >= 0 && opr_g.CompareTo(value, RangeTop) <= 0;
		}

		public override T transUnLimitedToLimited(T src)
		{
			return mapOvershoot(src, squash);
		}

		public override T transLimitedToUnLimited(T src)
		{
			return mapOvershoot(src, stretch);
		}

		// Applies map to the part of src beyond an end, with that end's margin.
		T mapOvershoot(T src, System.Func<T, T, T> map)
		{
			if (opr_g.CompareTo(src, RangeTop) > 0)
			{
				return opr_g.Add(RangeTop, map(opr_g.Minus(src, RangeTop), OverLimitMarginTop));
			}
			if (opr_g.CompareTo(src, RangeBottom) < 0)
			{
				return opr_g.Minus(RangeBottom, map(opr_g.Minus(RangeBottom, src), OverLimitMarginBottom));
			}
			return src;
		}

		static T squash(T over, T margin)
		{
			var zero = opr_g.CreateFromInt(0);
			if (opr_g.CompareTo(margin, zero) <= 0)
			{
				return zero;
			}
			return opr_g.Div(opr_g.Mult(margin, over), opr_g.Add(margin, over));
		}

		// Inverse of squash; a value at or past the margin stands for an overshoot of 1000 margins.
		static T stretch(T limited, T margin)
		{
			var zero = opr_g.CreateFromInt(0);
			if (opr_g.CompareTo(margin, zero) <= 0)
			{
				return zero;
			}
			var rest = opr_g.Minus(margin, limited);
			if (opr_g.CompareTo(rest, zero) <= 0)
			{
				return opr_g.MultInt(margin, 1000);
			}
			return opr_g.Div(opr_g.Mult(margin, limited), rest);
		}
	}
}
