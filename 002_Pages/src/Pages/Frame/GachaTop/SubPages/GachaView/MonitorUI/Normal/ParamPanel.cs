/*
 * Shows the picked-up character's name, voice actor, rarity stars, cycling flavor text, good
 * attribute and weapon icons and special skill. show rebuilds the flavor text cache only when the
 * gacha info differs from the last one, and redraws the labels only when the pickup catalog id
 * changes, so it can be called every frame. update ticks the flavor line, writes visible into the
 * animator's IsOpen bool and restarts the flavor text when the panel turns visible. setup must run
 * first to create the flavor line.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pages.Frame.GachaTop.SubPages.GachaView.MonitorUI.Normal {

	[AddComponentMenu("Pages/Frame/GachaTop/SubPages/GachaView/MonitorUI/Normal/ParamPanel")]
	public sealed class ParamPanel : MonoBehaviourEx {


		public bool visible;


		[SerializeField]
		private float prmBlkSftT_ = 2.0f;


		[SerializeField]
		private float prmBlkSftSepT_ = 0.1f;


		[SerializeField]
		private Animator anim_;


		[SerializeField]
		private GameObject[] rarityStars_;


		[SerializeField]
		private Common.CatalogName.Handler nameLbl_;


		[SerializeField]
		private UI.UITextEx cvLbl_;


		/// <summary>
		/// When set, this message is a format string that receives the voice actor name as {0};
		/// when empty the name is shown on its own.
		/// </summary>
		[SerializeField]
		private string cvMessageTableName_ = "GACHA_MSG_CV_NAME";


		[SerializeField]
		private UI.UITextEx flavorLbl_;


		[SerializeField]
		private Common.AttrIcon.Handler goodAttrIcon_;


		[SerializeField]
		private Common.StrongWeapon.Handler goodWepIcon_;


		[SerializeField]
		private TexClusterForImage.ImageWithTexCluster sklIcon_;


		[SerializeField]
		private UI.UITextEx sklLbl_;


		[SerializeField]
		private OnePrmBlock[] prmBlocks_;

		// Animator parameters.
		private static int animNameHashIsOpen_g;
		private static int animNameHashOpenShot_g;


		#region In-script details.

		/// <summary>
		/// Flavor lines per catalog id, holding only the current gacha's pickup prizes, each
		/// message split on newlines.
		/// </summary>
		private Dictionary<uint, string[]> flavorTxtCache_ = new Dictionary<uint, string[]>();


		private bool lastVis_;


		private GachaManager.GachaInfo lastGacha_;


		private uint lastCatId_;


		private FlavorTxtLine flavorTxtLine_;

		#endregion


		#region Public functions.

		public void setup(TexClusterForImage.ManagerRoot texMngr) {
			this.flavorTxtLine_ = new FlavorTxtLine(this.flavorLbl_);
			this.nameLbl_.setup(texMngr);
			this.sklIcon_.setup(texMngr);
		}

		public void show(
			GachaManager.GachaInfo info,
			GachaManager.GachaInfo.Pickup pickup
		) {
			var messageAccessor = MessageTableAccessor.Instance;

			// Check the gacha info.
			if (this.lastGacha_ != info) {
				this.lastGacha_ = info;
				var groupTableAccessor = Gacha_GroupTableAccessor.Instance;
				this.flavorTxtCache_.Clear();
				var prizeAccessor = new Gacha3_PrizeTableAccessor(
					groupTableAccessor.getPrize(info.id)
				);
				// Only pickup prizes are cached; each must have a distinct catalog id, as
				// Dictionary.Add throws on a duplicate key.
				foreach (uint eachPrzHash in prizeAccessor.HashKeys) {
					if (!prizeAccessor.getPickup(eachPrzHash)) {
						continue;
					}

					this.flavorTxtCache_.Add(
						prizeAccessor.getCatalogId(eachPrzHash),
						messageAccessor.getMessage(prizeAccessor.getFlavorText(eachPrzHash)).Split('\n')
					);
				}
				prizeAccessor.Dispose();
			}

			// Check the pickup info.
			if (this.lastCatId_ != pickup.catId) {
				this.lastCatId_ = pickup.catId;
				// Set accessors.
				var definesAccessor = DefinesTableAccessor.Instance;
				var catalogAccessor = CatalogTableAccessor.Instance;
				var charaAccessor = Chara_BaseTableAccessor.Instance;
				var actressAccessor = ActressTableAccessor.Instance;
				var exActressAccessor = Ex_ActressTableAccessor.Instance;
				var skillActAccessor = SkillactiveTableAccessor.Instance;
				var voiceAccessor = Voice_Actor_ListTableAccessor.Instance;

				var movieChara = pickup.movieChara;
				CatalogTableAccessor.Line prizeCatalogRow = catalogAccessor.get(movieChara.Id);
				this.nameLbl_.setName(movieChara.Id);

				{
					var cvName = messageAccessor.getMessage(
						voiceAccessor.getName(exActressAccessor.getCvId(movieChara.ExActressId))
					);
					this.cvLbl_.text = !string.IsNullOrEmpty(this.cvMessageTableName_) ?
						string.Format(messageAccessor.getMessage(this.cvMessageTableName_), cvName) :
						cvName;
				}

				var lvData = UserData.Chara.getBaseParamFromLevel(
					movieChara,
					movieChara.Id,
					charaAccessor.getMaxLv(movieChara.Id),
					0,
					0L,
					null
				);

				// Stars below the rarity are shown: rarity 3 lights indices 0, 1 and 2.
				for (int i = 0; i < this.rarityStars_.Length; ++i) {
					this.rarityStars_[i].SetActive(i < prizeCatalogRow.rarity);
				}

				// Show flavor text.
				string[] flavorTxt;
				if (this.flavorTxtCache_.TryGetValue(pickup.catId, out flavorTxt)) {
					this.flavorTxtLine_.reset(flavorTxt);
				} else {
					Diagnostics.Error.warn(
						"flavor text is not found:cId=" + catalogAccessor.getKeyFromHash(pickup.catId)
						+ ", gId=" + info.id
					);
					// A single empty line keeps the flavor line cycling with blank text instead of
					// clearing it.
					this.flavorTxtLine_.reset(new string[]{ string.Empty });
				}

				// Set an icon of the "goodAttr" parameter.
				byte wType = charaAccessor.getGoodAttr(movieChara.Id);
				// A value of 0 maps to -1; others are shifted down by 4, so 5 becomes index 1.
				this.goodAttrIcon_.setIdx(wType != 0 ? wType - 4 : -1);

				// Set icons of the "goodSWeapon" and "goodLWeapon" parameter.
				byte lTypeWeapon = charaAccessor.getGoodLWeapon(movieChara.Id);
				byte sTypeWeapon = charaAccessor.getGoodSWeapon(movieChara.Id);
				// Both weapon types are shifted down by one, so 1 becomes index 0 and 0 becomes
				// -1.
				this.goodWepIcon_.setIcon(lTypeWeapon - 1, sTypeWeapon - 1);

				// Show a skill icon.
				string skIconName = skillActAccessor.getIcon(movieChara.SpSklId);
				this.sklIcon_.load(skIconName, skIconName);

				// Show the name of this skill.
				this.sklLbl_.text = messageAccessor.getMessage(skillActAccessor.getName(movieChara.SpSklId));
			}
		}

		public void update(float dt) {
			this.flavorTxtLine_.update(dt);

			checkAnimHash();

			this.anim_.SetBool(animNameHashIsOpen_g, this.visible);

			// Only on the frame the panel turns visible does the flavor text restart from its
			// first line; null keeps the cached lines.
			if (this.lastVis_ != this.visible) {
				this.lastVis_ = this.visible;
				if (this.visible) {
					this.flavorTxtLine_.reset(null);
				}
			}
		}

		public void openShot() {
			checkAnimHash();
			this.anim_.SetTrigger(animNameHashOpenShot_g);
		}

		#endregion

		
		/// <summary>
		/// A zero hash marks the pair as not yet computed; both are filled together and shared by
		/// every instance.
		/// </summary>
		private static void checkAnimHash() {
			if (animNameHashIsOpen_g == 0) {
				animNameHashIsOpen_g = Animator.StringToHash("IsOpen");
				animNameHashOpenShot_g = Animator.StringToHash("OpenShot");
			}
		}


		#region Inner classes.

		/// <summary>
		/// Each line slides in from -sizeX_ to the start x over 0.5 s, holds until T2, slides out
		/// to sizeX_ by T3, then the next line takes its place.
		/// </summary>
		private class FlavorTxtLine : TxtLineBase {
			private const float T1 = 0.5f;
			const float T2 = 3.1f;
			const float T3 = 3.7f;

			public FlavorTxtLine(UI.UITextEx label) : base(label) {}

			public override void update(float dt) {
				base.update(dt);
				if (this.texts_ == null) {
					return;
				}

				float x;
				if (this.t_ < 0.5f) {
					x = PMath.NTweener.easeOutQuint(-this.sizeX_, this.pos0_.x, this.t_ / 0.5f);
				} else if (this.t_ < T2) {
					x = this.pos0_.x;
				} else if (this.t_ < T3) {
					x = PMath.NTweener.easeInQuint(this.pos0_.x, this.sizeX_, (this.t_ - T2) / (T3 - T2));
				} else {
					// Past T3 the timer restarts and the index wraps, so three lines run 0, 1, 2,
					// 0; update(0) puts the new line at the slide-in start at once.
					this.t_ = 0.0f;
					this.index_ = (this.index_ + 1) % this.texts_.Length;
					this.label_.text = this.texts_[this.index_];
					this.update(0.0f);
					return;
				}

				// Update position.
				this.label_.rectTransform.anchoredPosition = new Vector2(x, this.pos0_.y);
			}
		}

		#endregion
	}

}
