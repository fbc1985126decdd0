/*
 * Runs the shared timed effect for the given data and emits that same data afterward.
 */
using UniRx;
using UnityEngine;

namespace Common.LvUpUpgWindow.Effect
{
	/// <summary>レベルアップの演出</summary>
	[AddComponentMenu("Common/LvUpUpgWindow/Effect/Strengthen")]
	public sealed class Strengthen : Base
	{
		public IObservable<UserData.BaseWithLvData> create(TexClusterForImage.ManagerRoot texMngr, UserData.BaseWithLvData data)
		{
			return play(data);
		}
	}
}
