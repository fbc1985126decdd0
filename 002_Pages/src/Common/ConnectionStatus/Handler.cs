using UnityEngine;

namespace Common
{
	public static partial class ConnectionStatus
	{
		/// <summary>
		/// One member's connection: lights the level (0-3) of the stability Synchronizer2 measures for the room slot.
		/// </summary>
		public sealed class Handler : MonoBehaviour
		{
			[SerializeField] GameObject[] levels_ = null;

			int slot_;

			/// <summary>slot: the room slot, starting at 1.</summary>
			public void setup(int slot)
			{
				slot_ = slot;
				refresh();
			}

			void Update()
			{
				refresh();
			}

			void refresh()
			{
				if (levels_ == null) return;
				int stability = Synchronizer2.Instance?.getNetworkStability(slot_) ?? 0;
				for (int i = 0; i < levels_.Length; i++)
				{
					if (levels_[i] != null) levels_[i].SetActive(i == stability);
				}
			}
		}
	}
}
