/*
 * Keeps a position of type T that moves inside a limited range with soft margins past its ends.
 * Subclasses supply the motion through update and the snap-back timing through
 * resetSnapTweenElapsedTime. The static create picks the concrete subclass from T, and it builds
 * the matching SmoothLimitedRange through SmoothLimitedRange.create.
 */
using System;
using UnityEngine;

namespace PMath {
	public abstract class SmoothLimitedRangeMovable<T> {
		public T pos;
		public float shiftSpeedHalfLife;
		public float clampSnapEaseTimeLength;

		protected static NumericalOperators<T> opr_g = NumericalOperators<T>.Instance;
		
		public SmoothLimitedRangeMovable (T rangeBottom, T rangeTop, T overLimitMarginBottom, T overLimitMarginTop, 
		                                  float shiftSpeedHalfLife = 0.2f, float clampSnapEaseTimeLength = 1.0f) {
			// The position starts at the bottom of the range, so IsInside can start out true.
			pos = rangeBottom;
			this.shiftSpeedHalfLife = shiftSpeedHalfLife;
			this.clampSnapEaseTimeLength = clampSnapEaseTimeLength;

			Range = SmoothLimitedRange<T>.create(rangeBottom, rangeTop, overLimitMarginBottom, overLimitMarginTop);

			IsInside = true;
		}
		
		public abstract void update(float deltaT, T shiftPosValue = default(T), bool calcSpeed = true);
		
		/// <summary>
		/// The backing field for Speed; subclasses may write it directly, and doing so does not
		/// reset the snap tween the way the setter does.
		/// </summary>
		protected T speed_ = default(T);
		
		public T Speed{
			get {
				return speed_;
			}
			set {
				speed_ = value;
				// Setting a speed restarts the snap ease, so a fresh push is not cut short by time
				// that built up before it.
				resetSnapTweenElapsedTime();
			}
		}
		
		public SmoothLimitedRange<T> Range {
			get; private set;
		}


		public bool IsInside {
			get; protected set;
		}

		protected abstract void resetSnapTweenElapsedTime ();
		
		public static SmoothLimitedRangeMovable<T> create(T rangeBottom, T rangeTop, T overLimitMarginBottom, T overLimitMarginTop, float shiftSpeedHalfLife = 0.5f, float clampSnapEaseTimeLength = 1.0f) {
			Type ty = typeof(T);
			
			if (ty == typeof(int) || ty == typeof(float) || ty == typeof(double)){
				// Scalar types need no cast because the scalar subclass is itself generic over T.
				return new SmoothLimitedRangeMovableScalar<T>(rangeBottom, rangeTop, overLimitMarginBottom, overLimitMarginTop, shiftSpeedHalfLife, clampSnapEaseTimeLength);
			} 
			else if (ty == typeof(Vector2)) {
				// T cannot be converted straight to a concrete type, so each value is boxed to
				// object and then unboxed, and the result goes back the same way.
				return (SmoothLimitedRangeMovable<T>)(object)new SmoothLimitedRangeMovableVector2(
					(Vector2)(object)rangeBottom, (Vector2)(object)rangeTop, (Vector2)(object)overLimitMarginBottom, (Vector2)(object)overLimitMarginTop, shiftSpeedHalfLife, clampSnapEaseTimeLength);
			}
			else if (ty == typeof(Vector3)) {
				return (SmoothLimitedRangeMovable<T>)(object)new SmoothLimitedRangeMovableVector3(
					(Vector3)(object)rangeBottom, (Vector3)(object)rangeTop, (Vector3)(object)overLimitMarginBottom, (Vector3)(object)overLimitMarginTop, shiftSpeedHalfLife, clampSnapEaseTimeLength);
			}
			else {
				// Any T other than int, float, double, Vector2 or Vector3 ends here at run time.
				throw new SystemException("定義されていない型です。定義を追加してください。");
			}
		}
	}
}
