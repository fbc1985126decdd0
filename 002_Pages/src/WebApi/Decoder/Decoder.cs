/*
 * Gives typed, read-only views over decoded data passed to each constructor as a raw object,
 * covering parties, prizes, profiles, quest chapters and sections, rewards, resources, scenarios
 * and settings. Each class hands its object to the BakedBase constructor and exposes properties
 * that look up a fixed key on every access through the base helpers; the getters themselves store
 * nothing. List properties run the raw elements through Select into new wrapper instances and
 * build a fresh List with ToList, keeping null elements as null. Optional keys are checked with
 * ContainsKey and give null when absent, while required keys are read directly. Classes with a
 * single Value property treat their whole input as an array instead of a map.
 */
namespace WebApi.Decoder
{
	/// <summary>
	/// View of one party map holding a number, a type string and a slot list, all three read
	/// without any presence check.
	/// </summary>
	public sealed class CommonPartyType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public long PartyNumber
		{
			get
			{
				return asMapInteger("party_number");
			}
		}
		
		public string PartyType
		{
			get
			{
				return asMapString("party_type");
			}
		}
		
		public global::System.Collections.Generic.IList<CommonPartySlotType> Slots
		{
			get
			{
				// Each read builds a new List from the "slots" array, so edits to the returned
				// list are not kept and repeated reads allocate again. For an input array of
				// [{...}, null], the result has two entries: a CommonPartySlotType and a plain
				// null, because the lambda does not wrap null elements.
				return (global::System.Collections.Generic.IList<CommonPartySlotType>)global::System.Linq.Enumerable.ToList<CommonPartySlotType>(global::System.Linq.Enumerable.Select<object, CommonPartySlotType>((global::System.Collections.Generic.IEnumerable<object>)asMapArrayAny("slots"), new global::System.Func<object, CommonPartySlotType>((object i) =>
				{
					return i != null ? new CommonPartySlotType(i) : (CommonPartySlotType)null;
				})));
			}
		}
		
		public CommonPartyType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// View of a map with three integer counters and an optional reward list.
	/// </summary>
	public sealed class CommonPerfectBonusInfo : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public long ConsecutiveSuccessNumber
		{
			get
			{
				return asMapInteger("consecutive_success_number");
			}
		}
		
		public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonRewardType> Rewards
		{
			get
			{
				// "rewards" is checked with ContainsKey first, so a map without that key gives
				// null rather than a list. A present array is projected one element at a time into
				// CommonRewardType, keeping null elements as null, and a new list is built on
				// every read.
				return (global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonRewardType>)(AsMapAny.ContainsKey("rewards") ? global::System.Linq.Enumerable.ToList<global::WebApi.Decoder.CommonRewardType>((global::System.Collections.Generic.IEnumerable<global::WebApi.Decoder.CommonRewardType>)global::System.Linq.Enumerable.Select<object, global::WebApi.Decoder.CommonRewardType>((global::System.Collections.Generic.IEnumerable<object>)asMapArrayAny("rewards"), new global::System.Func<object, global::WebApi.Decoder.CommonRewardType>((object i) =>
				{
					return i != null ? new global::WebApi.Decoder.CommonRewardType(i) : (global::WebApi.Decoder.CommonRewardType)null;
				}))) : null);
			}
		}
		
		public long SuccessNumber
		{
			get
			{
				return asMapInteger("success_number");
			}
		}
		
		public long SuccessNumberToGachapoint
		{
			get
			{
				return asMapInteger("success_number_to_gachapoint");
			}
		}
		
		public CommonPerfectBonusInfo(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Pairs one unit with its equipment and weapon lists. The constructor only passes the raw
	/// object to BakedBase, as in the other classes.
	/// </summary>
	public sealed class CommonPresetUnitType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public CommonPresetUnitType(object yaml) : base(yaml)
		{
		}
		
		public global::System.Collections.Generic.IList<CommonEquipmentV2Type> Equipments
		{
			get
			{
				// Reads "equipments" with no presence check and returns a new list on each access,
				// just as Weapons does with "weapons".
				return (global::System.Collections.Generic.IList<CommonEquipmentV2Type>)global::System.Linq.Enumerable.ToList<CommonEquipmentV2Type>(global::System.Linq.Enumerable.Select<object, CommonEquipmentV2Type>((global::System.Collections.Generic.IEnumerable<object>)asMapArrayAny("equipments"), new global::System.Func<object, CommonEquipmentV2Type>((object i) =>
				{
					return i != null ? new CommonEquipmentV2Type(i) : (CommonEquipmentV2Type)null;
				})));
			}
		}
		
		public CommonUnitV2Type Unit
		{
			get
			{
				object a;
				// The map indexer is used without ContainsKey, so the result is null only when the
				// stored value is null. A new CommonUnitV2Type is created on every read.
				a = AsMapAny["unit"];
				return a != null ? new CommonUnitV2Type(a) : (CommonUnitV2Type)null;
			}
		}
		
		public global::System.Collections.Generic.IList<CommonWeaponV2Type> Weapons
		{
			get
			{
				return (global::System.Collections.Generic.IList<CommonWeaponV2Type>)global::System.Linq.Enumerable.ToList<CommonWeaponV2Type>(global::System.Linq.Enumerable.Select<object, CommonWeaponV2Type>((global::System.Collections.Generic.IEnumerable<object>)asMapArrayAny("weapons"), new global::System.Func<object, CommonWeaponV2Type>((object i) =>
				{
					return i != null ? new CommonWeaponV2Type(i) : (CommonWeaponV2Type)null;
				})));
			}
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Wraps an input that is itself an array. Value reads it through AsArrayAny instead of through
	/// a map key.
	/// </summary>
	public sealed class CommonPresetUnitsType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public global::System.Collections.Generic.IList<CommonPresetUnitType> Value
		{
			get
			{
				// Each element becomes a CommonPresetUnitType, null elements stay null, and the
				// list is rebuilt on every call.
				return (global::System.Collections.Generic.IList<CommonPresetUnitType>)global::System.Linq.Enumerable.ToList<CommonPresetUnitType>(global::System.Linq.Enumerable.Select<object, CommonPresetUnitType>((global::System.Collections.Generic.IEnumerable<object>)AsArrayAny, new global::System.Func<object, CommonPresetUnitType>((object i) =>
				{
					return i != null ? new CommonPresetUnitType(i) : (CommonPresetUnitType)null;
				})));
			}
		}
		
		public CommonPresetUnitsType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// One prize, with an optional bonus plus conversion item name, equipment id list, existence
	/// flag and unit.
	/// </summary>
	public sealed class CommonPrizeType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		/// <summary>
		/// Nested view of the "bonus" map that reads an amount and a catalog id.
		/// </summary>
		public sealed class BonusType : global::JsonSchemaBakedClassGenerator.BakedBase
		{
			public long Amount
			{
				get
				{
					return asMapInteger("amount");
				}
			}
			
			public string CatalogId
			{
				get
				{
					return asMapString("catalog_id");
				}
			}
			
			public BonusType(object yaml) : base(yaml)
			{
			}
		}
		
		public CommonPrizeType.BonusType Bonus
		{
			get
			{
				CommonPrizeType.BonusType a;
				// Bonus checks only whether the key exists, whereas Unit below checks the value. A
				// present "bonus" key is therefore always wrapped, whatever it holds.
				a = !AsMapAny.ContainsKey("bonus") ? null : new CommonPrizeType.BonusType(AsMapAny["bonus"]);
				return a;
			}
		}
		
		public string ConvertItem
		{
			get
			{
				return asMapString("convert_item");
			}
		}
		
		public global::System.Collections.Generic.IList<string> EquipmentIds
		{
			get
			{
				// The result of asMapArrayString is cast to IList<string> with no presence check
				// on "equipment_ids".
				return (global::System.Collections.Generic.IList<string>)asMapArrayString("equipment_ids");
			}
		}
		
		public bool IsAlreadyExists
		{
			get
			{
				return asMapBoolean("is_already_exists");
			}
		}
		
		public CommonUnitV2Type Unit
		{
			get
			{
				object a;
				// As in CommonPresetUnitType, only a null stored value gives a null Unit; an
				// absent key is not tested here.
				a = AsMapAny["unit"];
				return a != null ? new CommonUnitV2Type(a) : (CommonUnitV2Type)null;
			}
		}
		
		public CommonPrizeType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Array-shaped input whose elements are each viewed as a CommonPrizeType.
	/// </summary>
	public sealed class CommonPrizesType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public global::System.Collections.Generic.IList<CommonPrizeType> Value
		{
			get
			{
				// Null elements pass through as null, and each read gives a new list.
				return (global::System.Collections.Generic.IList<CommonPrizeType>)global::System.Linq.Enumerable.ToList<CommonPrizeType>(global::System.Linq.Enumerable.Select<object, CommonPrizeType>((global::System.Collections.Generic.IEnumerable<object>)AsArrayAny, new global::System.Func<object, CommonPrizeType>((object i) =>
				{
					return i != null ? new CommonPrizeType(i) : (CommonPrizeType)null;
				})));
			}
		}
		
		public CommonPrizesType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Profile view in which Birthday, UserCode and MemberUrl are optional and every other field is
	/// read as required.
	/// </summary>
	public sealed class CommonProfileType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public string Birthday
		{
			get
			{
				// A missing "birthday" key gives null. Otherwise the value comes from asMapString.
				return AsMapAny.ContainsKey("birthday") ? asMapString("birthday") : (string)null;
			}
		}
		
		public string Comment
		{
			get
			{
				return asMapString("comment");
			}
		}
		
		public long Exp
		{
			get
			{
				return asMapInteger("exp");
			}
		}
		
		public long LastLoginAt
		{
			get
			{
				return asMapInteger("last_login_at");
			}
		}
		
		public long Level
		{
			get
			{
				return asMapInteger("level");
			}
		}
		
		public long MultiExp
		{
			get
			{
				return asMapInteger("multi_exp");
			}
		}
		
		public long MultiLevel
		{
			get
			{
				return asMapInteger("multi_level");
			}
		}
		
		public string Name
		{
			get
			{
				return asMapString("name");
			}
		}
		
		public string TitleId
		{
			get
			{
				return asMapString("title_id");
			}
		}
		
		public long? UserCode
		{
			get
			{
				long? a;
				// With {"user_code": 12345} this returns 12345, and without the key it returns
				// null. The nullable type lets callers tell an absent code from any stored number,
				// which the plain long properties such as UserId cannot do.
				a = !AsMapAny.ContainsKey("user_code") ? (long?)null : new long?(asMapInteger("user_code"));
				return a;
			}
		}
		
		public long UserId
		{
			get
			{
				return asMapInteger("user_id");
			}
		}
		
		public string MemberUrl
		{
			get
			{
				// Follows the same pattern as Birthday: null when "member_url" is absent.
				return AsMapAny.ContainsKey("member_url") ? asMapString("member_url") : (string)null;
			}
		}
		
		public CommonProfileType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Chapter view with an optional banner label, start and expiry values and news id, plus
	/// required ids, progress, quest type and status.
	/// </summary>
	public sealed class CommonQuestChapterType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		/// <summary>
		/// Nested view of the progress map that reads the "hard" and "normal" integers.
		/// </summary>
		public sealed class ProgressType : global::JsonSchemaBakedClassGenerator.BakedBase
		{
			public long Hard
			{
				get
				{
					return asMapInteger("hard");
				}
			}
			
			public long Normal
			{
				get
				{
					return asMapInteger("normal");
				}
			}
			
			public ProgressType(object yaml) : base(yaml)
			{
			}
		}
		
		public string BannerLabel
		{
			get
			{
				// A missing "banner_label" gives null instead of being passed to asMapString.
				return AsMapAny.ContainsKey("banner_label") ? asMapString("banner_label") : (string)null;
			}
		}
		
		public string ChapterId
		{
			get
			{
				return asMapString("chapter_id");
			}
		}
		
		public long? ExpireAt
		{
			get
			{
				long? a;
				// ExpireAt and StartAt both return null when their key is absent and wrap the
				// integer in long? when it is present.
				a = !AsMapAny.ContainsKey("expire_at") ? (long?)null : new long?(asMapInteger("expire_at"));
				return a;
			}
		}
		
		public string PartId
		{
			get
			{
				return asMapString("part_id");
			}
		}
		
		public CommonQuestChapterType.ProgressType Progress
		{
			get
			{
				object a;
				// Progress is wrapped only when the stored value is non-null; no key-presence test
				// is made.
				a = AsMapAny["progress"];
				return a != null ? new CommonQuestChapterType.ProgressType(a) : (CommonQuestChapterType.ProgressType)null;
			}
		}
		
		public long QuestType
		{
			get
			{
				return asMapInteger("quest_type");
			}
		}
		
		public string ShowNewsId
		{
			get
			{
				// Null when "show_news_id" is missing.
				return AsMapAny.ContainsKey("show_news_id") ? asMapString("show_news_id") : (string)null;
			}
		}
		
		public long? StartAt
		{
			get
			{
				long? a;
				a = !AsMapAny.ContainsKey("start_at") ? (long?)null : new long?(asMapInteger("start_at"));
				return a;
			}
		}
		
		public long Status
		{
			get
			{
				return asMapInteger("status");
			}
		}
		
		public CommonQuestChapterType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Array-shaped input of chapters, using the same element type that
	/// CommonQuestPartType.Chapters produces from a map key.
	/// </summary>
	public sealed class CommonQuestChaptersType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public global::System.Collections.Generic.IList<CommonQuestChapterType> Value
		{
			get
			{
				// A new list is built per read, and null entries are kept.
				return (global::System.Collections.Generic.IList<CommonQuestChapterType>)global::System.Linq.Enumerable.ToList<CommonQuestChapterType>(global::System.Linq.Enumerable.Select<object, CommonQuestChapterType>((global::System.Collections.Generic.IEnumerable<object>)AsArrayAny, new global::System.Func<object, CommonQuestChapterType>((object i) =>
				{
					return i != null ? new CommonQuestChapterType(i) : (CommonQuestChapterType)null;
				})));
			}
		}
		
		public CommonQuestChaptersType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// One difficulty level's record: a high score, a status and a list of booleans read from
	/// "missions".
	/// </summary>
	public sealed class CommonQuestLevelType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public long HighScore
		{
			get
			{
				return asMapInteger("high_score");
			}
		}
		
		public global::System.Collections.Generic.IList<bool> Missions
		{
			get
			{
				// The boolean list from asMapArrayBoolean is cast to IList<bool>; the key is read
				// as required.
				return (global::System.Collections.Generic.IList<bool>)asMapArrayBoolean("missions");
			}
		}
		
		public long Status
		{
			get
			{
				return asMapInteger("status");
			}
		}
		
		public CommonQuestLevelType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Part summary in which QuestType, unlike in CommonQuestPartType, is optional and nullable.
	/// </summary>
	public sealed class CommonQuestPartInfoType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public string PartId
		{
			get
			{
				return asMapString("part_id");
			}
		}
		
		public long? QuestType
		{
			get
			{
				long? a;
				// Null when "quest_type" is missing, otherwise the integer value.
				a = !AsMapAny.ContainsKey("quest_type") ? (long?)null : new long?(asMapInteger("quest_type"));
				return a;
			}
		}
		
		public long Status
		{
			get
			{
				return asMapInteger("status");
			}
		}
		
		public CommonQuestPartInfoType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Array-shaped input of part summaries.
	/// </summary>
	public sealed class CommonQuestPartInfosType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public global::System.Collections.Generic.IList<CommonQuestPartInfoType> Value
		{
			get
			{
				return (global::System.Collections.Generic.IList<CommonQuestPartInfoType>)global::System.Linq.Enumerable.ToList<CommonQuestPartInfoType>(global::System.Linq.Enumerable.Select<object, CommonQuestPartInfoType>((global::System.Collections.Generic.IEnumerable<object>)AsArrayAny, new global::System.Func<object, CommonQuestPartInfoType>((object i) =>
				{
					return i != null ? new CommonQuestPartInfoType(i) : (CommonQuestPartInfoType)null;
				})));
			}
		}
		
		public CommonQuestPartInfosType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Full part record whose "chapters" array is read as required and projected into
	/// CommonQuestChapterType.
	/// </summary>
	public sealed class CommonQuestPartType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public global::System.Collections.Generic.IList<CommonQuestChapterType> Chapters
		{
			get
			{
				// Chapters is rebuilt on each read, so callers that iterate it more than once
				// should keep the returned list.
				return (global::System.Collections.Generic.IList<CommonQuestChapterType>)global::System.Linq.Enumerable.ToList<CommonQuestChapterType>(global::System.Linq.Enumerable.Select<object, CommonQuestChapterType>((global::System.Collections.Generic.IEnumerable<object>)asMapArrayAny("chapters"), new global::System.Func<object, CommonQuestChapterType>((object i) =>
				{
					return i != null ? new CommonQuestChapterType(i) : (CommonQuestChapterType)null;
				})));
			}
		}
		
		public string PartId
		{
			get
			{
				return asMapString("part_id");
			}
		}
		
		public long Status
		{
			get
			{
				return asMapInteger("status");
			}
		}
		
		public CommonQuestPartType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Array-shaped input of full parts.
	/// </summary>
	public sealed class CommonQuestPartsType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public global::System.Collections.Generic.IList<CommonQuestPartType> Value
		{
			get
			{
				// Each element becomes a CommonQuestPartType, with null elements kept as null.
				return (global::System.Collections.Generic.IList<CommonQuestPartType>)global::System.Linq.Enumerable.ToList<CommonQuestPartType>(global::System.Linq.Enumerable.Select<object, CommonQuestPartType>((global::System.Collections.Generic.IEnumerable<object>)AsArrayAny, new global::System.Func<object, CommonQuestPartType>((object i) =>
				{
					return i != null ? new CommonQuestPartType(i) : (CommonQuestPartType)null;
				})));
			}
		}
		
		public CommonQuestPartsType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Holds only a quiz recipe id, read as a required string.
	/// </summary>
	public sealed class CommonQuestQuizType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public string QuestQuizRecipeId
		{
			get
			{
				return asMapString("quest_quiz_recipe_id");
			}
		}
		
		public CommonQuestQuizType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Section view with three CommonQuestLevelType entries (hard, normal and scenario), an
	/// optional quiz, optional banner and time values, and required ids and type.
	/// </summary>
	public sealed class CommonQuestSectionType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public string BannerLabel
		{
			get
			{
				return AsMapAny.ContainsKey("banner_label") ? asMapString("banner_label") : (string)null;
			}
		}
		
		public string ChapterId
		{
			get
			{
				return asMapString("chapter_id");
			}
		}
		
		public long? ExpireAt
		{
			get
			{
				long? a;
				a = !AsMapAny.ContainsKey("expire_at") ? (long?)null : new long?(asMapInteger("expire_at"));
				return a;
			}
		}
		
		public CommonQuestLevelType Hard
		{
			get
			{
				object a;
				// Hard, Normal and Scenario each build a new CommonQuestLevelType from their key
				// and return null only for a null stored value.
				a = AsMapAny["hard"];
				return a != null ? new CommonQuestLevelType(a) : (CommonQuestLevelType)null;
			}
		}
		
		public CommonQuestLevelType Normal
		{
			get
			{
				object a;
				a = AsMapAny["normal"];
				return a != null ? new CommonQuestLevelType(a) : (CommonQuestLevelType)null;
			}
		}
		
		public string PartId
		{
			get
			{
				return asMapString("part_id");
			}
		}
		
		public long QuestType
		{
			get
			{
				return asMapInteger("quest_type");
			}
		}
		
		public CommonQuestQuizType Quiz
		{
			get
			{
				CommonQuestQuizType a;
				// Quiz checks the key rather than the value, as Bonus does, so a present "quiz"
				// key is always wrapped.
				a = !AsMapAny.ContainsKey("quiz") ? null : new CommonQuestQuizType(AsMapAny["quiz"]);
				return a;
			}
		}
		
		public CommonQuestLevelType Scenario
		{
			get
			{
				object a;
				a = AsMapAny["scenario"];
				return a != null ? new CommonQuestLevelType(a) : (CommonQuestLevelType)null;
			}
		}
		
		public string SectionId
		{
			get
			{
				return asMapString("section_id");
			}
		}
		
		public long? StartAt
		{
			get
			{
				long? a;
				// Null when "start_at" is missing, which separates an absent start from any stored
				// integer.
				a = !AsMapAny.ContainsKey("start_at") ? (long?)null : new long?(asMapInteger("start_at"));
				return a;
			}
		}
		
		public CommonQuestSectionType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Array-shaped input of sections.
	/// </summary>
	public sealed class CommonQuestSectionssType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public global::System.Collections.Generic.IList<CommonQuestSectionType> Value
		{
			get
			{
				// The list is new on each access, and null entries stay null.
				return (global::System.Collections.Generic.IList<CommonQuestSectionType>)global::System.Linq.Enumerable.ToList<CommonQuestSectionType>(global::System.Linq.Enumerable.Select<object, CommonQuestSectionType>((global::System.Collections.Generic.IEnumerable<object>)AsArrayAny, new global::System.Func<object, CommonQuestSectionType>((object i) =>
				{
					return i != null ? new CommonQuestSectionType(i) : (CommonQuestSectionType)null;
				})));
			}
		}
		
		public CommonQuestSectionssType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Four required integer counters read straight from the map.
	/// </summary>
	public sealed class CommonResourceType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public long Energy
		{
			get
			{
				return asMapInteger("energy");
			}
		}
		
		public long GachaPoint
		{
			get
			{
				return asMapInteger("gacha_point");
			}
		}
		
		public long Gem
		{
			get
			{
				return asMapInteger("gem");
			}
		}
		
		public long Gold
		{
			get
			{
				return asMapInteger("gold");
			}
		}
		
		public CommonResourceType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Holds a single required "id" string.
	/// </summary>
	public sealed class CommonRewardIdType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public string Id
		{
			get
			{
				return asMapString("id");
			}
		}
		
		public CommonRewardIdType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Array-shaped input of reward ids.
	/// </summary>
	public sealed class CommonRewardIdsType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public global::System.Collections.Generic.IList<CommonRewardIdType> Value
		{
			get
			{
				return (global::System.Collections.Generic.IList<CommonRewardIdType>)global::System.Linq.Enumerable.ToList<CommonRewardIdType>(global::System.Linq.Enumerable.Select<object, CommonRewardIdType>((global::System.Collections.Generic.IEnumerable<object>)AsArrayAny, new global::System.Func<object, CommonRewardIdType>((object i) =>
				{
					return i != null ? new CommonRewardIdType(i) : (CommonRewardIdType)null;
				})));
			}
		}
		
		public CommonRewardIdsType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Reward view with a required amount and catalog id and six optional members, each of which
	/// gives null when its key is absent.
	/// </summary>
	public sealed class CommonRewardType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public long Amount
		{
			get
			{
				return asMapInteger("amount");
			}
		}
		
		public CommonAttachmentRewardType AttachmentItem
		{
			get
			{
				CommonAttachmentRewardType a;
				// AttachmentItem and ConvertItem check only that the key is present before
				// wrapping the stored value in a new object.
				a = !AsMapAny.ContainsKey("attachment_item") ? null : new CommonAttachmentRewardType(AsMapAny["attachment_item"]);
				return a;
			}
		}
		
		public string CatalogId
		{
			get
			{
				return asMapString("catalog_id");
			}
		}
		
		public CommonConvertedRewardType ConvertItem
		{
			get
			{
				CommonConvertedRewardType a;
				a = !AsMapAny.ContainsKey("convert_item") ? null : new CommonConvertedRewardType(AsMapAny["convert_item"]);
				return a;
			}
		}
		
		public long? GradeupCount
		{
			get
			{
				long? a;
				// GradeupCount, Level and Number each return null when their key is missing and
				// the integer otherwise.
				a = !AsMapAny.ContainsKey("gradeup_count") ? (long?)null : new long?(asMapInteger("gradeup_count"));
				return a;
			}
		}
		
		public bool? IsDuplicated
		{
			get
			{
				bool? a;
				// IsDuplicated has three states: null when "is_duplicated" is absent, and
				// otherwise true or false from asMapBoolean.
				a = !AsMapAny.ContainsKey("is_duplicated") ? (bool?)null : new bool?(asMapBoolean("is_duplicated"));
				return a;
			}
		}
		
		public long? Level
		{
			get
			{
				long? a;
				a = !AsMapAny.ContainsKey("level") ? (long?)null : new long?(asMapInteger("level"));
				return a;
			}
		}
		
		public long? Number
		{
			get
			{
				long? a;
				a = !AsMapAny.ContainsKey("number") ? (long?)null : new long?(asMapInteger("number"));
				return a;
			}
		}
		
		public CommonRewardType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Array-shaped input of rewards.
	/// </summary>
	public sealed class CommonRewardsType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public global::System.Collections.Generic.IList<CommonRewardType> Value
		{
			get
			{
				// Each element becomes a CommonRewardType, with null elements kept as null.
				return (global::System.Collections.Generic.IList<CommonRewardType>)global::System.Linq.Enumerable.ToList<CommonRewardType>(global::System.Linq.Enumerable.Select<object, CommonRewardType>((global::System.Collections.Generic.IEnumerable<object>)AsArrayAny, new global::System.Func<object, CommonRewardType>((object i) =>
				{
					return i != null ? new CommonRewardType(i) : (CommonRewardType)null;
				})));
			}
		}
		
		public CommonRewardsType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Scenario view with an optional warning flag and reason list, and a required id, status and
	/// type.
	/// </summary>
	public sealed class CommonScenarioType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public bool? PremiseWarning
		{
			get
			{
				bool? a;
				// Null when "premise_warning" is absent, so an absent flag can be told apart from
				// false.
				a = !AsMapAny.ContainsKey("premise_warning") ? (bool?)null : new bool?(asMapBoolean("premise_warning"));
				return a;
			}
		}
		
		public global::System.Collections.Generic.IList<long> Reasons
		{
			get
			{
				// Reasons is null when the key is missing. Otherwise the integer list from
				// asMapArrayInteger is cast to IList<long>.
				return (global::System.Collections.Generic.IList<long>)(AsMapAny.ContainsKey("reasons") ? asMapArrayInteger("reasons") : null);
			}
		}
		
		public string ScenarioId
		{
			get
			{
				return asMapString("scenario_id");
			}
		}
		
		public long Status
		{
			get
			{
				return asMapInteger("status");
			}
		}
		
		public long Type
		{
			get
			{
				return asMapInteger("type");
			}
		}
		
		public CommonScenarioType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Array-shaped input of scenarios.
	/// </summary>
	public sealed class CommonScenariosType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public global::System.Collections.Generic.IList<CommonScenarioType> Value
		{
			get
			{
				// A new list is built on each read, and null entries are kept.
				return (global::System.Collections.Generic.IList<CommonScenarioType>)global::System.Linq.Enumerable.ToList<CommonScenarioType>(global::System.Linq.Enumerable.Select<object, CommonScenarioType>((global::System.Collections.Generic.IEnumerable<object>)AsArrayAny, new global::System.Func<object, CommonScenarioType>((object i) =>
				{
					return i != null ? new CommonScenarioType(i) : (CommonScenarioType)null;
				})));
			}
		}
		
		public CommonScenariosType(object yaml) : base(yaml)
		{
		}
	}
}
namespace WebApi.Decoder
{
	/// <summary>
	/// Three required integer settings read straight from the map, with no presence checks.
	/// </summary>
	public sealed class CommonSettingType : global::JsonSchemaBakedClassGenerator.BakedBase
	{
		public long ParentalPass
		{
			get
			{
				return asMapInteger("parental_pass");
			}
		}
		
		public long PushNotify
		{
			get
			{
				return asMapInteger("push_notify");
			}
		}
		
		public long Stopper
		{
			get
			{
				return asMapInteger("stopper");
			}
		}
		
		public CommonSettingType(object yaml) : base(yaml)
		{
		}
	}
}
