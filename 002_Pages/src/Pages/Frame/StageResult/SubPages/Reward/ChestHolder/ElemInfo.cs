/*
 * Holds one received chest. Its catalog row is found from the string id, and amount, type,
 * advantage chara, cover and perfect bonus count are kept as given.
 */
namespace Pages.Frame.StageResult.SubPages.Reward.ChestHolder
{
	/// <summary>
	/// 手に入れた宝箱一つ: 中身のカタログの行と個数、宝箱の種類、ボーナスの元 (得意キャラ、パーフェクト) とふた.
	/// </summary>
	public sealed class ElemInfo : Common.CatalogHolder.ElemInfoBase
	{
		public readonly int amount;
		public readonly int type;
		public readonly uint advantageCharaId;
		public readonly ChestCovers.Elem cover;
		public readonly int perfectBonusCount;

		/// <summary>
		/// The id is turned into a number with StrId.cnv before the catalog lookup.
		/// </summary>
		public ElemInfo(string id, int amount, int type, uint advantageCharaId, ChestCovers.Elem cover, int perfectBonusCount)
			: base(CatalogTableAccessor.Instance.get(StrId.cnv(id)))
		{
			this.amount = amount;
			this.type = type;
			this.advantageCharaId = advantageCharaId;
			this.cover = cover;
			this.perfectBonusCount = perfectBonusCount;
		}

		public override uint CatId { get { return id; } }
		/// <summary>
		/// The int amount is widened for the icon overlay.
		/// </summary>
		public override long Amount4IconOV { get { return amount; } }
	}
}
