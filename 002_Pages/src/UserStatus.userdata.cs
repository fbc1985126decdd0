/*
 * Holds the player's owned collections and the event announcements, and fills the collections from
 * a user/get_property result. Each section of the result is applied only when present. A section
 * that is present replaces its whole collection rather than merging into it. Parties are resolved
 * against characterList, so they are rebuilt only after the units. Announcements are replaced,
 * looked up and removed by target.
 */
using System.Collections.Generic;
using System.Linq;
using UserData;
using WebApi.Decoder.Api.User;

/// <summary>
/// プレイヤーの持ち物（アクトレス・衣装・装飾品・武装・キャラ・アイテム）とイベント告知（user/get_property と home/top で受け取るもの）.
/// </summary>
public sealed partial class UserStatus
{
	public User userData = new User();

	public WepList weaponList = new WepList();

	public EquipList equipmentList = new EquipList();

	public Items itemList = new Items();

	public Dictionary<uint, Actress> actressList = new Dictionary<uint, Actress>();

	public List<uint> costumeList = new List<uint>();

	public List<uint> accessoryList = new List<uint>();

	public Dictionary<uint, Chara> characterList = new Dictionary<uint, Chara>();

	public PlayerParty partySetting = new PlayerParty();

	/// <summary>
	/// 武装の所持上限（基本枠と拡張枠の和）.
	/// </summary>
	public long MaxTotalArmamentAmount { get; private set; }

	/// <summary>
	/// キューブの所持上限.
	/// </summary>
	public long MaxTotalCubeAmount { get; private set; }

	/// <summary>
	/// user/get_property の所持上限・アクトレス・衣装・装飾品・武器・防具・キャラ・アイテムを反映する（含まれる項目だけ）.
	/// </summary>
	public void updateUserData(GetProperty.ResultType result)
	{
		if (result.Profile != null)
		{
			userData.updateParams(result.Profile);
		}
		if (result.Capacities != null)
		{
			// Example: an armament capacity of 300 with an extension of 50 gives a limit of 350,
			// and the memoca limit adds up the same way.
			MaxTotalArmamentAmount = result.Capacities.Armament + result.Capacities.ArmamentExtension;
			MaxTotalCubeAmount = result.Capacities.Cube;
			memocaList.MaxTotalAmount = result.Capacities.Memoca + result.Capacities.MemocaExtension;
		}
		if (result.Actresses != null)
		{
			// Clearing before filling means actresses missing from the result are dropped.
			actressList.Clear();
			foreach (var a in result.Actresses)
			{
				var actress = new Actress(a);
				actressList[actress.Id] = actress;
			}
		}
		if (result.Costumes != null)
		{
			// A new List replaces the old one, so a reference taken earlier still sees the
			// previous contents.
			costumeList = new List<uint>(StrId.cnv(result.Costumes));
		}
		if (result.Accessories != null)
		{
			accessoryList = new List<uint>(StrId.cnv(result.Accessories));
		}
		if (result.Weapons != null)
		{
			weaponList.clear();
			foreach (var w in result.Weapons) weaponList.add(new Wep(w));
		}
		if (result.Equipments != null)
		{
			equipmentList.clear();
			foreach (var e in result.Equipments) equipmentList.add(new Equip(e));
		}
		// Units come after the arma lists: a character takes its pieces from them.
		if (result.Units != null)
		{
			characterList.Clear();
			foreach (var u in result.Units)
			{
				var chara = new Chara(u);
				characterList[chara.Id] = chara;
			}
		}
		// The parties (always sent: party type → its parties) come after the units: a slot takes its character from them.
		partySetting.update(result.Parties.Values.SelectMany(l => (IEnumerable<object>)l).Select(p => new WebApi.Decoder.CommonPartyType(p)), characterList);
		if (result.Items != null)
		{
			// Items, memocas and expiring items are delegated to their own lists whenever the
			// result has them.
			itemList.update(result.Items);
		}
		if (result.Memocas != null)
		{
			memocaList.update(result.Memocas);
		}
		if (result.ExpirationItems != null)
		{
			expItemList.update(result.ExpirationItems);
		}
		if (result.FestaResources != null)
		{
			updateFestaResources(result.FestaResources);
		}
		if (result.ExchangeResources != null) updateExResources(result.ExchangeResources);
	}

	/// <summary>
	/// 告知の一覧を置き換える.
	/// </summary>
	public void updateEventAnnounce(IEnumerable<WebApi.Decoder.CommonEventAnnounceType> list)
	{
		// Clearing first means announcements missing from the new list disappear.
		eventAnnounces_.Clear();
		foreach (var i in list) eventAnnounces_.Add(new EventAnnouceInfo(i));
	}

	/// <summary>
	/// 対象の告知（無ければ null）.
	/// </summary>
	public EventAnnouceInfo findeEventAnnounce(EventAnnouceInfo.Target target)
	{
		// When several announcements share a target, the first in list order is returned.
		return eventAnnounces_.Find(i => i.target == target);
	}

	public void removeEventAnnounce(EventAnnouceInfo.Target target)
	{
		// Removes every announcement for the target, not only the first one.
		eventAnnounces_.RemoveAll(i => i.target == target);
	}

	private readonly List<EventAnnouceInfo> eventAnnounces_ = new List<EventAnnouceInfo>();
}
