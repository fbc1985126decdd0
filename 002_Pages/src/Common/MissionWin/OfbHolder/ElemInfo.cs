/*
 * Builds the display record for one daily mission from a server mission entry plus the daily
 * mission, message and actress tables. The constructor copies the server values, then uses the
 * converted mission id to look up the reward, goal, name and sort priority, and finally picks a
 * description format by category and fills its placeholders. After construction only the reward
 * status can change, through reset, and both construction and reset raise NeedRefresh.
 */
using System.Collections.Generic;

namespace Common.MissionWin.OfbHolder
{
	public sealed class ElemInfo : PageLayout.BaseHolders.ElemInfo
	{
		public ElemInfo( WebApi.Decoder.Api.Dailymission.GetMissions.ResultType.MissionsType mission, bool isNew = false)
		{
			// Every table lookup below is keyed by this converted id, not by the raw server id.
			var managedId = StrId.cnv( mission.MissionId);

			// 何番目のミッション
			this.missionNum = ( int)mission.MissionNumber;

			// ミッション開始日時
			this.startAt = mission.StartAt;

			// ミッション終了日時
			this.endAt = mission.EndAt;

			// 現在の達成値 
			this.progress = ( int)mission.ProgressionRate;

			// 受け取りステータス
			this.rewardStatus_ = ( MissionTab.MissionRewardStatus)( int)mission.RewardStatus;

			var accessorInstance = Daily_MissionTableAccessor.Instance;

			// 報酬カタログID
			var catIds = accessorInstance.getRewardCatalogIds( managedId);
			// Only the first reward catalog id is used; it is hashed with CRC32 seeded with
			// uint.MaxValue to give the numeric CatId the base holder exposes.
			this.cId = PMath.CRC32.compute( catIds[ 0], uint.MaxValue);

			//報酬の数
			var amounts = accessorInstance.getRewardAmounts( managedId);
			// Matches the first catalog id above, so only the first reward's amount is kept.
			this.amount = amounts[ 0];

			this.goal = accessorInstance.getValue2( managedId);

			var messageInstance = MessageTableAccessor.InstanceOrNull;

			// 表示名
			name = messageInstance.getMessage( accessorInstance.getName( managedId));

			//優先度
			sortPriority = accessorInstance.getSortPriority(managedId);
			this.isNew = isNew;

			// The table category decides which arguments fill the description format; a value
			// matching no case leaves desc null.
			var cat = ( Category)accessorInstance.getCategory( managedId);
			var val2 = accessorInstance.getValue2( managedId);
			switch( cat) {
				case Category.WeaponUsed:
				{
					var val1 = accessorInstance.getValue1( managedId);
					// Arguments are {0} the target count, {1} the weapon kind message and {2} the
					// weapon type message; for example value1 entries 2 and 3 parse to
					// WeaponCategory.Long and type 3, giving MSN_MSG_TYPE_MACHINEGUN.
					this.desc = string.Format( messageInstance.getMessage( category2dsc_g[ cat]), val2, messageInstance.getMessage( weaponKind_g[ ( WeaponCategory)int.Parse( val1[ 0])]), messageInstance.getMessage( weapon_g[ ( WeaponCategory)int.Parse( val1[ 0])][ ( WeaponType)int.Parse( val1[ 1])]));
				}
				break;

				case Category.Recycled:
				case Category.Analyzed:
				case Category.ArmamentEnhanced:
				case Category.MultiPlayed:
				case Category.TW_GEM_01:
				{
					this.desc = string.Format( messageInstance.getMessage( category2dsc_g[ cat]), val2);
				}
				break;

				case Category.Cleared:
				case Category.BirthdayCleared1:
				case Category.BirthdayCleared2:
				{
					var val1 = accessorInstance.getValue1( managedId);
					var actressInstance = ActressTableAccessor.Instance;
					// {1} is the message for the actress table name keyed by the first value1
					// entry.
					this.desc = string.Format( messageInstance.getMessage( category2dsc_g[ cat]), val2, messageInstance.getMessage( actressInstance.getName( val1[ 0])));
				}
				break;
			}

			NeedRefresh = true;
		}

		public MissionTab.MissionRewardStatus RewardStatus{ get{ return this.rewardStatus_;}}

		public override uint CatId{ get{ return this.cId;}}

		public bool NeedRefresh{ get; set;}

		/// <summary>
		/// Applies a newer server state to an existing row: only the reward status is copied, since
		/// every other field is readonly, and the row is flagged for redraw.
		/// </summary>
		public void reset( ElemInfo newInfo)
		{
			this.rewardStatus_ = newInfo.rewardStatus_;
			NeedRefresh = true;
		}


		public readonly uint cId;
		public readonly string name;
		public readonly string desc;
		public readonly int missionNum;
		public readonly long startAt;
		public readonly long endAt;
		public readonly int progress;
		public readonly bool isNew;
		public readonly long goal;
		public readonly uint amount;
		public readonly ushort sortPriority;


		private MissionTab.MissionRewardStatus rewardStatus_;

		private enum Category
		{
			WeaponUsed           = 10, // 武器使用回数
			Recycled             = 20, // 回収系累計回数
			Analyzed             = 30, // 分析回数
			ArmamentEnhanced     = 40, // 強化素材合成回数
			MultiPlayed          = 50, // マルチプレイ回数
			Cleared              = 60, // 救出
			BirthdayCleared1     = 70, // 誕生日攻略
			BirthdayCleared2     = 71, // 誕生日攻略
			TW_GEM_01            = 900, // トレジャーウォーキングの竜玉使用回数
		}

		private enum WeaponCategory
		{
			Short = 1,
			Long = 2
		}

		/// <summary>
		/// Short and long weapon types share the numbers 1 to 4, so Sword equals Rifle and so on,
		/// which is why a type parsed from a number finds its entry in either inner table of
		/// weapon_g.
		/// </summary>
		private enum WeaponType
		{
			Sword = 1,
			Hammer = 2,
			Spear = 3,
			Dagger = 4,
			Rifle = 1,
			Bazooka = 2,
			Machinegun = 3,
			Sniper = 4,
		}

		private static Dictionary< Category, string> category2dsc_g = new Dictionary< Category, string>{
			{ Category.WeaponUsed,       "MSN_MSG_WEAPON_USED"},
			{ Category.Recycled,         "MSN_MSG_RECYCLED"},
			{ Category.Analyzed,         "MSN_MSG_ANALYZED"},
			{ Category.ArmamentEnhanced, "MSN_MSG_ARMAMENT_ENHANCED"},
			{ Category.MultiPlayed,      "MSN_MSG_MULTIPLAYED"},
			{ Category.Cleared,          "MSN_MSG_CLEARED"},
			{ Category.BirthdayCleared1,  "MSN_MSG_BIRTHDAY_CLEARED"},
			{ Category.BirthdayCleared2,  "MSN_MSG_BIRTHDAY_CLEARED"},
			{ Category.TW_GEM_01,        "MSN_MSG_TW_GEM_USED"}
		};

		private static Dictionary< WeaponCategory, string> weaponKind_g = new Dictionary< WeaponCategory, string>{
			{ WeaponCategory.Short,       "MSN_MSG_CATEGORY_SHORT"},
			{ WeaponCategory.Long,        "MSN_MSG_CATEGORY_LONG"}
		};

		/// <summary>
		/// The outer key is the weapon category and the inner key the weapon type number, both
		/// parsed from value1 in the WeaponUsed case.
		/// </summary>
		private static Dictionary< WeaponCategory, Dictionary< WeaponType, string>> weapon_g = new Dictionary< WeaponCategory, Dictionary< WeaponType, string>>{
			{ 
				WeaponCategory.Long, new Dictionary< WeaponType, string>{
					{ WeaponType.Sword,      "MSN_MSG_TYPE_RIFLE"},
					{ WeaponType.Hammer,     "MSN_MSG_TYPE_BAZOOKA"},
					{ WeaponType.Spear,      "MSN_MSG_TYPE_MACHINEGUN"},
					{ WeaponType.Dagger,     "MSN_MSG_TYPE_SNIPER"},
				}
			},
			{ 
				WeaponCategory.Short, new Dictionary< WeaponType, string>{
					{ WeaponType.Sword,      "MSN_MSG_TYPE_SWORD"},
					{ WeaponType.Hammer,     "MSN_MSG_TYPE_HAMMER"},
					{ WeaponType.Spear,      "MSN_MSG_TYPE_SPEAR"},
					{ WeaponType.Dagger,     "MSN_MSG_TYPE_DAGGER"},
				}
			},
		};
	}
}
