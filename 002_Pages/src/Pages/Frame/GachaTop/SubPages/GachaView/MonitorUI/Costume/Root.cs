/*
 * Monitor panel for costume gachas: tapping the background opens the item detail window for the
 * costume currently selected in the parent category view, and show defers entirely to the base.
 */
#pragma warning disable 1591

namespace Pages.Frame.GachaTop.SubPages.GachaView.MonitorUI.Costume
{
	[UnityEngine.AddComponentMenu("Pages/Frame/GachaTop/SubPages/GachaView/MonitorUI/Costume")]
	public sealed class Root : Base
	{
		// ================================================================ impl

		// ================================
		// override
		// ================================
		public override bool show(GachaManager gm)
		{
			if(base.show(gm)) { return true; }

			return false;
		}
        protected override void onTappedBg()
        {
            // parent_ must be a CategoryRoot.Costume, otherwise the cast throws
            // InvalidCastException.
            var catRt = (Pages.Frame.GachaTop.SubPages.GachaView.CategoryRoot.Costume)parent_;
			// With no selection the id becomes 0, and the tap does nothing.
			var catId = catRt.CurSelInfo?.CatId ?? 0;
			if(catId == 0) { return; }

            Common.ItemWin.ItemDetailWindow.create(
                FramePageController.WindowRoot,
                Game.TexManager,
				catId,
				null);
        }
	}
}
