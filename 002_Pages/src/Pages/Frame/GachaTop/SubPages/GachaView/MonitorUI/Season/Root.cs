/*
 * Season variant of the monitor: shows the current pickup's prize name with its character name and
 * rarity marks, plus a row of face icons for every pickup with the current character focused. show
 * sets the focus on every call, rebuilds the name label only when the pickup catalog id changes,
 * and rebuilds the icons only when the base show returns true. update runs the base first and then
 * the icons.
 */
using System.Linq;
using UnityEngine;


namespace Pages.Frame.GachaTop.SubPages.GachaView.MonitorUI.Season {
	[AddComponentMenu("Pages/Frame/GachaTop/SubPages/GachaView/MonitorUI/Season")]
	public sealed class Root : Base {
		#region Inner-coded fields (editor or runtime).
		[SerializeField]
		private UI.UITextEx przNameLbl_;


		[SerializeField]
		private GameObject[] przRarityMark_;


		[SerializeField]
		private FaceIconsRoot faceIcons_;
		#endregion
		
		#region inner private fields.
		UserData.Chara chara_;
		
		uint prizeId_;

		uint lastPrzId_;
		#endregion
		
		#region Public functions.
		public override void setup(
			SubPages.GachaView.CategoryRoot.Base parent,
			TexClusterForImage.ManagerRoot texMngr
		) {
			base.setup(parent, texMngr);
			
			// The label and rarity marks stay hidden until a pickup is shown.
			this.setPrzNameLabel(null);

			this.faceIcons_.setup(texMngr);
		}
		
		public override bool show(GachaManager gm) {
			var info = gm.CurGacha;

			this.prizeId_ = info.getCurPickup().catId;
			this.chara_ = info.getCurPickup().movieChara;
			this.faceIcons_.focusActId = this.chara_.ActressId;
			if (this.lastPrzId_ != this.prizeId_) {
				this.lastPrzId_ = this.prizeId_;

				var pickup = info.getCurPickup();
				this.setPrzNameLabel(pickup);
			}

			var ret = base.show(gm);
			if (ret) {
				var usrSt = UserStatus.Instance;
				this.faceIcons_.show(
					gm.CurGacha.pickupList.Select((i) => i.movieChara.ActressId).ToArray(),
					gm.CurGacha.pickupList.Select((i) => usrSt.getResourceCount(i.catId) == 1L).ToArray()
				);
			}

			return ret;
		}

		public override void update(float dt) {
			base.update(dt);

			this.faceIcons_.update(dt);
		}
		#endregion
		
		#region Inner functions.
		/// <summary>
		/// Background taps do nothing in this variant.
		/// </summary>
		protected override void onTappedBg() {}

		private void setPrzNameLabel(GachaManager.GachaInfo.Pickup pickup) {
			if (pickup == null) {
				this.przNameLbl_.gameObject.SetActive(false);

				for (int i = 0; i < this.przRarityMark_.Length; ++i) {
					this.przRarityMark_[i].SetActive(false);
				}
			} else {
				this.przNameLbl_.gameObject.SetActive(true);

				var catalog = CatalogTableAccessor.Instance;
				var catalogData = catalog.get(pickup.catId);

				this.przNameLbl_.text = string.Format(
					Configs.getMessageStr("P_GCH_MSG_TOP_CR_SSN_PU_NAME"),
					Configs.getMessageStr(catalogData.getName()),
					Configs.getMessageStr(ActressTableAccessor.Instance.getName(pickup.movieChara.ActressId))
				);

				for (int i = 0; i < this.przRarityMark_.Length; ++i) {
					this.przRarityMark_[i].SetActive(i < catalogData.rarity);
				}
			}
		}
		#endregion
	}


}
