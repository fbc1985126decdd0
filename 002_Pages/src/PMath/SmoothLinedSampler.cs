namespace PMath
{
	/// <summary>
	/// Keeps the last sampleNumMax samples and gives their average weighted along a line: the
	/// newest sample weighs sampleNum, the oldest 1. Subclasses give addition and scaling for T.
	/// </summary>
	public abstract class SmoothLinedSampler<T>
	{
		readonly T[] samples_;
		int head_;
		int count_;

		protected SmoothLinedSampler(int sampleNumMax)
		{
			samples_ = new T[System.Math.Max(1, sampleNumMax)];
		}

		protected abstract T sum(T lhs, T rhs);

		protected abstract T scalarMultiple(T lhs, float rhs);

		public void addSample(T sample)
		{
			samples_[head_] = sample;
			head_ = (head_ + 1) % samples_.Length;
			count_ = System.Math.Min(count_ + 1, samples_.Length);
		}

		/// <summary> Every slot holds value, as if it had been sampled sampleNumMax times. </summary>
		public void fill(T value)
		{
			for (int i = 0; i < samples_.Length; ++i)
			{
				samples_[i] = value;
			}
			count_ = samples_.Length;
		}

		public void removeAll()
		{
			head_ = 0;
			count_ = 0;
		}

		/// <summary> default(T) with no sample. </summary>
		public T Average
		{
			get
			{
				if (count_ == 0)
				{
					return default(T);
				}
				T total = default(T);
				float weights = 0f;
				for (int i = 0; i < count_; ++i)
				{
					// i = 0 is the newest sample.
					var sample = samples_[(head_ - 1 - i + samples_.Length * 2) % samples_.Length];
					float w = count_ - i;
					total = i == 0 ? scalarMultiple(sample, w) : sum(total, scalarMultiple(sample, w));
					weights += w;
				}
				return scalarMultiple(total, 1f / weights);
			}
		}
	}
}
