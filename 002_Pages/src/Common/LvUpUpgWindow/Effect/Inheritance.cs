/*
 * Shows or hides the level-up and quality-up marks from the flags, then runs the shared timed play
 * and emits the arma when it ends. A mark that is not assigned is skipped.
 */
using UniRx;
using UnityEngine;

namespace Common.LvUpUpgWindow.Effect
{
	/// <summary>継承の演出：Lv・品質が上がった印を付ける</summary>
	[AddComponentMenu("Common/LvUpUpgWindow/Effect/Inheritance")]
	public sealed class Inheritance : Base
	{
		[SerializeField] private GameObject lvUpMark_ = null;
		[SerializeField] private GameObject qualityUpMark_ = null;

		public IObservable<UserData.Arma> create(TexClusterForImage.ManagerRoot texMngr, UserData.Arma arma, bool isLvUp, bool isQualityUp)
		{
			if (lvUpMark_ != null) { lvUpMark_.SetActive(isLvUp); }
			if (qualityUpMark_ != null) { qualityUpMark_.SetActive(isQualityUp); }
			return play(arma);
		}
	}
}
