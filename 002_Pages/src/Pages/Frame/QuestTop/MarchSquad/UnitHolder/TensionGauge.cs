namespace Pages.Frame.QuestTop.MarchSquad.UnitHolder
{
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// 機嫌ゲージ: fills by the unit's tension against the march map's maximum.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/MarchSquad/UnitHolder/TensionGauge")]
	public sealed class TensionGauge : MonoBehaviourEx
	{
		[SerializeField] private Image fill_ = default;

		public void refresh(uint mapId, int tension)
		{
			uint max = Singleton<March_MapTableAccessor>.Instance.getMaxTension(mapId);
			this.fill_.fillAmount = max == 0 ? 0f : Mathf.Clamp01((float)tension / max);
		}
	}
}
