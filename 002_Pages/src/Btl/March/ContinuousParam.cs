/*
 * Immutable per-character battle state carried between battles: HP, SP points, skill use counts,
 * tension and entered stage. Constructors build it from server login data, from dummy values, from
 * a unit's fresh battle stats, or by copying another instance; getApiValue turns it into a keyed
 * dictionary for an API call.
 */
using System.Collections.Generic;


namespace Btl.March
{
	/// <summary>
	/// バトル進行中のパーティキャラパラメータ
	/// </summary>
	public class ContinuousParam
	{
		/// <summary>
		/// Character id hash; getApiValue converts it back to a string key.
		/// </summary>
		public readonly uint id;

		public readonly int hp;                  // 少なくとも0以下にはならないものとして型宣言OK
		public readonly int spSkillRate;         // SPスキル累積ポイント
		public readonly int spSkillCount;        // SPスキル使用回数
		public readonly int topsSkillCount;      // トップスギア入りスキル使用回数
		public readonly int btmsSkillCount;      // ボトムスギア入りスキル使用回数
		public readonly int tensionIcon;         // テンション表示用アイコン(UnitIconTension.IconType)
		public readonly int tensionValue;        // テンション値
	    public readonly int enterStage;          // 入場したステージ番号

	    /// <summary>
		/// コンストラクタ・ログイン時データ用
		/// </summary>
		/// <param name="continuation"></param>
		public ContinuousParam(uint charaId, WebApi.Decoder.CommonContinuationType continuation)
		{
			this.id = charaId;

			this.hp = (int)continuation.Hp;
			this.spSkillRate = (int)continuation.SpSkillRate;
			this.spSkillCount = (int)continuation.SpSkillUse;
			this.topsSkillCount = (int)continuation.TopGearSkillUse;
			this.btmsSkillCount = (int)continuation.BottomGearSkillUse;
			this.tensionIcon = (int)continuation.TensionIcon;
			this.tensionValue = (int)continuation.Tension;
		    this.enterStage = (int) continuation.EnterStage;
		}

		/// <summary>
		/// コンストラクタ・ソロ討伐用リトライダミーデータ
		/// </summary>
		public ContinuousParam(uint dummyHash, int dummyHp, int dummySPRate, int dummySPSkill, int dummyTSkill, int dummyBSkill, int dummyTension, int dummyEnterStage)
		{
			// tensionValue is not assigned here, so it stays 0.
			this.id = dummyHash;
			this.hp = dummyHp;
			this.topsSkillCount = dummyTSkill;
			this.btmsSkillCount = dummyBSkill;
			this.spSkillRate = dummySPRate;
			this.spSkillCount = dummySPSkill;
			this.tensionIcon = dummyTension;
		    this.enterStage = dummyEnterStage;
		}

		/// <summary>
		/// コンストラクタ・ソロ討伐時の自分データ
		/// </summary>
		public ContinuousParam(UserData.Unit unit, int tension = 5, int enterStage = 0)
		{
			// Starts at full HP from the unit's battle parameters, with every skill counter and
			// the SP points at zero.
			UnitBattleParam cparams = unit.GetBattleParam();

			this.id = unit.Character.Id;

			this.hp = (int)cparams.maxHitPoint;
			this.topsSkillCount = this.btmsSkillCount = this.spSkillCount = 0;
			this.spSkillRate = 0;
			// The tension argument fills tensionIcon, defaulting to 5, while tensionValue stays 0.
			this.tensionIcon = tension;
		    this.enterStage  = enterStage;
		}

		/// <summary>
		/// コピーコンストラクタ
		/// </summary>
		public ContinuousParam(ContinuousParam old)
		{
			// Copies every field, including tensionValue.
			this.id = old.id;

			this.hp = old.hp;
			this.topsSkillCount = old.topsSkillCount;
			this.btmsSkillCount = old.btmsSkillCount;
			this.spSkillCount = old.spSkillCount;
			this.spSkillRate = old.spSkillRate;
			this.tensionIcon = old.tensionIcon;
			this.tensionValue = old.tensionValue;
		    this.enterStage = old.enterStage;
		}

		/// <summary>
		/// リザルトでconvertUserUnitLogsするときに使用
		/// </summary>
		public bool isAlive
		{
			get
			{
				// True only while hp is above 0, so exactly 0 counts as not alive.
				return 0 < this.hp;
			}
		}

		public Dictionary<string, object> getApiValue()
		{
			Dictionary<string, object> apivalue = new Dictionary<string, object>();

			// The id hash is mapped back to its string key for unit_id.
			string key = Chara_BaseTableAccessor.Instance.getKeyFromHash(this.id);	
			// The dictionary leaves out tensionIcon and tensionValue.
			apivalue.Add("unit_id", key);
			apivalue.Add("hp", this.hp);
			apivalue.Add("sp_skill_rate", this.spSkillRate);
			apivalue.Add("sp_skill_use", this.spSkillCount);
			apivalue.Add("top_gear_skill_use", this.topsSkillCount);
			apivalue.Add("bottom_gear_skill_use", this.btmsSkillCount);
		    apivalue.Add("enter_stage", this.enterStage);
			return apivalue;
		}
	};
}
