using System;
using UI;
using UI.NumericText;
using UniRx;
using UnityEngine;

namespace Pages.Frame.StageResult.SubPages
{
	/// <summary>
	/// プレイヤーの戦果: name, level and the exp gauge running from before the battle to after it;
	/// the level label steps up each time the gauge passes a level.
	/// </summary>
	[AddComponentMenu("Pages/Frame/StageResult/SubPages/Player")]
	public sealed class Player : MonoBehaviourEx
	{
		[SerializeField]
		private UITextEx nameLbl_ = null;
		[SerializeField]
		private CountUpFx lvLbl_ = null;
		[SerializeField]
		private Gauge expGauge_ = null;

		private IDisposable delayHdl_;
		private int dstLv_;

		/// <summary>
		/// The gauge starts just before fadeInTime. isMulti shows the multi level and exp instead
		/// of the player's.
		/// </summary>
		public void setup(RectTransform windowRoot, float fadeInTime, bool isMulti)
		{
			var end = UserStatus.Instance.btlResult?.endBattle;
			if (end == null || end.before == null || end.after == null) { return; }
			var before = end.before.profileData;
			var after = end.after.profileData;
			nameLbl_.text = after.Name;

			int lv = (int)(isMulti ? before.MultiLevel : before.Level);
			int dstLv = (int)(isMulti ? after.MultiLevel : after.Level);
			long exp = isMulti ? before.MultiExp : before.Exp;
			long dstExp = isMulti ? after.MultiExp : after.Exp;
			Func<int, long> nextExp = l => isMulti
				? Singleton<User_Multi_LevelTableAccessor>.Instance.get(l).nextExp
				: Singleton<User_LevelTableAccessor>.Instance.get(l).nextExp;

			// Exp is counted within each level, so the gain adds up what was left of each level passed.
			long add = dstExp - exp;
			for (var l = lv; l < dstLv; ++l) { add += nextExp(l); }

			dstLv_ = dstLv;
			lvLbl_.setTargetValue(lv, true);
			var shownLv = lv;
			expGauge_.setup(
				lv + exp / (float)Math.Max(nextExp(lv), 1L),
				dstLv + dstExp / (float)Math.Max(nextExp(dstLv), 1L),
				add, true, () => lvLbl_.setTargetValue(++shownLv, false));

			delayHdl_ = Observable.Timer(TimeSpan.FromSeconds(Math.Max(fadeInTime - 0.01f, 0f)))
				.Subscribe(_ => expGauge_.countUp())
				.AddTo(gameObject);
		}

		/// <summary>Ends the count-up at once on its final values.</summary>
		public void forceEnd()
		{
			if (delayHdl_ != null) { delayHdl_.Dispose(); delayHdl_ = null; }
			expGauge_.forceEnd();
			lvLbl_.setTargetValue(dstLv_, true);
		}
	}
}
