/*
 * Exposes a serialized BezierSpline2D asset through a read-only property.
 */
using UnityEngine;

namespace Shooting {
	public class SplineAdjustor2D : MonoBehaviour {


		[SerializeField]
		private BezierSpline2D spline2D_ = null;

		public BezierSpline2D spline2D {
			get {
				return spline2D_;
			}
		}
	}
}
