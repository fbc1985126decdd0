using UnityEngine;

namespace Common
{
	/// <summary>
	/// The dots of the battle load progress: one more dot lights for each step counted, round and round.
	/// </summary>
	public sealed class ProgressDot : MonoBehaviour
	{
		[SerializeField] GameObject[] dots_ = null;

		int count_;

		public int Count
		{
			get { return count_; }
			set
			{
				count_ = value;
				if (dots_ == null || dots_.Length == 0) return;
				int lit = count_ % (dots_.Length + 1);
				for (int i = 0; i < dots_.Length; i++)
				{
					if (dots_[i] != null) dots_[i].SetActive(i < lit);
				}
			}
		}
	}
}
