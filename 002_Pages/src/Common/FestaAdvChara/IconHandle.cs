using UnityEngine;

namespace Common.FestaAdvChara
{
	/// <summary>The mark on a character that is a bonus character of the festival quest on show.</summary>
	[AddComponentMenu("Common/FestaAdvChara/IconHandle")]
	public class IconHandle : MonoBehaviourEx
	{
		[SerializeField] GameObject icon_ = null;

		/// <summary>The bonus of the character, or null (the briefing registers the bonus characters).</summary>
		public static WebApi.Decoder.CommonAdvantageUnitType find(uint charaId)
		{
			UserData.Chara chara;
			WebApi.Decoder.CommonAdvantageUnitType adv;
			if (!UserStatus.Instance.characterList.TryGetValue(charaId, out chara)) return null;
			return Singleton<Advantage_CharaTableAccessor>.Instance.map.TryGetValue(StrId.cnv(chara.CharaBaseId), out adv) ? adv : null;
		}

		public void refresh(uint charaId)
		{
			icon_.SetActive(find(charaId) != null);
		}
	}
}
