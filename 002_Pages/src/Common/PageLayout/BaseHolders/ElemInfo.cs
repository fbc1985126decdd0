/*
 * Base info for one list element. Its defaults mean nothing to show: catalog id 0, no sprite and
 * no icon overlays.
 */
namespace Common.PageLayout.BaseHolders
{
	/// <summary>
	/// ページ内のリスト（ScrollHolderSingle）の一要素の情報。カタログのアイコンに出すものを返す。
	/// </summary>
	public abstract class ElemInfo : Sub.UI.PlaceableScrollHolder.ElemInfoBase
	{
		/// <summary>カタログID（無ければ 0）</summary>
		public virtual uint CatId { get { return 0; } }

		/// <summary>要素の画像の名前（無ければ null）</summary>
		public virtual string SpriteName { get { return null; } }
		/// <summary>
		/// Defaults to the sprite name, so subclasses override it only when the bundle name
		/// differs.
		/// </summary>
		public virtual string SpriteABName { get { return SpriteName; } }

		// アイコンに重ねる所持データ
		public virtual UserData.Chara CharaData4IconOV { get { return null; } }
		public virtual UserData.Wep WepData4IconOV { get { return null; } }
		public virtual UserData.Equip EquipData4IconOV { get { return null; } }
		/// <summary>
		/// Defaults to 0 for rows with no amount.
		/// </summary>
		public virtual long Amount4IconOV { get { return 0; } }
	}
}
