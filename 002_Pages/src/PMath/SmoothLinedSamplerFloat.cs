/*
 * Supplies the addition and scaling that the generic sampler needs for float, int, Vector2 and
 * Vector3, using each type's own operators.
 */
using UnityEngine;

namespace PMath {
	public sealed class SmoothLinedSamplerFloat : SmoothLinedSampler<float> {
		public SmoothLinedSamplerFloat(int sampleNumMax) : base(sampleNumMax) {}

		protected override float sum (float lhs, float rhs){
			return lhs + rhs;
		}
		
		protected override float scalarMultiple (float lhs, float rhs){
			return lhs * rhs;
		}
	}

	public sealed class SmoothLinedSamplerInt : SmoothLinedSampler<int> {
		public SmoothLinedSamplerInt(int sampleNumMax) : base(sampleNumMax) {}

		protected override int sum (int lhs, int rhs){
			return lhs + rhs;
		}
		
		/// <summary>
		/// The product is computed in float and cast back to int, which truncates toward zero. For
		/// example, 7 scaled by 0.5 gives 3, and -7 gives -3, so scaled integer samples lose their
		/// fractions.
		/// </summary>
		protected override int scalarMultiple (int lhs, float rhs){
			return (int)(lhs * rhs);
		}
	}

	public sealed class SmoothLinedSamplerVector2 : SmoothLinedSampler<Vector2> {
		public SmoothLinedSamplerVector2(int sampleNumMax) : base(sampleNumMax) {}

		protected override Vector2 sum (Vector2 lhs, Vector2 rhs){
			return lhs + rhs;
		}
		
		protected override Vector2 scalarMultiple (Vector2 lhs, float rhs){
			return lhs * rhs;
		}
	}

	public sealed class SmoothLinedSamplerVector3 : SmoothLinedSampler<Vector3> {
		public SmoothLinedSamplerVector3(int sampleNumMax) : base(sampleNumMax) {}

		protected override Vector3 sum (Vector3 lhs, Vector3 rhs){
			return lhs + rhs;
		}
		
		protected override Vector3 scalarMultiple (Vector3 lhs, float rhs){
			return lhs * rhs;
		}
	}
}
