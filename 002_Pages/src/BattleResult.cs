/*
 * Turns a decoded end-of-stage server response into one EndBattleData that the battle result side
 * can read, and BattleResult holds it beside the battle's own outcome fields. There is one
 * EndBattleData constructor for each response variant: single stage, Multiquest and Frontier. Each
 * one copies the basic rewards, builds before and after Propaty snapshots, the drop list and the
 * Inventory, then fills the reward-list fields. As its last step it pushes the after-state into
 * UserStatus.Instance. Only the Frontier path adds perfect-bonus rewards to the drop list, and
 * only the single-stage path can build stgMisReward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WebApi.Decoder;
using System.Linq;


public sealed class BattleResult
{
    public sealed class EndBattleData
    {
        /// <summary>
        /// One dropped or awarded item. CompareTo orders drops by type, and within TYPE_NONE by the
        /// catalog sortPriority.
        /// </summary>
        public class Drop : System.IComparable<Drop>
        {
            public readonly string id = string.Empty;
            public readonly int amount;
            public readonly int type;
            /// <summary>
            /// Looked up in CatalogTableAccessor by the converted id at construction, so it is
            /// fixed for the life of the drop.
            /// </summary>
            public readonly double sortPriority;
            /// <summary>
            /// Only the treasure constructor sets this; a reward-based drop keeps 0.
            /// </summary>
            public readonly uint advantageCharaId;
            /// <summary>
            /// Stays 0 for treasure drops. Perfect-bonus drops carry the bonus SuccessNumber, so
            /// every reward from one bonus has the same count.
            /// </summary>
            public readonly int perfectBonusCount;

            /// <summary>
            /// These are compared against type, which the treasure constructor fills by casting
            /// TreasureType to int. Reward-based drops never assign type, so they stay TYPE_NONE.
            /// </summary>
            public const int TYPE_NONE = 0;
            public const int TYPE_BRONZE = 1;
            public const int TYPE_SILVER = 2;
            public const int TYPE_GOLD = 3;
            public Drop(CommonTreasureType treasures)
            {
                this.id = treasures.CatalogId;
                this.amount = (int)treasures.Amount;
                this.type = (int)treasures.TreasureType;
                this.sortPriority = Singleton<CatalogTableAccessor>.Instance.get(StrId.cnv(id)).sortPriority;
                this.advantageCharaId = StrId.cnv(treasures.AdvantageUnitId);
                this.perfectBonusCount = 0;
            }

            /// <summary>
            /// Builds a perfect-bonus drop from a reward. type stays TYPE_NONE, so this drop is
            /// ordered by sortPriority against other TYPE_NONE drops.
            /// </summary>
            public Drop(long perfectBonusNum, CommonRewardType reward)
            {
                this.id = reward.CatalogId;
                this.amount = (int)reward.Amount;
                this.sortPriority = Singleton<CatalogTableAccessor>.Instance.get(StrId.cnv(id)).sortPriority;
                this.perfectBonusCount = (int)perfectBonusNum;
            }

            /// <summary>
            /// The type difference decides first. For example, gold (3) against bronze (1) gives 2,
            /// so an ascending sort puts gold after bronze. Two equal non-NONE types return 0
            /// whatever their priorities are.
            /// </summary>
            public int CompareTo(Drop other)
            {
                int result = this.type - other.type;
                if(result == 0 && this.type == TYPE_NONE)
                {
                    // The priority difference is truncated to int. With priorities 2.7 and 2.2 the
                    // difference 0.5 becomes 0 and counts as a tie; 3.0 against 1.5 gives 1.
                    return (int)(this.sortPriority - other.sortPriority);
                }

                return result;
            }
        }
        /// <summary>
        /// Holds the stage missions, the rewards of all of them in one flat list, and the quest
        /// sections the response marks as modified.
        /// </summary>
        public sealed class Mission
        {
            public List<CommonRewardType> rewards;
            public List<CommonStageMissionType> missions;
            public List<CommonQuestSectionType> quest;

            public Mission(IList<CommonStageMissionType> missions, IList<CommonQuestSectionType> quest)
            {
                this.missions = missions.ToList();
                rewards = new List<CommonRewardType>();
                // Rewards are appended in mission order. Two missions with 2 and 1 rewards give a
                // 3-entry list, with the first mission's rewards first.
                for (int i = 0; i < this.missions.Count; i++)
                {
                    rewards.AddRange(this.missions[i].Rewards.ToList());
                }
                this.quest = quest.ToList();
            }
        }
        /// <summary>
        /// A snapshot of profile, resources, max resources and the owned actresses and units, keyed
        /// by converted id. The six constructors run the same steps on six source types.
        /// </summary>
        public class Propaty
        {
            public readonly CommonProfileType profileData;
            public readonly CommonResourceType resourceData;
            public readonly CommonMaxResourceType maxResourceData;
            public readonly Dictionary<uint, UserData.Actress> actressList;
            public readonly Dictionary<uint, UserData.Chara> characterList;

            public Propaty(CommonSingleEndStageOutputDetailType.BeforeType property)
            {
                // With a null source every field stays null, including both dictionaries.
                if(null == property)
                {
                    return;
                }
                this.profileData = property.Profile;
                this.resourceData = property.Resource;
                this.maxResourceData = property.MaxResource;
                this.actressList = this.createActressList(property.Actresses);
                this.characterList = this.createCharaList(property.Units);
            }

            public Propaty(CommonSingleEndStageOutputDetailType.AfterType property)
            {
                if (null == property)
                {
                    return;
                }
                this.profileData = property.Profile;
                this.resourceData = property.Resource;
                this.maxResourceData = property.MaxResource;
                this.actressList = this.createActressList(property.Actresses);
                this.characterList = this.createCharaList(property.Units);
            }

            // Multiquest で使うためのコンストラクタ
            public Propaty(WebApi.Decoder.Api.Multiquest.EndStage.ResultType.DetailType.BeforeType property)
            {
                if(null == property)
                {
                    return;
                }
                this.profileData = property.Profile;
                this.resourceData = property.Resource;
                this.maxResourceData = property.MaxResource;
                this.actressList = this.createActressList(property.Actresses);
                this.characterList = this.createCharaList(property.Units);
            }

            public Propaty(WebApi.Decoder.Api.Multiquest.EndStage.ResultType.DetailType.AfterType property)
            {
                if (null == property)
                {
                    return;
                }
                this.profileData = property.Profile;
                this.resourceData = property.Resource;
                this.maxResourceData = property.MaxResource;
                this.actressList = this.createActressList(property.Actresses);
                this.characterList = this.createCharaList(property.Units);
            }

            // Frontier で使うためのコンストラクタ
            public Propaty(WebApi.Decoder.Api.Frontier.EndStage.ResultType.DetailType.BeforeType property)
            {
                if (null == property)
                {
                    return;
                }
                this.profileData = property.Profile;
                this.resourceData = property.Resource;
                this.maxResourceData = property.MaxResource;
                this.actressList = this.createActressList(property.Actresses);
                this.characterList = this.createCharaList(property.Units);
            }

            public Propaty(WebApi.Decoder.Api.Frontier.EndStage.ResultType.DetailType.AfterType property)
            {
                if (null == property)
                {
                    return;
                }
                this.profileData = property.Profile;
                this.resourceData = property.Resource;
                this.maxResourceData = property.MaxResource;
                this.actressList = this.createActressList(property.Actresses);
                this.characterList = this.createCharaList(property.Units);
            }

            /// <summary>
            /// Keys come from StrId.cnv(ActressId). Dictionary.Add throws ArgumentException if two
            /// entries convert to the same key.
            /// </summary>
            Dictionary<uint, UserData.Actress> createActressList(IList<CommonActressType> list)
            {
                Dictionary<uint, UserData.Actress> dic = new Dictionary<uint, UserData.Actress>();
                for (int i = 0; i < list.Count; i++)
                {
                    dic.Add(StrId.cnv(list[i].ActressId), new UserData.Actress(list[i]));
                }
                return dic;
            }
            Dictionary<uint, UserData.Chara> createCharaList(IList<CommonUnitV2Type> list)
            {
                Dictionary<uint, UserData.Chara> dic = new Dictionary<uint, UserData.Chara>();
                for (int i = 0; i < list.Count; i++)
                {
                    // Each unit is wrapped without the two optional arguments, which are passed as
                    // null.
                    dic.Add(StrId.cnv(list[i].UnitId), new UserData.Chara(list[i], null, null));
                }
                return dic;
            }
        }

        /// <summary>
        /// Rebuilds the equipment and weapon lists from the response inventory, in response order.
        /// </summary>
        public sealed class Inventory
        {
            public UserData.EquipList equipmentList;
            public UserData.WepList weaponList;

            public Inventory(CommonInventoryType inventory)
            {
                this.equipmentList = new UserData.EquipList();
                foreach (var d in inventory.Equipments)
                {
                    this.equipmentList.add(new UserData.Equip(d));
                }
                this.weaponList = new UserData.WepList();
                foreach (var d in inventory.Weapons)
                {
                    this.weaponList.add(new UserData.Wep(d));
                }
            }
        }

        /// <summary>
        /// setBasicReward fills these from the response's basic rewards and narrows each to int.
        /// </summary>
        public int userExp;
        public int userMultiExp;
        public int unitExp;
        public int gold;
        public int energy;
        public int convertedEnergy;

        public Propaty before;
        public Propaty after;

        public List<Drop> dropList;

        public Inventory inventory;

        /// <summary>
        /// Set to null by the Frontier constructor.
        /// </summary>
        public CommonRewardType[] clearRewardList;
        /// <summary>
        /// Only the single-stage constructor can set this, and only when StageMissions is present;
        /// it stays null otherwise.
        /// </summary>
        public Mission stgMisReward;
        /// <summary>
        /// Left null by the Multiquest and Frontier constructors.
        /// </summary>
        public CommonRewardType[] compMisRewardList;

        /// <summary>
        /// The ?. operator leaves this null when the response has no list. ClearRewards and
        /// CompleteRewards get no such guard.
        /// </summary>
        public CommonRewardIdType[] actressPointRewardIds;
        public int actressPoint;

        /// <summary>
        /// Only the Multiquest constructor sets this; the other paths leave it false.
        /// </summary>
        public bool isContribute;

        /// <summary>
        /// Left null by the Multiquest constructor.
        /// </summary>
        public CommonUserLevelFluctuationType userLvFluctuate;

        /// <summary>
        /// Keeps the whole Frontier response; it is null on the other two paths.
        /// </summary>
        public readonly WebApi.Decoder.Api.Frontier.EndStage.ResultType apiResultFro;

        /// <summary>
        /// Single-stage path. Drops get no perfect bonus here, and updateUserParams runs last,
        /// after every field has been copied from the response.
        /// </summary>
        public EndBattleData(WebApi.Decoder.CommonSingleEndStageOutputDetailType resultType)
        {
            this.setBasicReward(resultType.BasicRewards);
            this.before = new BattleResult.EndBattleData.Propaty(resultType.Before);
            this.after = new BattleResult.EndBattleData.Propaty(resultType.After);

            this.setDropList(resultType.Treasures, null);
            this.inventory = new BattleResult.EndBattleData.Inventory(resultType.Inventory);

            this.clearRewardList = resultType.ClearRewards.ToArray();
            this.actressPointRewardIds = resultType.ActressPointRewardIds?.ToArray();

            //cartBattle以外の時はStageMissions自体がnullなのでnullチェックが必須
            if (resultType.StageMissions != null)
            {
                this.stgMisReward = new BattleResult.EndBattleData.Mission(resultType.StageMissions, resultType.ModifiedSections);
            }
            this.compMisRewardList = resultType.CompleteRewards.ToArray();

            this.userLvFluctuate = resultType.UserLevelFluctuation;

            WebApi.Decoder.CommonSingleEndStageOutputDetailType.AfterType after = resultType.After;

            // Writes the after-state profile, resources, max resources, capacities, units,
            // actresses and the inventory into the global UserStatus singleton.
            UserStatus.Instance.updateUserParams(after.Profile, after.Resource, after.MaxResource, after.Capacities, after.Units, after.Actresses, resultType.Inventory);

        }
        // Multiquest で使うためのコンストラクタ
        public EndBattleData(WebApi.Decoder.Api.Multiquest.EndStage.ResultType resultType)
        {
            // Multiquest path. It reads everything from Detail, and unlike the other two it sets
            // isContribute and leaves userLvFluctuate null.
            var detail = resultType.Detail;
            this.setBasicReward(detail.BasicRewards);
            this.setDropList(detail.Treasures, null);

            this.before = new BattleResult.EndBattleData.Propaty(detail.Before);
            this.after = new BattleResult.EndBattleData.Propaty(detail.After);
            this.inventory = new BattleResult.EndBattleData.Inventory(detail.Inventory);

            this.clearRewardList = detail.ClearRewards.ToArray();
            this.actressPointRewardIds = detail.ActressPointRewardIds?.ToArray();
            this.stgMisReward = null;
            this.compMisRewardList = null;

            this.isContribute = detail.IsContribute;

            WebApi.Decoder.Api.Multiquest.EndStage.ResultType.DetailType.AfterType after = detail.After;

            UserStatus.Instance.updateUserParams(after.Profile, after.Resource, after.MaxResource, after.Capacities, after.Units, after.Actresses, detail.Inventory);

        }

        // Frontier で使うためのコンストラクタ
        public EndBattleData(WebApi.Decoder.Api.Frontier.EndStage.ResultType resultType)
        {
            // Frontier path. The raw response is kept in apiResultFro, and PerfectBonusInfo is
            // passed so that bonus rewards join the drop list.
            this.apiResultFro = resultType;
            var detail = resultType.Detail;
            this.setBasicReward(detail.BasicRewards);

            this.setDropList(detail.Treasures, detail.PerfectBonusInfo);

            this.before = new BattleResult.EndBattleData.Propaty(detail.Before);
            this.after = new BattleResult.EndBattleData.Propaty(detail.After);
            this.inventory = new BattleResult.EndBattleData.Inventory(detail.Inventory);

            // v6 でなくなるらしい
            this.clearRewardList = null;
            this.actressPointRewardIds = detail.ActressPointRewardIds?.ToArray();
            this.stgMisReward = null;
            this.compMisRewardList = null;

            this.userLvFluctuate = resultType.Detail.UserLevelFluctuation;

            WebApi.Decoder.Api.Frontier.EndStage.ResultType.DetailType.AfterType after = detail.After;

            UserStatus.Instance.updateUserParams(after.Profile, after.Resource, after.MaxResource, after.Capacities, after.Units, after.Actresses, detail.Inventory);

        }
        /// <summary>
        /// Every value is cast to int. Gold, Energy and ConvertedEnergy are read through .Value,
        /// while the others are cast directly.
        /// </summary>
        void setBasicReward(CommonEndStageBasicRewardsType reward)
        {
            this.userExp = (int)reward.UserExp;
            this.userMultiExp = (int)reward.UserMultiExp;
            this.unitExp = (int)reward.UnitExp;
            this.gold = (int)reward.Gold.Value;
            this.energy = (int)reward.Energy.Value;
            this.convertedEnergy = (int)reward.ConvertedEnergy.Value;

            this.actressPoint = (int)reward.ActressPoint;
        }
        /// <summary>
        /// Adds treasures first in response order, then bonus rewards. The list is not sorted here;
        /// Drop.CompareTo only takes effect if something sorts it.
        /// </summary>
        void setDropList(IList< CommonTreasureType> list, CommonPerfectBonusInfo bonus)
        {
            this.dropList = new List<Drop>();

            for (int i = 0; i < list.Count; i++)
            {
                this.dropList.Add(new BattleResult.EndBattleData.Drop(list[i]));
            }

            // フロンティア以外 には存在しない
            for (int i = 0; bonus != null && i < bonus.Rewards.Count; i++)
            {
                // The bonus != null test sits in the loop condition, so the null bonus passed by
                // the non-Frontier paths adds nothing.
                this.dropList.Add(new BattleResult.EndBattleData.Drop(bonus.SuccessNumber, bonus.Rewards[i]));
            }
        }
    }
    public BattleStartSetting.QuestInfo questInfo = null;
    public string gameId = null;
    public bool isPlayed = false;
    public bool isCleared = false;
    public bool isScenarioSkip = false;
    public int questType = -1;
    public int totalScore = 0;
    public float totalTime = 0.0f;
    public BattleScoreInfo scoreInfo = null;
    public EndBattleData endBattle = null;

    public CommonSingleEndStageOutputDetailType.StageMissionProgressesType missionProg;

    // Frontier や Party で復活操作が行えないように
    public bool canFollow;
    public WebApi.Decoder.CommonMarchType march = null;

    public UserData.User[] userInfos;
    public UserData.Unit[] playerSettings;
    public bool[] isActives;
    public int myPlayerNum;
}
