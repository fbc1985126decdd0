/*
 * Plays the shared timed effect for the arma after evolution and emits it as BaseWithLvData.
 */
using UniRx;
using UnityEngine;

namespace Common.LvUpUpgWindow.Effect
{
	/// <summary>進化の演出：進化前から進化後へ</summary>
	[AddComponentMenu("Common/LvUpUpgWindow/Effect/Remodel")]
	public sealed class Remodel : Base
	{
		public IObservable<UserData.BaseWithLvData> create(TexClusterForImage.ManagerRoot texMngr, UserData.Arma after, UserData.Arma before)
		{
			return play<UserData.BaseWithLvData>(after);
		}
	}
}
