/*
 * Keeps a list of catalog entries that scrolls, inside a page block that fades in and out, and
 * keeps the scroll offset across hides. When the block is hidden, hide stores the offset if there
 * are entries. Once the block reaches the Hidden state, Update empties the list. The next push of
 * a whole sequence refills the list and restores that offset.
 */
namespace Common.ItemWin
{
	[UnityEngine.AddComponentMenu("Common/ItemWin/ScrollHolder")]
	public class ItemHolder : Common.PageLayout.InPageBlockBase
	{
		[UnityEngine.SerializeField]
		private Common.ItemWin.ScrollHolder scrollHolder_;
		private float holderPos_;

		public void setup(TexClusterForImage.ManagerRoot texManager)
		{
			scrollHolder_.setup(texManager, onTapped);
		}
		public void push(Common.CatalogHolder.ElemInfo info)
		{
			scrollHolder_.push(info);
		}
		/// <summary>
		/// ソート付きの追加
		/// </summary>
		public void push(Common.CatalogHolder.ElemInfo info, bool asc, System.Func<Common.CatalogHolder.ElemInfo, Common.CatalogHolder.ElemInfo, bool, int> sort)
		{
			scrollHolder_.push(info, asc, sort);
		}
		public void removeAll() { scrollHolder_.removeAll(); }
		public override void hide(bool isImmediate, bool fadeDirSign)
		{
			// With no entries the saved offset stays as it was, so hiding an empty list does not
			// overwrite it.
			if (0 < scrollHolder_.ElemNum)
			{
				holderPos_ = scrollHolder_.ViewPos;
			}
			base.hide(isImmediate, fadeDirSign);
		}
		public void show(bool isImmediate, bool fadeDirSign)
		{
			showCore(isImmediate, fadeDirSign, 0f);
		}
		public void onTapped(Common.CatalogHolder.ElemInfo info)
		{
			scrollHolder_.onTapped(info);
		}

		/// <summary>
		/// Replaces the entries with every entry in the given order, without a sort function, then
		/// restores the saved scroll offset once all entries are in.
		/// </summary>
		public void push(System.Collections.Generic.IEnumerable<Common.CatalogHolder.ElemInfo> infos)
		{
			removeAll();
			foreach(var info in infos)
			{
				push(info, true, null);
			}

			// 前回の位置を適用する
			scrollHolder_.resetViewPos(holderPos_);
		}

		protected override void Update()
		{
			base.Update();

			// Clearing waits for the fully Hidden state, so the entries stay visible until the
			// fade-out ends.
			if(0 < scrollHolder_.ElemNum && CurrentFadingState == Common.PageLayout.FadeIORootBase.FadingState.Hidden)
			{
				removeAll();
			}
		}

		private void OnDestroy()
		{
			scrollHolder_ = null;
		}
	}
}
