/*
 * Monitor panel for accessory pickups. show reads the current pickup's catalog id and character,
 * rewrites the name label and rarity marks only when the catalog id changes, and then lets the
 * base show handle the time sale display. Tapping the background opens the item detail window for
 * that id. setup starts with the label and the marks hidden.
 */
#pragma warning disable 1591

namespace Pages.Frame.GachaTop.SubPages.GachaView.MonitorUI.Acs
{
	[UnityEngine.AddComponentMenu("Pages/Frame/GachaTop/SubPages/GachaView/MonitorUI/Acs")]
	public sealed class Root : Base
	{
		// ================================================================ cfgs
		// ---------------------------------------------------------------- acsNameLbl
		[UnityEngine.SerializeField]
		UI.UITextEx acsNameLbl_;

		// ---------------------------------------------------------------- acsRarityMark
		[UnityEngine.SerializeField]
		UnityEngine.GameObject[] acsRarityMark_;

		// ================================================================ vars
		private UserData.Chara chara_;
		/// <summary>
		/// Zero means no accessory, and background taps are then ignored.
		/// </summary>
		private uint acsId_;

		/// <summary>
		/// Starts at 0, so the first pickup with a non-zero catalog id refreshes the label; a
		/// pickup with id 0 leaves it hidden.
		/// </summary>
		private uint lastAcsId_ = 0;

		// ================================================================ impl

        // ================================
        // override
        // ================================
		public override void setup(
			Pages.Frame.GachaTop.SubPages.GachaView.CategoryRoot.Base parent,
			TexClusterForImage.ManagerRoot                          texMngr)
		{
            base.setup(parent, texMngr);
			// Passing null hides the name label and every rarity mark until a pickup arrives.
			setAcsNameLabel(null);
		}

		public override bool show(GachaManager gm)
		{
			var curInfo = gm.CurGacha;
			acsId_      = curInfo.getCurPickup().catId;
			chara_      = curInfo.getCurPickup().movieChara;

			// Only a change of catalog id triggers the table lookups and the label rewrite.
			if(lastAcsId_ != acsId_)
			{
                lastAcsId_ = acsId_;
				setAcsNameLabel(curInfo.getCurPickup());
			}

			// Returns the base result, which is true only when the current gacha entry changed.
			if(base.show(gm)) { return true; }

			return false;
		}

		public override void update(float dt)
		{
			base.update(dt);
		}

        protected override void onTappedBg()
        {
			// With no accessory id, there is nothing to show details for.
			if(acsId_ == 0) { return; }

            Common.ItemWin.ItemDetailWindow.create(
                FramePageController.WindowRoot,
                Game.TexManager,
				acsId_,
				null);
        }

		// ================================
		// (以下、private)
		// ================================

		private void setAcsNameLabel(GachaManager.GachaInfo.Pickup pickup)
		{
			if(pickup == null)
			{
				acsNameLbl_.gameObject.SetActive(false);

				// Hides every mark, whatever the array length.
				for(int i = 0; i < acsRarityMark_.Length; i++)
				{
					acsRarityMark_[i].SetActive(false);
				}
			}
			else
			{
				acsNameLbl_.gameObject.SetActive(true);

				var tbl_ = Singleton<CatalogTableAccessor>.Instance;
				var l = tbl_.get(pickup.catId);
				// The message takes the catalog name first and the actress name second, each
				// looked up as a message id.
				acsNameLbl_.text = string.Format(Configs.getMessageStr("P_GCH_MSG_TOP_CR_ACS_PU_NAME"),
					Configs.getMessageStr(l.getName()), //catName
					Configs.getMessageStr(Singleton<ActressTableAccessor>.Instance.getName(pickup.movieChara.ActressId)));

				for(int i = 0; i < acsRarityMark_.Length; i++)
				{
					// With rarity 3 and five marks, the first three are shown and the last two
					// hidden.
					acsRarityMark_[i].SetActive(i < l.rarity);
				}
			}
		}
	}
}
