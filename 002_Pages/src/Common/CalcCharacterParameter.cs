/*
 * Computes a character's stats from the character plus arm and leg equipment and a short and a
 * long weapon, all held in one Setting. Each public stat property computes its value on first read
 * and caches it in a private field, so later reads return the same object. HP, attacks, defence
 * and speed add the pieces' base values, then add passive-skill bonuses from each piece's own
 * skills and, for armaments, its memoca slots, filtered by check timing and activation triggers.
 * Attribute values take each weapon's highest long and short attribute and add matching passive
 * bonuses, while Cost compares summed gear cost with the character's capacity.
 */
using System.Collections.Generic;

namespace Common
{
	namespace Helper
	{
		public sealed class CalcCharacterParameter
		{
			public enum WepSType
			{
				Sword = 1, Hammer, Spear, Dagger, HandGun,
			}
			public enum WepLType
			{
				Riful = 1, Bazooka, Twin, Sniper,
			}
			/// <summary>
			/// Looks the display name up in the table built by the static constructor; a value
			/// outside the enum throws KeyNotFoundException.
			/// </summary>
			public static string TypeName(WepSType type) { return wepSName_g[(int)type]; }
			public static string TypeName(WepLType type) { return wepLName_g[(int)type]; }
			/// <summary>
			/// A stat split into the summed base value and the passive-skill bonus computed on top
			/// of it.
			/// </summary>
			public class Param
			{
				public readonly int basis;
				public readonly int skillUp;
				public Param(int basis, int skillUp) { this.basis = basis; this.skillUp = skillUp; }
				public int Total { get { return basis + skillUp; } }
			}
			public class CostParam
			{
				public readonly int total;
				public readonly int capacity;
				public CostParam(int total, int capacity) { this.total = total; this.capacity = capacity; }
				/// <summary>
				/// Over only when total strictly exceeds capacity: total 12 against capacity 12 is
				/// not over.
				/// </summary>
				public bool IsOver { get { return capacity < total; } }
			}
			/// <summary>
			/// Any of the five pieces may be null; the calculations below skip a null piece or
			/// count it as zero.
			/// </summary>
			public class Setting
			{
				public readonly UserData.Chara chara;
				public readonly UserData.Equip equA;
				public readonly UserData.Equip equL;
				public readonly UserData.Wep wepS;
				public readonly UserData.Wep wepL;
				public Setting(UserData.Chara chara, UserData.Equip equA, UserData.Equip equL
				, UserData.Wep wepS, UserData.Wep wepL)
				{
					this.chara = chara;
					this.equA = equA;
					this.equL = equL;
					this.wepS = wepS;
					this.wepL = wepL;
				}
			}
			/// <summary>
			/// Holds the chosen long and short attribute of a weapon as an array index plus its
			/// value after passive bonuses.
			/// </summary>
			public class AttrParam
			{
				private enum AttrType { Long, Short, }
				public struct Info
				{
					public int index;
					public int value;
					/// <summary>
					/// Keeps the larger value; on a tie this instance wins.
					/// </summary>
					public Info comp(Info a) { return value >= a.value ? this : a; }
					/// <summary>
					/// A null argument returns this unchanged; otherwise the comparison is made
					/// from the argument's side, so on a tie the argument wins.
					/// </summary>
					public Info comp(Info? a) { return a.HasValue ? a.Value.comp(this) : this; }
				}
				public readonly Info infoL;
				public readonly Info infoS;
				private static int attrIdx0_g = -1;
				/// <summary>
				/// Starting index for the scan in calcIdx; it is set to 0 on first read.
				/// </summary>
				private static int AttrIdx0
				{
					get
					{
						if (attrIdx0_g == -1)
						{
							attrIdx0_g = 0;
						}
						return attrIdx0_g;
					}
				}
				private Dictionary<int, short[]> attrArray_;
				private SkillpassiveTableAccessor pT_ = Singleton<SkillpassiveTableAccessor>.Instance;
				private SkilldetailTableAccessor dT_ = Singleton<SkilldetailTableAccessor>.Instance;
				private Attack_AttributeTableAccessor aT_ = Singleton<Attack_AttributeTableAccessor>.Instance;
				private MemocaTableAccessor mT_ = Singleton<MemocaTableAccessor>.Instance;
				public AttrParam(Info longParam, Info shortParam) { infoL = longParam; infoS = shortParam; }
				/// <summary>
				/// With null data, for example no weapon in that slot, the constructor returns
				/// early and both infos keep their defaults of index 0 and value 0.
				/// </summary>
				public AttrParam(UserData.LvData data, Setting setting = null)
				{
					if (data == null)
					{
						return;
					}
					// Key 0 matches AttrType.Long and key 1 matches AttrType.Short, so calcIdx and
					// calcVal can index by the enum's integer value.
					attrArray_ = new Dictionary<int, short[]>() { { 0, data.LAttr }, { 1, data.SAttr }, };
					int index = calcIdx(AttrType.Long, data);
					infoL = new Info() { index = index, value = calcVal(AttrType.Long, data, index, setting) };
					index = calcIdx(AttrType.Short, data);
					infoS = new Info() { index = index, value = calcVal(AttrType.Short, data, index, setting) };
				}
				/// <summary>
				/// Returns the position of the largest entry, keeping the first one on ties because
				/// the comparison is strict: {3, 7, 7, 2} gives 1.
				/// </summary>
				private int calcIdx(AttrType type, UserData.LvData data)
				{
					var array = attrArray_[(int)type];
					int b = 0;
					int a = AttrIdx0;
					for (int n = array.Length; a < n; a++)
					{
						if (array[b] < array[a])
						{
							b = a;
						}
					}
					return b;
				}
				/// <summary>
				/// Adds to the attribute at the chosen index the passive bonuses from every piece
				/// in the setting that target that same attribute.
				/// </summary>
				private int calcVal(AttrType type, UserData.LvData data, int index, Setting setting)
				{
					short[] attr = (type == AttrType.Long ? data.LAttr : data.SAttr);
					// Scans the skill's details and returns the bonus of the first one whose value
					// string names a known attack attribute, whose array index matches, and whose
					// category is 13; no such detail gives 0.
					System.Func<uint, int, float> calcAdditional = (uid, b) =>
					{
						var list = pT_.getDetailList(uid);
						for (int i = list.Count, a = 0; a < i; a++)
						{
							uint detailId = list[a];
							string name = dT_.getValueStr(detailId);
							if (!aT_.containsKey(name))
							{
								continue;
							}
							// The attribute's array index in the attack attribute table must equal
							// the chosen index plus 4.
							if (index + 4 != aT_.getArrayIndex(name))
							{
								continue;
							}
							var dType = dT_.getType(detailId);
							// The detail type packs a category in the hundreds and a value kind in
							// the last two digits: 1302 is category 13, kind 2 (Direct).
							int category = dType / 100;
							if (category == 13)
							{
								int adjust = dType % 100;
								float detailValue = dT_.getValue(detailId);
								if (adjust == (int)SkillValueType.Ratio)
								{
									// Ratio kinds scale the base attribute: base 40 with a detail
									// value of 25 gives 10.
									return b * detailValue / 100.0f;
								}
								else if (adjust == (int)SkillValueType.Direct)
								{
									return detailValue;
								}
							}
						}
						return 0.0f;
					};
					// Sums calcAdditional over a piece's nonzero passive skills with check timing
					// 1; unlike calcSkillUp, activation triggers are not tested here.
					System.Func<UserData.LvData, float> calcSkillAttr = (lvData) =>
					{
						float additional = 0.0f;
						foreach (var uid in lvData.PsvSkills)
						{
							if (uid == 0)
							{
								continue;
							}
							if (pT_.getCheckTiming(uid) != 1)
							{
								continue;
							}
							additional += calcAdditional(uid, attr[index]);
						}
						return additional;
					};
					// Reads each memoca slot, converts its passive skill id, and adds its bonus
					// under the same timing rule as calcSkillAttr.
					System.Func<UserData.Arma, float> calcMemocaAttr = (arma) =>
					{
						float additional = 0.0f;
						for (int i = arma.MemocaSlotNum, n = 0; n < i; n++)
						{
							uint memocaId = arma.getMemoca(n);
							if (memocaId == 0)
							{
								continue;
							}
							uint id = StrId.cnv(mT_.getPassiveSkillId(memocaId));
							if (pT_.getCheckTiming(id) != 1)
							{
								continue;
							}
							if (id != 0)
							{
								additional += calcAdditional(id, attr[index]);
							}
						}
						return additional;
					};
					float result = 0.0f;
					// The character contributes only its own skills; the four gear pieces also add
					// their memoca bonuses, but only when their passive skill array is not null.
					if (setting?.chara?.LvData.PsvSkills != null)
					{
						result += calcSkillAttr(setting.chara.LvData);
					}
					if (setting?.equA?.LvData.PsvSkills != null)
					{
						result += calcSkillAttr(setting.equA.LvData);
						result += calcMemocaAttr(setting.equA);
					}
					if (setting?.equL?.LvData.PsvSkills != null)
					{
						result += calcSkillAttr(setting.equL.LvData);
						result += calcMemocaAttr(setting.equL);
					}
					if (setting?.wepL?.LvData.PsvSkills != null)
					{
						result += calcSkillAttr(setting.wepL.LvData);
						result += calcMemocaAttr(setting.wepL);
					}
					if (setting?.wepS?.LvData.PsvSkills != null)
					{
						result += calcSkillAttr(setting.wepS.LvData);
						result += calcMemocaAttr(setting.wepS);
					}
					// The summed bonus is truncated toward zero by the short cast, so 10.9 adds
					// 10.
					return attrArray_[(int)type][index] + (short)result;
				}
			}
			public readonly Setting setting;
			private static Dictionary<int, string> wepSName_g, wepLName_g;
			/// <summary>
			/// Builds the weapon type display names from message keys once, keyed by each enum's
			/// integer value.
			/// </summary>
			static CalcCharacterParameter()
			{
				wepSName_g = new Dictionary<int, string>()
				{
					{ (int)WepSType.Dagger, Configs.getMessageStr("P_ARMATOP_MSG_ARMALIST_WEAPON_DAGGER") },
					{ (int)WepSType.Hammer, Configs.getMessageStr("P_ARMATOP_MSG_ARMALIST_WEAPON_HAMMER") },
					{ (int)WepSType.Spear, Configs.getMessageStr("P_ARMATOP_MSG_ARMALIST_WEAPON_SPEAR") },
					{ (int)WepSType.Sword, Configs.getMessageStr("P_ARMATOP_MSG_ARMALIST_WEAPON_SWORD") },
					{ (int)WepSType.HandGun, Configs.getMessageStr("P_ARMATOP_MSG_ARMALIST_WEAPON_HANDGUN") },
				};
				wepLName_g = new Dictionary<int, string>()
				{
					{ (int)WepLType.Bazooka, Configs.getMessageStr("P_ARMATOP_MSG_ARMALIST_WEAPON_BAZOOKA") },
					{ (int)WepLType.Riful, Configs.getMessageStr("P_ARMATOP_MSG_ARMALIST_WEAPON_RIFUL") },
					{ (int)WepLType.Sniper, Configs.getMessageStr("P_ARMATOP_MSG_ARMALIST_WEAPON_SNIPER") },
					{ (int)WepLType.Twin, Configs.getMessageStr("P_ARMATOP_MSG_ARMALIST_WEAPON_TWIN") },
				};
			}
			public CalcCharacterParameter(UserData.Chara chara, UserData.Equip equA, UserData.Equip equL
			, UserData.Wep wepS, UserData.Wep wepL)
			{
				setting = new Setting(chara, equA, equL, wepS, wepL);
			}
			/// <summary>
			/// Takes the character's currently equipped arm and leg gear and short and long
			/// weapons.
			/// </summary>
			public CalcCharacterParameter(UserData.Unit unit)
			{
				setting = new Setting(unit.Character
				, unit.Character.ArmEquip, unit.Character.LegEquip
				, unit.Character.WepShort, unit.Character.WepLong);
			}
			public CalcCharacterParameter(UserData.Chara data)
			{
				setting = new Setting(data
				, data.ArmEquip, data.LegEquip
				, data.WepShort, data.WepLong);
			}
			/// <summary>
			/// Category codes as they appear in the hundreds of a skill detail type.
			/// </summary>
			private enum SkillCat
			{
				LAtk = 2, SAtk = 3, Def = 4, Spd = 8,
				Attr2nd = 13, Hp = 14, Attr1st = 16,
			}
			private enum SkillValueType
			{
				Ratio = 1, Direct,
			}
			private enum Attr1stType
			{
				Strike = 0, Slash, Bullet, Energy,
			}
			// conditionValue
			// WeaponType
			private enum ConditionGear
			{
				/// <summary>
				/// Trigger values for the IsGear condition: 1xx codes test the short weapon's type,
				/// 2xx codes the long weapon's type.
				/// </summary>
				HandGun = 105, Dagger = 104, Sword = 101, Hammer = 102, Spear = 103,
				Riful = 201, Twin = 203, Bazooka = 202, Sniper = 204,
			}
			private enum ConditionType
			{
				IsGear = 3101, IsActress = 7101,
			}
			public int Level { get { return setting.chara.LvData.Lv; } }
			/// <summary>
			/// The five base stats share calcPrm, each selecting its own category.
			/// </summary>
			public Param Hp { get { return hp_ ?? (hp_ = calcPrm(SkillCat.Hp)); } }
			public Param LAtk { get { return lAtk_ ?? (lAtk_ = calcPrm(SkillCat.LAtk)); } }
			public Param SAtk { get { return sAtk_ ?? (sAtk_ = calcPrm(SkillCat.SAtk)); } }
			public Param Def { get { return def_ ?? (def_ = calcPrm(SkillCat.Def)); } }
			public Param Spd { get { return spd_ ?? (spd_ = calcPrm(SkillCat.Spd)); } }
			public Param WepLSP { get { return lAtkSP_ ?? (lAtkSP_ = calcWepLSP()); } }
			public Param WepSSP { get { return sAtkSP_ ?? (sAtkSP_ = calcWepSSP()); } }
			public Param Stamina { get { return stamina_ ?? (stamina_ = calcStamina()); } }
			public CostParam Cost { get { return cost_ ?? (cost_ = calcCost()); } }
			public AttrParam WepLAttr { get { return wepLAttr_ ?? (wepLAttr_ = new AttrParam(setting.wepL?.LvData, setting)); } }
			public AttrParam WepSAttr { get { return wepSAttr_ ?? (wepSAttr_ = new AttrParam(setting.wepS?.LvData, setting)); } }
			/// <summary>
			/// Combines both weapons by starting from a zero Info and comparing against the long
			/// then the short weapon; on equal values the short weapon's attribute wins, and a
			/// value below 0 leaves index 0 with value 0.
			/// </summary>
			public AttrParam Attr
			{
				get
				{
					return attr_ ?? (attr_ = new AttrParam(new AttrParam.Info().comp(WepLAttr?.infoL).comp(WepSAttr?.infoL)
					, new AttrParam.Info().comp(WepLAttr?.infoS).comp(WepSAttr?.infoS)));
				}
			}
			private Param hp_, lAtk_, sAtk_, def_, spd_, lAtkSP_, sAtkSP_, stamina_;
			private AttrParam wepLAttr_, wepSAttr_, attr_;
			private CostParam cost_;
			private Param calcWepLSP()
			{
				int basis = setting.wepL?.SkillPoint ?? 0;
				float multiplier = 0.0f;
				float addition = 0.0f;
				return new Param(basis, (int)(basis * multiplier + addition));
			}
			private Param calcWepSSP()
			{
				int basis = setting.wepS?.SkillPoint ?? 0;
				float multiplier = 0.0f;
				float addition = 0.0f;
				return new Param(basis, (int)(basis * multiplier + addition));
			}
			private Param calcStamina()
			{
				return new Param(100, 100);
			}
			/// <summary>
			/// Adds the cost of all four gear pieces, taking a missing piece as 0, and sets it
			/// against the character's cost capacity.
			/// </summary>
			private CostParam calcCost()
			{
				int total = (setting.equA?.LvData?.Cost ?? 0) + (setting.equL?.LvData?.Cost ?? 0)
				+ (setting.wepS?.LvData?.Cost ?? 0) + (setting.wepL?.LvData?.Cost ?? 0);
				return new CostParam(total, setting.chara?.LvData?.Cost ?? 0);
			}
			/// <summary>
			/// Reads one stat from a piece's level data, treating missing data as 0; categories
			/// other than the five stats return 0.
			/// </summary>
			private static short getPrmCore(UserData.BaseWithLvData data, SkillCat cat)
			{
				switch (cat)
				{
				case SkillCat.Hp: return data?.LvData?.Hp ?? 0;
				case SkillCat.LAtk: return data?.LvData?.LAtk ?? 0;
				case SkillCat.SAtk: return data?.LvData?.SAtk ?? 0;
				case SkillCat.Def: return data?.LvData?.Def ?? 0;
				case SkillCat.Spd: return data?.LvData?.Spd ?? 0;
				default: return 0;
				}
			}
			/// <summary>
			/// The arm and leg equipment add to every stat except the two attacks. Example: HP 500
			/// on the character, 50 and 30 on the equipment and none on weapons gives a basis of
			/// 580, and every piece's skill bonus is computed against that combined 580.
			/// </summary>
			private Param calcPrm(SkillCat cat)
			{
				int basis = getPrmCore(setting.chara, cat)
				+ (cat != SkillCat.SAtk && cat != SkillCat.LAtk
					? getPrmCore(setting.equA, cat) + getPrmCore(setting.equL, cat) : 0)
				+ getPrmCore(setting.wepL, cat) + getPrmCore(setting.wepS, cat);
				return new Param(basis
				, calcSkillUp(basis, setting.chara, cat, setting)
				+ calcSkillUp(basis, setting.equA, cat, setting)
				+ calcSkillUp(basis, setting.equL, cat, setting)
				+ calcSkillUp(basis, setting.wepL, cat, setting)
				+ calcSkillUp(basis, setting.wepS, cat, setting)
				);
			}
			/// <summary>
			/// Returns the floored sum of one piece's passive bonuses for the category; a null
			/// piece or a null skill array gives 0.
			/// </summary>
			private static int calcSkillUp(int b, UserData.BaseWithLvData data, SkillCat cat, Setting setting)
			{
				if (data == null || data.LvData.PsvSkills == null)
				{
					return 0;
				}
				var pT = Singleton<SkillpassiveTableAccessor>.Instance;
				var dT = Singleton<SkilldetailTableAccessor>.Instance;
				var wT = Singleton<Weapon_BaseTableAccessor>.Instance;
				var aT = Singleton<Attack_AttributeTableAccessor>.Instance;
				// Category 16 details apply to long attack only for Bullet or Energy and to short
				// attack only for Strike or Slash, and only when that weapon's first attribute is
				// the same type.
				System.Func<string, bool> isMatchAttr1st = (detailId) =>
				{
					int type = aT.getArrayIndex(dT.getValueStr(detailId));
					if (cat == SkillCat.LAtk
					&& (type == (int)Attr1stType.Bullet || type == (int)Attr1stType.Energy)
					)
					{
						return setting.wepL != null && wT.getAttribute1st(setting.wepL.Id) == type;
					}
					else if (cat == SkillCat.SAtk
					&& (type == (int)Attr1stType.Strike || type == (int)Attr1stType.Slash)
					)
					{
						return setting.wepS != null && wT.getAttribute1st(setting.wepS.Id) == type;
					}
					return false;
				};
				// Only the first matching detail of a skill counts: a Ratio detail gives b times
				// the value over 100, so 10 on a basis of 580 gives 58, and a Direct detail adds
				// its value as is.
				System.Func<uint, float> calcDetailValue = (uid) =>
				{
					var list = pT.getDetailList(uid);
					for (int i = list.Count, a = 0; a < i; a++)
					{
						var dType = dT.getType(list[a]);
						int category = dType / 100;
						if (category == (int)SkillCat.Attr1st)
						{
							if (!isMatchAttr1st(dT.getId(list[a])))
							{
								// next index
								continue;
							}
						}
						else if (category != (int)cat)
						{
							// next index
							continue;
						}
						int adjust = dType % 100;
						if (adjust == (int)SkillValueType.Ratio)
						{
							float detailValue = dT.getValue(list[a]);
							return b * detailValue / 100.0f;
						}
						else if (adjust == (int)SkillValueType.Direct)
						{
							// direct : +xx
							float detailValue = dT.getValue(list[a]);
							return detailValue;
						}
					}
					return 0.0f;
				};
				// Skills must have check timing 1 and pass isConditionParam before their bonus is
				// added.
				float result = 0.0f;
				for (int i = 0, n = data.LvData.PsvSkills.Length; i < n; i++)
				{
					var uid = data.LvData.PsvSkills[i];
					if (pT.getCheckTiming(uid) != 1)
					{
						continue;
					}
					// activation condition
					if (!isConditionParam(uid, setting))
					{
						continue;
					}
					result += calcDetailValue(uid);
				}
				// Armaments also carry memoca slots; each nonzero memoca's passive skill passes
				// the same timing and activation checks before being added.
				if (data is UserData.Arma)
				{
					var arma = (UserData.Arma)data;
					for (int i = arma.MemocaSlotNum, a = 0; a < i; a++)
					{
						uint memocaId = arma.getMemoca(a);
						if (memocaId == 0)
						{
							continue;
						}
						var mT = Singleton<MemocaTableAccessor>.Instance;
						uint uid = StrId.cnv(mT.getPassiveSkillId(memocaId));
						if (pT.getCheckTiming(uid) != 1)
						{
							continue;
						}
						if (uid != 0)
						{
							// activation condition
							if (!isConditionParam(uid, setting))
							{
								continue;
							}
							result += calcDetailValue(uid);
						}
					}
				}
				// Flooring happens once on the piece's total, so 12.4 and 3.7 give 16 rather than
				// 15.
				return UnityEngine.Mathf.FloorToInt(result);
			}
			/// <summary>
			/// A skill with no triggers always applies; otherwise only its first trigger is tested,
			/// and a trigger type other than IsGear or IsActress makes the skill inactive.
			/// </summary>
			private static bool isConditionParam(uint uid, Setting setting)
			{
				var pT = Singleton<SkillpassiveTableAccessor>.InstanceOrNull;
				var tT = Singleton<SkilltriggerTableAccessor>.Instance;
				var args = pT.getActivateTriggerList(uid);
				// no condition
				if (args.Count == 0)
				{
					return true;
				}
				// check data_0 args, use first arg
				int condType = tT.getType(args[0]);
				if (condType == (int)ConditionType.IsGear)
				{
					// The trigger value is a ConditionGear code; an empty matching weapon slot or
					// an unlisted code fails the condition.
					int index = (int)tT.getValue(args[0]);
					var wT = Singleton<Weapon_BaseTableAccessor>.InstanceOrNull;
					switch ((ConditionGear)index)
					{
					case ConditionGear.HandGun: return setting.wepS != null ? wT.getType(setting.wepS.Id) == (int)WepSType.HandGun : false;
					case ConditionGear.Dagger: return setting.wepS != null ? wT.getType(setting.wepS.Id) == (int)WepSType.Dagger : false;
					case ConditionGear.Sword: return setting.wepS != null ? wT.getType(setting.wepS.Id) == (int)WepSType.Sword : false;
					case ConditionGear.Hammer: return setting.wepS != null ? wT.getType(setting.wepS.Id) == (int)WepSType.Hammer : false;
					case ConditionGear.Spear: return setting.wepS != null ? wT.getType(setting.wepS.Id) == (int)WepSType.Spear : false;
					case ConditionGear.Riful: return setting.wepL != null ? wT.getType(setting.wepL.Id) == (int)WepLType.Riful : false;
					case ConditionGear.Twin: return setting.wepL != null ? wT.getType(setting.wepL.Id) == (int)WepLType.Twin : false;
					case ConditionGear.Bazooka: return setting.wepL != null ? wT.getType(setting.wepL.Id) == (int)WepLType.Bazooka : false;
					case ConditionGear.Sniper: return setting.wepL != null ? wT.getType(setting.wepL.Id) == (int)WepLType.Sniper : false;
					}
					return false;
				}
				else if (condType == (int)ConditionType.IsActress)
				{
					// The trigger's value string, converted with StrId.cnv, must equal the
					// character's actress id.
					string data_0 = tT.getValueStr(args[0]);
					return setting?.chara?.ActressId == StrId.cnv(data_0);
				}
				return false;
			}
		}
	}
}
