/*
 * Lets a sampler work on any T by taking its addition and scaling as delegates, which sum and
 * scalarMultiple call unchanged.
 */
using UnityEngine;

namespace PMath {
	public class SmoothLinedSamplerByRambda<T> : SmoothLinedSampler<T> {

		private System.Func<T,T,T> sumRambda_;
		private System.Func<T,float,T> scalarMultipleRambda_;

		public SmoothLinedSamplerByRambda(int sampleNumMax, System.Func<T,T,T> sumRambda, System.Func<T,float,T> scalarMultipleRambda) : base(sampleNumMax) {
			sumRambda_ = sumRambda;
			scalarMultipleRambda_ = scalarMultipleRambda;
		}

		protected override T sum (T lhs, T rhs){
			return sumRambda_(lhs, rhs);
		}
		
		protected override T scalarMultiple (T lhs, float rhs){
			return scalarMultipleRambda_(lhs, rhs);
		}
	}
}
