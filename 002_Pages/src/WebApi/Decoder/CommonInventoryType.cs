/*
 * Decodes a player inventory map into typed lists, one property per key. Each list property builds
 * a new List on every access by wrapping each raw element in its decoder type and leaving null
 * elements as null. Keys guarded by ContainsKey (arbeit_projects, exchange_resources,
 * festa_resources, gacha_pt_factors, titles, titles2, tutorial_progress, unlock_items) give null
 * when absent, and the others are read directly.
 */
using System.Collections.Generic;
using System.Linq;

namespace WebApi.Decoder
{
	public sealed class CommonInventoryType : JsonSchemaBakedClassGenerator.BakedBase
	{
		public CommonInventoryType(object yaml) : base(yaml) { }
		public IList<string> Accessories => asMapArrayString("accessories");
		/// <summary>
		/// Reads achievements as an array of maps and wraps each one in
		/// CommonAchievementMissionType. ToList walks every element, so each read costs time in
		/// proportion to the array length.
		/// </summary>
		public IList<CommonAchievementMissionType> Achievements => asMapArrayAny("achievements").Select(i => i != null ? new CommonAchievementMissionType(i) : null).ToList();
		public IList<CommonActressType> Actresses => asMapArrayAny("actresses").Select(i => i != null ? new CommonActressType(i) : null).ToList();
		public IList<CommonArbeitProjectType> ArbeitProjects => !AsMapAny.ContainsKey("arbeit_projects") ? null : asMapArrayAny("arbeit_projects").Select(i => i != null ? new CommonArbeitProjectType(i) : null).ToList();
		public IList<string> Costumes => asMapArrayString("costumes");
		public IList<CommonEquipmentV2Type> Equipments => asMapArrayAny("equipments").Select(i => i != null ? new CommonEquipmentV2Type(i) : null).ToList();
		public IList<CommonExchangeResourceType> ExchangeResources => !AsMapAny.ContainsKey("exchange_resources") ? null : asMapArrayAny("exchange_resources").Select(i => i != null ? new CommonExchangeResourceType(i) : null).ToList();
		/// <summary>
		/// Read without a presence check, unlike the optional lists around it.
		/// </summary>
		public IList<CommonExpirationItemType> ExpirationItems => asMapArrayAny("expiration_items").Select(i => i != null ? new CommonExpirationItemType(i) : null).ToList();
		public IList<CommonFestaResouceType> FestaResources => !AsMapAny.ContainsKey("festa_resources") ? null : asMapArrayAny("festa_resources").Select(i => i != null ? new CommonFestaResouceType(i) : null).ToList();
		public IList<CommonGachaPtFactorType> GachaPtFactors => !AsMapAny.ContainsKey("gacha_pt_factors") ? null : asMapArrayAny("gacha_pt_factors").Select(i => i != null ? new CommonGachaPtFactorType(i) : null).ToList();
		public IList<CommonItemType> Items => asMapArrayAny("items").Select(i => i != null ? new CommonItemType(i) : null).ToList();
		public IList<CommonMemocaType> Memocas => asMapArrayAny("memocas").Select(i => i != null ? new CommonMemocaType(i) : null).ToList();
		public IList<CommonOfferboardMissionType> Offerboards => asMapArrayAny("offerboards").Select(i => i != null ? new CommonOfferboardMissionType(i) : null).ToList();
		/// <summary>
		/// Titles come in two forms, titles as plain strings and titles2 as maps decoded by
		/// CommonTitleType; either may be absent, and then the property is null rather than an
		/// empty list.
		/// </summary>
		public IList<string> Titles => !AsMapAny.ContainsKey("titles") ? null : asMapArrayString("titles");
		public IList<CommonTitleType> Titles2 => !AsMapAny.ContainsKey("titles2") ? null : asMapArrayAny("titles2").Select(i => i != null ? new CommonTitleType(i) : null).ToList();
		/// <summary>
		/// The only single object here rather than a list, wrapped fresh on each read when the key
		/// exists.
		/// </summary>
		public CommonTutorialProgressType TutorialProgress => !AsMapAny.ContainsKey("tutorial_progress") ? null : new CommonTutorialProgressType(AsMapAny["tutorial_progress"]);
		public IList<CommonUnitV2Type> Units => asMapArrayAny("units").Select(i => i != null ? new CommonUnitV2Type(i) : null).ToList();
		public IList<CommonUnlockItemType> UnlockItems => !AsMapAny.ContainsKey("unlock_items") ? null : asMapArrayAny("unlock_items").Select(i => i != null ? new CommonUnlockItemType(i) : null).ToList();
		public IList<CommonUserFestaType> UserFestas => asMapArrayAny("user_festas").Select(i => i != null ? new CommonUserFestaType(i) : null).ToList();
		public IList<CommonWeaponV2Type> Weapons => asMapArrayAny("weapons").Select(i => i != null ? new CommonWeaponV2Type(i) : null).ToList();
	}

}
