/*
 * Merges an inventory difference from an API result into the player state. Items take the amounts
 * sent. Weapons, equipment and titles replace any copy with the same ID. Units and actresses are
 * overwritten by ID. Costumes and accessories are only ever added.
 */
using System.Collections.Generic;
using UserData;
using WebApi.Decoder;

/// <summary>
/// API の結果に付いてくる所持品の差分（inventory）とリソースを反映する.
/// </summary>
public sealed partial class UserStatus
{
	/// <summary>
	/// inventory に含まれるものだけを足すか置き換える（null の項目はそのまま）.
	/// </summary>
	public void updateUserParams(CommonInventoryType inventory, CommonResourceType rsc = null, CommonMaxResourceType maxRsc = null)
	{
		// Resources are applied before the null check, so a call that carries only resources still
		// updates them.
		resource.update(rsc, maxRsc);
		if (inventory == null)
		{
			return;
		}
		foreach (var i in inventory.Items)
		{
			itemList.setAmount(StrId.cnv(i.ItemId), i.Amount);
		}
		foreach (var w in inventory.Weapons)
		{
			var wep = new Wep(w);
			// Removing a weapon already found first means a held weapon is replaced instead of
			// being added a second time.
			if (weaponList.getUnique(wep.UniqueId, false) != null) weaponList.remove(wep.UniqueId);
			weaponList.add(wep);
		}
		foreach (var e in inventory.Equipments)
		{
			var equip = new Equip(e);
			if (equipmentList.getUnique(equip.UniqueId, false) != null) equipmentList.remove(equip.UniqueId);
			equipmentList.add(equip);
		}
		// Units come after the arma lists: a character takes its pieces from them.
		foreach (var u in inventory.Units)
		{
			var chara = new Chara(u);
			// The indexer overwrites any character with the same Id.
			characterList[chara.Id] = chara;
		}
		foreach (var a in inventory.Actresses)
		{
			var actress = new Actress(a);
			actressList[actress.Id] = actress;
		}
		if (inventory.FestaResources != null) updateFestaResources(inventory.FestaResources);
		if (inventory.ExchangeResources != null) updateExResources(inventory.ExchangeResources);
		addNew(costumeList, inventory.Costumes);
		addNew(accessoryList, inventory.Accessories);
		if (inventory.Titles2 != null)
		{
			foreach (var t in inventory.Titles2)
			{
				var title = new UserData.Title(t);
				// Removing by id before adding turns a repeated title into a replacement, which
				// then sits at the end of the list.
				titleList.RemoveAll(x => x.id == title.id);
				titleList.Add(title);
			}
		}
	}

	/// <summary>
	/// Adds only IDs not yet listed, in order, so the list gains no duplicates even when ids
	/// repeats one.
	/// </summary>
	private static void addNew(List<uint> list, IList<string> ids)
	{
		foreach (var id in StrId.cnv(ids))
		{
			if (!list.Contains(id)) list.Add(id);
		}
	}
}
