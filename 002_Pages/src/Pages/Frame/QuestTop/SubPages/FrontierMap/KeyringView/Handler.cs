using System.Linq;
using UniRx;
using UnityEngine;
using UI;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.KeyringView
{
	/// <summary>
	/// The keys (map items) of the map and how many are owned: ownedKeyNum is what the server says, the labels show it once applied.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/KeyringView/Handler")]
	public sealed class Handler : MonoBehaviourEx
	{
		/// <summary>One a key index; the map table has six key columns.</summary>
		[System.Serializable]
		public class Slot
		{
			public GameObject root;
			public TexClusterForImage.ImageWithTexCluster icon;
			public UITextEx num;
		}

		[SerializeField] Slot[] slots_ = new Slot[0];

		long[] shownKeyNum_;

		/// <summary>Null until reset.</summary>
		public long[] ownedKeyNum;

		/// <summary>Keys with no name in the map table are hidden.</summary>
		public IObservable<Unit> reset(TexClusterForImage.ManagerRoot texMngr, uint mapId)
		{
			var tbl = Singleton<Frontier_MapTableAccessor>.Instance;
			for (int ix = 0; ix < slots_.Length; ix++) {
				var has = !string.IsNullOrEmpty(tbl.getKeyName(mapId, ix));
				slots_[ix].root.SetActive(has);
				if (!has) { continue; }
				var path = tbl.getKeyIcon(mapId, ix);
				slots_[ix].icon.setup(texMngr);
				slots_[ix].icon.load(path, path);
			}
			ownedKeyNum = new long[slots_.Length];
			shownKeyNum_ = new long[slots_.Length];
			return Observable.ReturnUnit();
		}

		/// <summary>Owned less shown, a key.</summary>
		public long[] getDeltaKeyNum()
		{
			return ownedKeyNum.Select((n, ix) => n - shownKeyNum_[ix]).ToArray();
		}

		public void apllyKeyNumVis(bool isImmediate)
		{
			for (int ix = 0; ix < slots_.Length; ix++) {
				shownKeyNum_[ix] = ownedKeyNum[ix];
				slots_[ix].num.text = shownKeyNum_[ix].ToString();
			}
		}

		public void update(float dt)
		{
		}
	}
}
