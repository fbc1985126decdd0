/*
 * Answers how many of a catalog ID the player holds, choosing the source by what the ID is, and
 * whether a given set of accessories is fully owned.
 */
using System.Linq;

/// <summary>
/// カタログ ID で引く所持数（ガチャの重複判定・所持数の表示）.
/// </summary>
public sealed partial class UserStatus
{
	/// <summary>
	/// ジェム・ゴールドはリソース、衣装・装飾品は持っていれば 1、それ以外はアイテムの数.
	/// </summary>
	public long getResourceCount(uint catId)
	{
		// Gem and gold IDs are checked before the catalog lookup.
		if (catId == Common.ResourceIcon.Static.GemCatId) return resource.Gem;
		if (catId == Common.ResourceIcon.Static.GoldCatId) return resource.Gold;
		var line = CatalogTableAccessor.Instance.get(catId);
		// When the catalog has no line for the ID, the count falls through to the item list.
		if (line != null && line.category == CatalogTableAccessor.Category.Costume) return costumeList.Contains(catId) ? 1 : 0;
		if (line != null && line.category == CatalogTableAccessor.Category.Accessory) return accessoryList.Contains(catId) ? 1 : 0;
		return itemList.getAmount(catId);
	}

	/// <summary>
	/// 挙げた装飾品をすべて持っているか（空なら true）.
	/// </summary>
	public bool isAccessoryAllGot(uint[] accessoryIds)
	{
		return accessoryIds.All(id => accessoryList.Contains(id));
	}
}
