/*
 * Shows a character's special skill name and description and opens or closes the panel through the
 * animator: update writes visible into the IsOpen bool every frame, and closeImmediate plays the
 * Closed state directly. Parameter hashes are computed on first use and shared by all instances.
 */
using UnityEngine;


namespace Pages.Frame.GachaTop.SubPages.GachaView.MonitorUI.Normal {
	[AddComponentMenu("Pages/Frame/GachaTop/SubPages/GachaView/MonitorUI/Normal/SkillPanel")]
	public sealed class SkillPanel : MonoBehaviourEx {


		[SerializeField]
		private Animator anim_;


		[SerializeField]
		private UI.UITextEx nameLbl_;


		[SerializeField]
		private UI.UITextEx descLbl_;

		// Animator parameters.
		private static int animNameHashIsOpen_g;
		private static int animNameHashClosed_g;


		#region Instance public fields.

		public bool visible;

		#endregion


		#region inner fields.

		UserData.Chara lastChara_;

		#endregion


		#region Public functions.

		public void show(UserData.Chara chara) {
			// Labels are rebuilt only when a different character is passed, so calling this every
			// frame costs little.
			if (this.lastChara_ == chara) {
				return;
			}
			this.lastChara_ = chara;

			var charaAccessor = Chara_BaseTableAccessor.Instance;
			var actAccessor = SkillactiveTableAccessor.Instance;

			var spSklId = chara.SpSklId;
			this.nameLbl_.text = Configs.getMessageStr(actAccessor.getName(spSklId));
			this.descLbl_.text = Configs.getMessageStr(actAccessor.getDesc(spSklId));
		}
		
		public void update() {
			checkAnimHash();
			this.anim_.SetBool(animNameHashIsOpen_g, this.visible);
		}

		public void closeImmediate() {
			checkAnimHash();

			this.anim_.Play(animNameHashClosed_g);
		}

		#endregion


		private static void checkAnimHash() {
			if (animNameHashIsOpen_g == 0) {
				animNameHashIsOpen_g = Animator.StringToHash("IsOpen");
				animNameHashClosed_g = Animator.StringToHash("Closed");
			}
		}
	}

}
