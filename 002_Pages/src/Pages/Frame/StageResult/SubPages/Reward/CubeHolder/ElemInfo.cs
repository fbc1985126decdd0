/*
 * Holds one kind of received cube, with its catalog row looked up from the string id plus its
 * amount and type.
 */
namespace Pages.Frame.StageResult.SubPages.Reward.CubeHolder
{
	/// <summary>
	/// 手に入れたキューブ一種: カタログの行と個数. order は並んだ順 (出てくる順).
	/// </summary>
	public sealed class ElemInfo : Common.CatalogHolder.ElemInfoBase
	{
		public readonly int amount;
		public readonly int type;
		/// <summary>
		/// Not set by the constructor; it stays 0 until assigned.
		/// </summary>
		internal int order;

		public ElemInfo(string id, int amount, int type)
			: base(CatalogTableAccessor.Instance.get(StrId.cnv(id)))
		{
			this.amount = amount;
			this.type = type;
		}

		public override uint CatId { get { return id; } }
		public override long Amount4IconOV { get { return amount; } }
	}
}
