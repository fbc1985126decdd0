/*
 * A selection button that passes the chosen index to onChanged and, on each visual refresh,
 * activates only the obj_ entry whose index equals the selected index.
 */
using System;

using UnityEngine;

using UI;

namespace Pages.Frame.ArmamentTop.SubPages.CharaList {
	public sealed class ChangeBtn : Common.UI.SelectBtnBase {
		
		public void setup(int mode, Action<int> onChanged) {
			this.setupCore(mode, (int i) => {
				onChanged(i);
			});
		}

		protected override void refreshVis() {
			base.refreshVis();
			for (int i = 0; i < this.obj_.Length; i++) {
				this.obj_[i].SetActive(i == this.selIndex_);
			}
		}

		[SerializeField]
		private GameObject[] obj_ = null;
	}
}
