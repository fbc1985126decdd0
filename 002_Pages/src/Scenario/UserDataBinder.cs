/*
 * Gives scenario scripts read-only access to the player's status. bind registers private query
 * methods on a FunctionBinder under script-visible names, and each one reads UserStatus.Instance
 * when a script calls it. Script arguments become uint keys through Util.convArgtoHash, so a
 * script may pass either a name string (CRC32-hashed) or a raw number. The constructor caches the
 * hashes of six resource names in static fields shared by every instance, and getItemAmount
 * compares against these. An instance should therefore be constructed before any bound function
 * runs. Character lookups go through getChara, and getActress can first map a character key to its
 * actress key.
 */
using UnityEngine;
using System;
using System.Linq;
using PMath;
using Scenario;
using FunctionUtil;
using UserData;

namespace Scenario
{
/**
 * ユーザーデータバインダ
 */
	public class UserDataBinder
	{
		public UserDataBinder() {
			// Each hash is computed only while its static field still holds 0, so later instances
			// reuse the cached value; the seed uint.MaxValue matches Util.convArgtoHash, so a
			// script passing "gold" yields exactly goldH_g.
			if(UserDataBinder.expH_g == 0) UserDataBinder.expH_g = PMath.CRC32.compute("exp"			, uint.MaxValue);
			if(UserDataBinder.mExpH_g == 0) UserDataBinder.mExpH_g = PMath.CRC32.compute("multi_exp"	, uint.MaxValue);
			if(UserDataBinder.goldH_g == 0) UserDataBinder.goldH_g = PMath.CRC32.compute("gold"		, uint.MaxValue);
			if(UserDataBinder.gemH_g == 0) UserDataBinder.gemH_g = PMath.CRC32.compute("gem"		, uint.MaxValue);
			if(UserDataBinder.energyH_g == 0) UserDataBinder.energyH_g = PMath.CRC32.compute("energy"		, uint.MaxValue);
			if(UserDataBinder.gachaPH_g == 0) UserDataBinder.gachaPH_g = PMath.CRC32.compute("gacha_point"		, uint.MaxValue);
		}

		/// <summary>
		/// The proxy type for each entry matches the method's ScrArg parameter count: Proxy10 for
		/// none, Proxy11 for one, Proxy12 for two. The script name can differ from the C# name, as
		/// with getUserTitleId → getTitleId.
		/// </summary>
		public void bind(ref FunctionBinder binder)
		{
			binder.bindSA("getUserLevel"		, new FunctionBinder.Proxy10.FType(getUserLevel));
			binder.bindSA("getUserMultiLevel"	, new FunctionBinder.Proxy10.FType(getUserMultiLevel));
			binder.bindSA("getUserTitleId"		, new FunctionBinder.Proxy10.FType(getTitleId));
			binder.bindSA("getItemAmount"		, new FunctionBinder.Proxy11.FType(getItemAmount));
			binder.bindSA("getWeapAmount"		, new FunctionBinder.Proxy11.FType(getWeapAmount));
			binder.bindSA("getEquipAmount"		, new FunctionBinder.Proxy11.FType(getEquipAmount));
			binder.bindSA("getArmAmount"		, new FunctionBinder.Proxy10.FType(getArmAmount));
			binder.bindSA("getArmAmountMax"		, new FunctionBinder.Proxy11.FType(getArmAmountMax));
			binder.bindSA("hasCostume"			, new FunctionBinder.Proxy11.FType(hasCostume));
			binder.bindSA("hasAccessory"		, new FunctionBinder.Proxy11.FType(hasAccessory));
			binder.bindSA("getLastLoginAt"		, new FunctionBinder.Proxy11.FType(getLastLoginAt));
			binder.bindSA("hasActress"			, new FunctionBinder.Proxy11.FType(hasActress));
			binder.bindSA("hasChara"			, new FunctionBinder.Proxy11.FType(hasChara));
			binder.bindSA("getActressAP"		, new FunctionBinder.Proxy11.FType(getActressAP));
			binder.bindSA("getActressLP"		, new FunctionBinder.Proxy11.FType(getActressLP));
			binder.bindSA("getCharaLV"			, new FunctionBinder.Proxy11.FType(getCharaLV));
			binder.bindSA("getCharaCostumeId"	, new FunctionBinder.Proxy11.FType(getCharaCostumeId));
			binder.bindSA("getCharaAccessroryId", new FunctionBinder.Proxy12.FType(getCharaAccessroryId));
			binder.bindSA("isCharaEquipAccessrory", new FunctionBinder.Proxy12.FType(isCharaEquipAccessrory));
		}

		/// <summary>
		/// Returns -1 as a "not a resource" marker. getItemAmount treats any negative result as a
		/// cue to look in the item list instead.
		/// </summary>
		private long getResouceAmount(uint id)
		{
			var userData = UserStatus.Instance.userData;
			var resource = UserStatus.Instance.resource;

			if(id == expH_g) return userData.Exp;
			if(id == mExpH_g) return userData.MultiExp;
			if(id == goldH_g) return resource.Gold;
			if(id == gemH_g) return resource.Gem;
			if(id == energyH_g) return resource.Energy;
			if(id == gachaPH_g) return resource.GachaPt;
			return -1L;
		}

		private ScrArg getUserLevel()
		{
			return ScrArg.ret((long)UserStatus.Instance.userData.Level);
		}

		private ScrArg getUserMultiLevel()
		{
			return ScrArg.ret((long)UserStatus.Instance.userData.MultiLevel);
		}

		/// <summary>
		/// Converts the stored title key back to its table id through the title table accessor.
		/// </summary>
		private ScrArg getTitleId()
		{
			var accessor = Singleton<Title_BaseTableAccessor>.Instance;
			return ScrArg.ret(accessor.getId(UserStatus.Instance.userData.Title));
		}

		/// <summary>
		/// Resources take priority over items: a hash equal to goldH_g returns resource.Gold. Any
		/// other name gets -1 from getResouceAmount and is looked up with itemList.getAmount.
		/// </summary>
		private ScrArg getItemAmount(ScrArg argId)
		{
			var id = Util.convArgtoHash(argId);
			long amount = this.getResouceAmount(id);
			if(0 <= amount) return ScrArg.ret(amount);
			return ScrArg.ret(UserStatus.Instance.itemList.getAmount(id));
		}

		/// <summary>
		/// Counts weapon entries whose Id equals the hash, so three copies of one weapon give 3,
		/// and an unknown id gives 0.
		/// </summary>
		private ScrArg getWeapAmount(ScrArg argId)
		{
			var id = Util.convArgtoHash(argId);
			var amount =
				UserStatus.Instance.weaponList.findAll(i => i.Value.Id == id).Length;

			return ScrArg.ret((long)amount);
		}

		private ScrArg getEquipAmount(ScrArg argId)
		{
			var id = Util.convArgtoHash(argId);
			var amount =
				UserStatus.Instance.equipmentList.findAll(i => i.Value.Id == id).Length;
			return ScrArg.ret((long)amount);
		}

		/// <summary>
		/// Total of owned weapons and equipment, regardless of type.
		/// </summary>
		private ScrArg getArmAmount()
		{
			int w = UserStatus.Instance.weaponList.Count;
			int e = UserStatus.Instance.equipmentList.Count;
			return ScrArg.ret((long)(w+e));
		}

		/// <summary>
		/// A true argument selects MaxTotalArmamentAmount; false selects MaxTotalArmamentLimit.
		/// </summary>
		private ScrArg getArmAmountMax(ScrArg argWantCurrent)
		{
			if(argWantCurrent.Bool) return ScrArg.ret(UserStatus.Instance.MaxTotalArmamentAmount);
			return ScrArg.ret(UserStatus.Instance.MaxTotalArmamentLimit);
		}
		
		/// <summary>
		/// Linear scan of the costume list comparing each entry with the hashed argument.
		/// </summary>
		private ScrArg hasCostume(ScrArg arg)
		{
			var target = Util.convArgtoHash(arg);
			var ret =
				UserStatus.Instance.costumeList.Any(a => a == target);

			return ScrArg.ret(ret);
		}

		private ScrArg hasAccessory(ScrArg arg)
		{
			var target = Util.convArgtoHash(arg);
			var ret =
				UserStatus.Instance.accessoryList.Any(a => a == target);

			return ScrArg.ret(ret);
		}


		/// <summary>
		/// The stored LastLoginAt is converted to local time first. Then target.Str tells
		/// DateTimeBinder.getTargetDateTime which part of that date-time to return.
		/// </summary>
		private ScrArg getLastLoginAt(ScrArg target)
		{
		return ScrArg.ret(DateTimeBinder.getTargetDateTime( target.Str, Timer.Statics.uts2LocalTime( UserStatus.Instance.userData.LastLoginAt ) ));
		}

		private ScrArg hasActress(ScrArg arg)
		{
			return ScrArg.ret(UserStatus.Instance.actressList.ContainsKey(Util.convArgtoHash(arg)));
		}

		private ScrArg hasChara(ScrArg arg)
		{
			return ScrArg.ret(UserStatus.Instance.characterList.ContainsKey(Util.convArgtoHash(arg)));
		}

		/// <summary>
		/// The argument may be a character key or an actress key (see getActress); the result is 0
		/// when neither is found.
		/// </summary>
		private ScrArg getActressAP(ScrArg arg)
		{
			var actress = this.getActress(Util.convArgtoHash(arg));
			return ScrArg.ret(actress?.AP ?? 0L);
		}

		private ScrArg getActressLP(ScrArg arg)
		{
			var actress = this.getActress(Util.convArgtoHash(arg));
			return ScrArg.ret(actress?.LP ?? 0L);
		}

		/// <summary>
		/// Returns 0 when the character is not owned.
		/// </summary>
		private ScrArg getCharaLV(ScrArg arg)
		{
			var chara = this.getChara(Util.convArgtoHash(arg));
			return ScrArg.ret((long)(chara?.LvData.Lv ?? 0));
		}

		/// <summary>
		/// Returns an empty string when the character is missing or has no costume set; otherwise
		/// returns the costume's table id.
		/// </summary>
		private ScrArg getCharaCostumeId(ScrArg argId)
		{
			var chara = this.getChara(Util.convArgtoHash(argId));
			var costumeId = chara?.CostumeId;
			if(costumeId == null) return ScrArg.ret(string.Empty);
			var accessor = Singleton<Costume_BaseTableAccessor>.Instance;
			return ScrArg.ret(accessor.getId(costumeId.Value));
		}

		/// <summary>
		/// argIdx is a zero-based slot index. A missing character returns a false value rather than
		/// a string. A missing slot list, an index outside 0..Count-1, or an empty slot (id 0)
		/// returns an empty string.
		/// </summary>
		private ScrArg getCharaAccessroryId(ScrArg argId, ScrArg argIdx)
		{
			var chara = this.getChara(Util.convArgtoHash(argId));
			if(chara == null) return ScrArg.ret(false);
			var acsSlots = chara.AcsSlots;
			if(acsSlots == null) return ScrArg.ret(string.Empty);
			if(argIdx.I32 < 0 || acsSlots.Count <= argIdx.I32) return ScrArg.ret(string.Empty);
			var acsId = acsSlots[argIdx.I32];
			if(acsId == 0) return ScrArg.ret(string.Empty);
			var accessor = Singleton<Accessory_BaseTableAccessor>.Instance;
			return ScrArg.ret(accessor.getId(acsId));
		}

		/// <summary>
		/// Prefix match, not equality: the result is true if any filled slot's table id starts with
		/// argAcsId.Str. So a short prefix matches a whole family of ids, and an empty prefix
		/// matches any equipped accessory.
		/// </summary>
		private ScrArg isCharaEquipAccessrory(ScrArg argCharaId, ScrArg argAcsId)
		{
			var chara = this.getChara(Util.convArgtoHash(argCharaId));
			if(chara == null) return ScrArg.ret(false);
			var acsSlots = chara.AcsSlots;
			if(acsSlots == null) return ScrArg.ret(false);

			var accessor = Singleton<Accessory_BaseTableAccessor>.Instance;
			var prefix = argAcsId.Str;
			bool isEquip = false;
			foreach(var acsId in acsSlots)
			{
				// Empty slots (id 0) are skipped before the table lookup.
				if(acsId == 0) continue;
				if(!accessor.getId(acsId).StartsWith(prefix)) continue;
				isEquip = true;
				break;
			}
			return ScrArg.ret(isEquip);
		}

		/// <summary>
		/// The id is first tried as a character key. If that succeeds, it is replaced by that
		/// character's ActressId; otherwise it is used directly as an actress key. Returns null
		/// when the final key is absent.
		/// </summary>
		private Actress getActress(uint id)
		{
			var chara = this.getChara(id);
			if(chara != null) id = chara.ActressId;
			Actress ret;
			if(!UserStatus.Instance.actressList.TryGetValue(id, out ret)) return null;
			return ret;
		}

		/// <summary>
		/// Returns null instead of throwing when the key is absent, which lets callers use ?. and
		/// ?? defaults.
		/// </summary>
		private Chara getChara(uint id)
		{
			Chara ret;
			if(!UserStatus.Instance.characterList.TryGetValue(id, out ret)) return null;
			return ret;
		}

		/// <summary>
		/// Cached CRC32 hashes of the resource names, where 0 means "not yet computed". They are
		/// static, so every UserDataBinder shares them.
		/// </summary>
		private static uint expH_g = 0;
		private static uint mExpH_g = 0;
		private static uint goldH_g = 0;
		private static uint gemH_g = 0;
		private static uint energyH_g = 0;
		private static uint gachaPH_g = 0;
	} // class UserDataBinder
} // namespace Scenario
