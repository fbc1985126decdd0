/*
 * The exchange view for costumes. It fills the costume list from the exchange prize table,
 * auto-selects one row, and then shows the base view, which builds its first model from the
 * selection. Later selection changes swap the model through changeModel.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Pages.Frame.GachaTop.SubPages.GachaView.CategoryRoot
{
	/// <summary>
	/// 交換所（衣装）：交換品の一覧から選んだ品を着たキャラを見せる
	/// </summary>
	[AddComponentMenu("Pages/Frame/GachaTop/SubPages/GachaView/CategoryRoot/Costume")]
	public sealed class Costume : Base
	{
		private class SMStateIdle : StateMachine.StateIdle
		{
			public SMStateIdle(StateMachine.StateCheckGacha parent) : base(parent) { }
		}

		private class SMStateWaitModel : StateMachine.StateWaitModel
		{
			public SMStateWaitModel(StateMachine.StateCheckGacha parent) : base(parent) { }
		}

		[SerializeField] private CostumeHolder.ScrollHolder holder_ = null;
		[SerializeField] private Rect stageVpRect_ = new Rect();

		public CostumeHolder.ElemInfo CurSelInfo { get { return holder_.SelInfo; } }

		public override void show(Main parent, TexClusterForImage.ManagerRoot texMngr, Action cb = null)
		{
			// 最初のモデルは選んだ品で作るので、一覧を先に詰める
			holder_.setup(texMngr, (info, isSelChanged) =>
			{
				// The model changes only when the selection actually changes and no model is
				// loading. The monitor UI is shown again once the new model is ready.
				if (isSelChanged && !IsLoadingNow) { changeModel(info.movieChara, false, () => monitorUI_.show(GachaMngr)); }
			});
			// Clears rows left from an earlier show, so that repeated shows do not stack duplicate
			// rows.
			holder_.removeAll();
			var pTbl = Singleton<Gacha_Exchange_PrizeTableAccessor>.Instance;
			// ElemInfo.create returns null for rows it does not use, and those rows are dropped.
			foreach (var info in pTbl.HashKeys.Select(k => CostumeHolder.ElemInfo.create(pTbl, k)).Where(i => i != null))
			{
				holder_.push(info);
			}
			holder_.autoSelectOne();
			base.show(parent, texMngr, cb);
		}

		protected override Rect StageVpRect { get { return stageVpRect_; } }
		/// <summary>
		/// Null when nothing is selected, for example when the list came out empty.
		/// </summary>
		protected override UserData.Chara FirstChara { get { return CurSelInfo?.movieChara; } }

		protected override StateMachine.StateIdle getStateIdle(StateMachine.StateCheckGacha parent) { return new SMStateIdle(parent); }
		protected override StateMachine.StateWaitModel getStateWaitModel(StateMachine.StateCheckGacha parent) { return new SMStateWaitModel(parent); }
	}
}
