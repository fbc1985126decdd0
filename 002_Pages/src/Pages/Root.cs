/*
 * Normal variant of the monitor: passes the current pickup to the parameter and skill panels,
 * scrolls the gacha's news lines, and opens a character detail window on a background tap. update
 * copies the outer visibility flags into both panels. On the frame the door goes from closed to
 * open, it snaps the skill panel shut and fires the parameter panel's open shot before the base
 * update runs.
 */
using UnityEngine;

namespace Pages {
namespace Frame {
namespace GachaTop {
namespace SubPages {
namespace GachaView {
namespace MonitorUI {
namespace Normal {
	[AddComponentMenu("Pages/Frame/GachaTop/SubPages/GachaView/MonitorUI/Normal")]
	public sealed class Root : Base {


		#region Inner-coded fields (editor or runtime).

		[SerializeField]
		private SkillPanel skillPanel_;


		[SerializeField]
		private ParamPanel paramPanel_;


		[SerializeField]
		private UI.UITextEx newsLineText_;

		#endregion


		#region Instance public properties (outer control).

		public bool sklPanelVis;
		public bool prmPanelVis;

		#endregion


		#region inner private fields.

		UserData.Chara chara_;


		NewsTxtLine newsTxtLine_;

		#endregion


		#region Public functions.
		
		public override void setup(
			SubPages.GachaView.CategoryRoot.Base parent,
			TexClusterForImage.ManagerRoot texMngr
		) {
			base.setup(parent, texMngr);

			this.paramPanel_.setup(texMngr);

			this.newsTxtLine_ = new NewsTxtLine(this.newsLineText_);
		}
		
		public override bool show(GachaManager gm) {
			var info = gm.CurGacha;
			var pickup = info.getCurPickup();

			this.chara_ = pickup.movieChara;

			this.paramPanel_.show(info, pickup);
			this.skillPanel_.show(this.chara_);

			var ret = base.show(gm);

			// News lines restart only when the base show returns true.
			if (ret) {
				this.newsTxtLine_.reset(info.newsLines);
			}

			return ret;
		}

		public override void update(float dt) {
			this.skillPanel_.visible = this.sklPanelVis;
			this.skillPanel_.update();

			this.paramPanel_.visible = this.prmPanelVis;
			this.paramPanel_.update(dt);

			this.newsTxtLine_.update(dt);

			if (!this.lastDoorIsOpen_ && this.doorIsOpen) {
				this.skillPanel_.closeImmediate();
				this.paramPanel_.openShot();
			}

			base.update(dt);
		}

		#endregion


		#region Inner functions.

		protected override void onTappedBg() {
			if (this.chara_ != null) {
				Common.DetailWin.Chara.Body.create(
					FramePageController.WindowRoot,
					this.chara_
				);
			}
		}

		#endregion


		#region Inner classes.

		/// <summary>
		/// Each line waits CHARGE_T seconds in place, then scrolls left at SPEED units per second;
		/// t_ is reset only by reset, so later lines scroll without waiting.
		/// </summary>
		private class NewsTxtLine : TxtLineBase {
			private const float CHARGE_T = 2.5f;

			private const float SPEED = 150.0f;

			float posX_;

			public NewsTxtLine(UI.UITextEx label) : base(label) {}

			public override void reset(string[] texts) {
				this.label_.rectTransform.anchoredPosition = this.pos0_;
				// posX_ is chosen so the first position equals the start x.
				this.posX_ = this.sizeX_ - this.pos0_.x;
				base.reset(texts);
			}

			public override void update(float dt) {
				base.update(dt);
				if (this.texts_ == null || this.t_ < CHARGE_T) {
					return;
				}

				this.posX_ += SPEED * dt;
				this.label_.rectTransform.anchoredPosition = new Vector2(
						this.sizeX_ - this.posX_, this.pos0_.y
				);

				// Once posX_ exceeds the label's scaled width plus sizeX_, the next line starts at
				// x = sizeX_: with sizeX_ 600 and width 400 this happens after posX_ passes 1000.
				if (this.label_.rectTransform.sizeDelta.x * this.label_.rectTransform.localScale.x + this.sizeX_ < this.posX_) {
					this.posX_ = 0.0f;
					this.index_ = (this.index_ + 1) % this.texts_.Length;
					this.label_.text = this.texts_[this.index_];
					this.update(0.0f);
				}
			}
		}

		#endregion
	
	}
}
}
}
}
}
}
}
