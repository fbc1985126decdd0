using UnityEngine;

namespace PMath
{
	/// <summary>
	/// A position in a soft-limited range: shifts move it through the range's rubber band; with
	/// calcSpeed it also glides on its speed, which decays by the half-life, and once outside it
	/// eases back to the nearest inside value over clampSnapEaseTimeLength.
	/// </summary>
	public class SmoothLimitedRangeMovableScalar<T> : SmoothLimitedRangeMovable<T>
	{
		float snapTweenElapsedTime_;

		public SmoothLimitedRangeMovableScalar(T rangeBottom, T rangeTop, T overLimitMarginBottom, T overLimitMarginTop,
		                                       float shiftSpeedHalfLife = 0.2f, float clampSnapEaseTimeLength = 1.0f)
			: base(rangeBottom, rangeTop, overLimitMarginBottom, overLimitMarginTop, shiftSpeedHalfLife, clampSnapEaseTimeLength)
		{
		}

		public override void update(float deltaT, T shiftPosValue = default(T), bool calcSpeed = true)
		{
			T moved;
			IsInside = Range.calc(pos, shiftPosValue, out moved);
			pos = moved;
			if (!calcSpeed)
			{
				return;
			}

			IsInside = Range.calc(pos, opr_g.MultFloat(speed_, deltaT), out moved);
			pos = moved;
			speed_ = opr_g.MultFloat(speed_, Statics.calcRateByHalfLife(shiftSpeedHalfLife, deltaT));

			if (IsInside)
			{
				snapTweenElapsedTime_ = 0f;
				return;
			}
			// Outside: the glide stops and the position eases back in.
			speed_ = default(T);
			snapTweenElapsedTime_ += deltaT;
			float rate = clampSnapEaseTimeLength <= 0f ? 1f : Mathf.Clamp01(snapTweenElapsedTime_ / clampSnapEaseTimeLength);
			var nearest = Range.getNearestInsideValue(pos);
			pos = opr_g.Add(pos, opr_g.MultFloat(opr_g.Minus(nearest, pos), NTweener.easeOutQuad(0f, 1f, rate)));
			IsInside = Range.isInside(pos);
		}

		protected override void resetSnapTweenElapsedTime()
		{
			snapTweenElapsedTime_ = 0f;
		}
	}

	public sealed class SmoothLimitedRangeMovableVector2 : SmoothLimitedRangeMovableScalar<Vector2>
	{
		public SmoothLimitedRangeMovableVector2(Vector2 rangeBottom, Vector2 rangeTop, Vector2 overLimitMarginBottom, Vector2 overLimitMarginTop,
		                                        float shiftSpeedHalfLife = 0.2f, float clampSnapEaseTimeLength = 1.0f)
			: base(rangeBottom, rangeTop, overLimitMarginBottom, overLimitMarginTop, shiftSpeedHalfLife, clampSnapEaseTimeLength)
		{
		}
	}

	public sealed class SmoothLimitedRangeMovableVector3 : SmoothLimitedRangeMovableScalar<Vector3>
	{
		public SmoothLimitedRangeMovableVector3(Vector3 rangeBottom, Vector3 rangeTop, Vector3 overLimitMarginBottom, Vector3 overLimitMarginTop,
		                                        float shiftSpeedHalfLife = 0.2f, float clampSnapEaseTimeLength = 1.0f)
			: base(rangeBottom, rangeTop, overLimitMarginBottom, overLimitMarginTop, shiftSpeedHalfLife, clampSnapEaseTimeLength)
		{
		}
	}
}
