/*
 * Slides a warning label in or out horizontally, moving fadePLen_ units over fadeTLen_ seconds,
 * and keeps the object alive while hidden. Valid status hides it; any other status shows that
 * status's Warning text.
 */
using UnityEngine;

namespace Common.UI.BtmCatHolder {
	[AddComponentMenu("Common/UI/BtmCatHolder/WarningArea")]
	public sealed class WarningArea : PageLayout.FadeIORootBase {
		[SerializeField]
		float fadePLen_ = 50f;
		[SerializeField]
		float fadeTLen_ = 0.4f;
		
		[SerializeField]
		RectTransform animRoot_;
		
		[SerializeField]
		global::UI.UITextEx label_;
		
		SelectCatWin.CatStatus.Base catStatus_;
		
		protected override RectTransform AnimRoot { get { return animRoot_; } }
		protected override float FadeInLength { get { return fadePLen_; } }
		protected override float FadeOutLength { get { return fadePLen_; } }
		protected override float FadeOutTimeLength { get { return fadeTLen_; } }
		protected override float FadeInTimeLength { get { return fadeTLen_; } }
		protected override Vector2 FadeDirection { get { return new Vector2(1, 0); } }
		protected override bool UseMask { get { return false; } }
		protected override bool DestroyWhenHidden { get { return false; } }
		
		public void setup() {
			// Hides immediately so the area starts out of view.
			hideCore(true, true);
		}
		/// <summary>
		/// catStatus must not be null, since the else branch reads its Warning; RootBase
		/// substitutes Valid.inst when nothing is selected.
		/// </summary>
		public void show(SelectCatWin.CatStatus.Base catStatus) {
			if(catStatus is SelectCatWin.CatStatus.Valid) {
				hideCore(false, true);
			} else {
				catStatus_ = catStatus;
				label_.text = catStatus.Warning;
				showCore(false, true);
			}
		}
	}

}
