/*
 * Catalog entry for one armament with settable favourite and equipped flags; the copy constructor
 * leaves both false.
 */
namespace Pages.Frame.ArmamentTop.SubPages.ArmamentList.Holder
{
	/// <summary>
	/// 兵装一覧の一要素の情報 (お気に入り・装備中の印を持つ).
	/// </summary>
	public class ElemInfo : Common.CatalogHolder.ElemInfo
	{
		public bool IsFav { get; set; }
		public bool IsEquipment { get; set; }

		public ElemInfo(UserData.Arma data) : base(data)
		{
		}

		public ElemInfo(ElemInfo info) : base(info)
		{
		}
	}
}
