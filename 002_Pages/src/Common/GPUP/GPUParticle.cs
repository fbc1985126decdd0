using UnityEngine;

namespace Common.GPUP
{
	/// <summary>
	/// A GPU-driven particle set (weather, scenario stage effects): its emitters are the child objects, switched on
	/// all together or by index bits.
	/// </summary>
	public class GPUParticle : MonoBehaviour
	{
		[SerializeField] GameObject[] emitters_ = null;

		public void setup(bool isActive)
		{
			if (emitters_ == null || emitters_.Length == 0)
			{
				emitters_ = new GameObject[transform.childCount];
				for (int i = 0; i < emitters_.Length; i++) emitters_[i] = transform.GetChild(i).gameObject;
			}
			activate(isActive);
		}

		public void activate(bool isActive)
		{
			activate(isActive ? -1 : 0);
		}

		/// <summary>Emitter i runs when bit i of indexBit is set.</summary>
		public void activate(int indexBit)
		{
			if (emitters_ == null) return;
			for (int i = 0; i < emitters_.Length; i++)
			{
				if (emitters_[i] != null) emitters_[i].SetActive(i < 32 && (indexBit & (1 << i)) != 0);
			}
		}
	}
}
