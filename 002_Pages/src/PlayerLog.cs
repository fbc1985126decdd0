/*
 * Collects per-player battle statistics and turns them into nested dictionaries and lists for a
 * result payload. Each player, with every supporter folded into slot 3, is created lazily on first
 * touch. Per-area counters live in AreaLog entries keyed by the area the battle reports as current
 * at the time of each call. A separate enemy-defeat tally is reset whenever an area clear time is
 * recorded. setup must run before anything else, because players_ and areaClearTimes_ are only
 * created there. toApiData then flattens everything, summing or OR-ing area values per player.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class PlayerLog : BattleLogManager.LogBase
{

	/// <summary>
	/// Whole-battle totals for one slot; fields either overwritten by set* calls or accumulated by
	/// add* calls.
	/// </summary>
	private sealed class Player
	{
		public			int								slot;
		public			int								remainedHp;
		public			int								score;
		public			int								maxCombo;
		public			int								attackCount;
		public			int								attackHitCount;
		public			int								defeatCount;
		public			int								deathCount;
		/// <summary>
		/// Keeps every call in order, so the same equipment hash can appear several times.
		/// </summary>
		public			List<uint>						useAcSkillEquipmentIds = new List<uint>();
		/// <summary>
		/// Count of defeats per enemy hash, never reset during the battle, unlike areaDefeatEnemy_.
		/// </summary>
		public			Dictionary<uint, int>			defeatEnemys = new Dictionary<uint, int>();
		/// <summary>
		/// Kept sorted ascending by area after each insertion, since CompareTo orders by area.
		/// </summary>
		public			List<AreaLog>					areas = new List<AreaLog>();
	}

	/// <summary>
	/// Counters for one player within one area number; a player gets one of these per distinct area
	/// they were touched in.
	/// </summary>
	private sealed class AreaLog : System.IComparable<AreaLog>
	{
		public			int								area;
		public			int								spSkillCount;
		public			int								acSkillCount;
		public			int								damage;
		public			int								hitBullet;
		public			int								entrappedCount;
		public			bool							isKillBossBySpSkill;
		public			bool							isKillBossByAcSkill;
		public			bool							isBreakBossPart;
		/// <summary>
		/// Unique only within this area; the same condition can recur in another area's list.
		/// </summary>
		public			List<string>					takeBadConditions = new List<string>();

		public int CompareTo( AreaLog other )
		{
			return area.CompareTo( other.area );
		}
	}

	private						List<Player>		players_;
	/// <summary>
	/// Whole seconds per recorded clear, in the order setClearTime was called.
	/// </summary>
	private						List<int>			areaClearTimes_;
	/// <summary>
	/// Cleared by setup and by every setClearTime, so it holds only defeats since the last recorded
	/// clear.
	/// </summary>
	private						Dictionary<uint, int>	areaDefeatEnemy_ = new Dictionary<uint, int>();     // エリアごとに撃破した敵

	public PlayerLog()
	{
		
	}

	/// <summary>
	/// Replaces both lists rather than clearing them, so a list returned earlier by toApiData keeps
	/// its old contents.
	/// </summary>
	public void setup()
	{
		players_	= new List<Player>();
		areaClearTimes_	= new List<int>();
		areaDefeatEnemy_.Clear();
	}

	public void setRemainedHp( int slot, bool isSupporter, int hp )
	{
		Player player	= getPlayer( slot, isSupporter );
		player.remainedHp	= hp;
	}

	public void addEntrappedCount( int slot, bool isSupporter )
	{
		AreaLog areaLog	= getAreaLog( slot, isSupporter );
		areaLog.entrappedCount++;
	}

	public void addTakeBadCondition( int slot, bool isSupporter, string type )
	{
		AreaLog areaLog	= getAreaLog( slot, isSupporter );
		// Adds the condition only if this area's list lacks it; two calls with "poison" in one
		// area leave one entry.
		if( areaLog.takeBadConditions.FindIndex( (string i) => i == type ) < 0 ) {
			areaLog.takeBadConditions.Add( type );
		}
	}

	public void addDamage( int slot, bool isSupporter, int damage )
	{
		AreaLog areaLog	= getAreaLog( slot, isSupporter );
		areaLog.damage	+= damage;
	}

	public void addHitBullet( int slot, bool isSupporter )
	{
		AreaLog areaLog	= getAreaLog( slot, isSupporter );
		areaLog.hitBullet++;
	}

	public void setBreakBossPart( int slot, bool isSupporter, bool isBreak )
	{
		AreaLog areaLog	= getAreaLog( slot, isSupporter );
		areaLog.isBreakBossPart	= isBreak;
	}

	public void addSpSkillCount( int slot, bool isSupporter )
	{
		AreaLog areaLog	= getAreaLog( slot, isSupporter );
		areaLog.spSkillCount++;
	}

	public void addAcSkillCount( int slot, bool isSupporter )
	{
		AreaLog areaLog	= getAreaLog( slot, isSupporter );
		areaLog.acSkillCount++;
	}

	public void addAcSkillEquipmentId( int slot, bool isSupporter, uint equipmentIdHash )
	{
		// For a uint this rejects only zero, treated as no equipment.
		if( 0 >= equipmentIdHash ) {
			return;
		}

		Player player	= getPlayer( slot, isSupporter );
		player.useAcSkillEquipmentIds.Add( equipmentIdHash );
	}

	public void setKillBossBySpSkill( int slot, bool isSupporter,  bool isKilled )
	{
		AreaLog areaLog			= getAreaLog( slot, isSupporter );
		areaLog.isKillBossBySpSkill	= isKilled;
	}

	public void setKillBossByAcSkill( int slot, bool isSupporter,  bool isKilled )
	{
		AreaLog areaLog			= getAreaLog( slot, isSupporter );
		areaLog.isKillBossByAcSkill	= isKilled;
	}

	public void addDefeatEnemy( UnitBase unit, uint enemyIdHash )
	{
		// A null unit falls back to the current player; if that is also null the defeat is
		// dropped.
		if( null == unit )
		{
			unit	= UnitManager.Instance.getCurrentPlayer();
			if( null == unit )
			{
				return;
			}
		}

		// Units without an object id are not attributed to any slot.
		if( string.IsNullOrEmpty( unit.objId.Id ) )
		{
			return;
		}

		int slot	= unit.objId.PlayerSlot;

		bool? spr;
		{
			UnitMainCtrl mainCtrl	= unit.MainCtrl;
			// A missing MainCtrl leaves spr null, which the call below treats as not a supporter.
			spr	= ( null == mainCtrl ? (bool?)null : mainCtrl.Supporter );
		}


		addDefeatEnemy( slot, ( spr.HasValue && spr.Value ), enemyIdHash );
	}

	public void addDefeatEnemy( int slot, bool isSupporter, uint enemyIdHash )
	{
		// Only hash zero is rejected here, as the argument is unsigned.
		if( 0 >= enemyIdHash ) {
			return;
		}

		// Each defeat bumps both the player's whole-battle tally and the shared per-area tally.
		Player player			= getPlayer( slot, isSupporter );
		if( player.defeatEnemys.ContainsKey( enemyIdHash ) == false ) {
			player.defeatEnemys[enemyIdHash]	= 0;
		}

		if( areaDefeatEnemy_.ContainsKey( enemyIdHash ) == false ) {
			areaDefeatEnemy_[enemyIdHash]	= 0;
		}

		player.defeatEnemys[enemyIdHash]	+= 1;
		areaDefeatEnemy_[enemyIdHash]		+= 1;
	}

	public void addDeathCount( int slot, bool isSupporter )
	{
		Player player		= getPlayer( slot, isSupporter );
		player.deathCount	+= 1;
	}

	public void setClearTime( int areaNum, float time )
	{
		// The cast truncates toward zero: 12.9 seconds is stored as 12.
		areaClearTimes_.Add( (int)time );
		// Resetting here starts the next area's getEnemyDefeatCount counts from zero.
		areaDefeatEnemy_.Clear();
	}

	public void setAttackCount( int slot, bool isSupporter, int totalCount )
	{
		Player player		= getPlayer( slot, isSupporter );
		player.attackCount	= totalCount;
	}

	public void setAttackHitCount( int slot, bool isSupporter, int totalCount )
	{
		Player player		= getPlayer( slot, isSupporter );
		player.attackHitCount	= totalCount;
	}

	public void setDefeatCount( int slot, bool isSupporter, int totalCount )
	{
		Player player		= getPlayer( slot, isSupporter );
		player.defeatCount	= totalCount;
	}

	public void setScore( int slot, bool isSupporter, int score )
	{
		Player player	= getPlayer( slot, isSupporter );
		player.score	= score;
	}

	public void setCombo( int slot, bool isSupporter, int maxCombo )
	{
		Player player	= getPlayer( slot, isSupporter );
		player.maxCombo	= maxCombo;
	}

	public Dictionary<string, object> toApiData()
	{
		// Every value except area_clear_time and defeat_enemy is a list with one dictionary per
		// player, in player creation order.
		Dictionary<string, object> data	= new Dictionary<string, object>();
		data.Add( "remained_hp", toApiRemainedHp() );
		data.Add( "stage_score", toApiQuestScore() );
		// The live areaClearTimes_ list itself goes into the payload, not a copy.
		data.Add( "area_clear_time", toApiAreaCreaTime() );
		data.Add( "taken_damage", toApiDamage() );
		data.Add( "hit_number", toApiHitBullet() );
		data.Add( "taken_bad_condition", toApiTakenBadCondition() );
		data.Add( "broke_part", toApiBreakBossPart() );
		data.Add( "sp_skill_count", toApiSpSkillCount() );
		data.Add( "active_skill_count", toApiAcSkillCount() );
		data.Add( "attack_count", toApiAttackCount() );
		data.Add( "hit_count", toApiAttackHitCount() );
		data.Add( "defeat_count", toApiDefeatCount() );
		data.Add( "sp_skill_finish", toApiKillBossBySpSkill() );
		data.Add( "active_skill_finish", toApiKillBossByAcSkill() );
		data.Add( "defeat_enemy", toDefeatEnemy() );
		data.Add( "down_count", toDownCount() );
		data.Add( "use_active_skill_from_gear", toActiveSkillEquipment() );

		return data;
	}

	public float getTotalAreaClearTime()
	{
		float totalTime = 0f;
		// Tolerates a null list, so this works even before setup.
		if( null == areaClearTimes_ || areaClearTimes_.Count <= 0 ) {
			return totalTime;
		}

		for( int i = 0; i < areaClearTimes_.Count; i++ ) {
			totalTime += areaClearTimes_[i];
		}

		return totalTime;
	}

	/// <summary>
	/// 全プレイヤー合計スコア.
	/// </summary>
	public int getSlotTotalScore()
	{
		int total	= 0;
		// Includes the supporter entry in slot 3 as well as ordinary slots.
		for( int i = 0; i < players_.Count; i++ ) {
			total	+= players_[i].score;
		}

		return total;
	}

    /// <summary>
    /// 攻撃回数を取得.
    /// </summary>
    public int getAttackCount( int slot, bool isSupporter )
    {
        // Like every getter here, this creates an empty Player if the slot is unknown, so the slot
        // then appears in toApiData with zeros.
        Player player		= getPlayer( slot, isSupporter );
        return player.attackCount;
    }

    /// <summary>
    /// 命中した弾数を取得.
    /// </summary>
    public int getAttackHitCount( int slot, bool isSupporter )
    {
        Player player		= getPlayer( slot, isSupporter );
        return player.attackHitCount;
    }

    /// <summary>
    /// 撃破した敵の数を取得.
    /// </summary>
    public int getDefeatCount( int slot, bool isSupporter )
    {
        Player player		= getPlayer( slot, isSupporter );
        return player.defeatCount;
    }

    /// <summary>
    /// エリアごとに撃破した敵の数を取得（撃破した種類ごと）
    /// </summary>
    public int getEnemyDefeatCount( uint enemyHashId )
    {
        if( enemyHashId == 0 ) {
            return 0;
        }

        int value   = 0;
        // TryGetValue leaves value at 0 when the hash is absent, as after a clear.
        areaDefeatEnemy_.TryGetValue( enemyHashId, out value );
        return value;
    }

    /// <summary>
    /// サポートプレイヤー以外の命中弾数の合計を取得.
    /// </summary>
    /// <returns>命中数.</returns>
    public int getHitBulletCount()
    {
        int bulletCount	= 0;

        for( int playerIndex = 0; playerIndex < players_.Count; playerIndex++ )
        {
            // サポートプレイヤーは除外
            if( players_[playerIndex].slot == 3 ) {
                continue;
            }

            var areaLogs    = players_[playerIndex].areas;
            if( null == areaLogs ) {
                continue;
            }

            for( int num = 0; num < areaLogs.Count; num++ ) {
                bulletCount	+= areaLogs[num].hitBullet;
            }
        }

        return bulletCount;
    }

	/// <summary>
	/// Supporters all share slot 3, so the passed slot is ignored for them. A missing player is
	/// created and appended, so lookups never return null.
	/// </summary>
	private Player getPlayer( int slot, bool isSupporter )
	{
		if( isSupporter ) {
			slot	= 3;
		}

		Player player = players_.Find( (Player i) => i.slot == slot );
		if( null == player ) {
			player		= new Player();
			player.slot	= slot;
			players_.Add( player );
		}

		return player;
	}

	private AreaLog getAreaLog( int slot, bool isSupporter )
	{
		Player player = getPlayer( slot, isSupporter );

		// Reads the area again for each element. Since entries are unique per area, FindLast finds
		// the single match, if any.
		AreaLog retLog = player.areas.FindLast( (AreaLog i) => i.area == getCurrentArea() );
		if( null == retLog ) {
			retLog			= new AreaLog();
			retLog.area		= getCurrentArea();
			player.areas.Add( retLog );
			// Sorting keeps areas ordered by area number even if the current area goes backwards.
			player.areas.Sort();
		}
		return retLog;
	}

	private int getCurrentArea()
	{
		// Area attribution depends entirely on this global wave state at call time.
		return Battle.Instance.WaveMan.NowArea;
	}
    #region apiデータ作成系
    /// <summary>
    /// Builds one dictionary per player in list order, seeded with "slot" before the callback adds
    /// its fields.
    /// </summary>
    private List<Dictionary<string,object>> toApiList( System.Action<Dictionary<string,object>,Player> action )
	{
		List<Dictionary<string,object>> list = new List<Dictionary<string, object>>();
		players_.ForEach( (Player p) => {
			Dictionary<string,object> dic	= new Dictionary<string,object>();
			dic.Add( "slot", p.slot );
			action( dic, p );
			list.Add( dic );
		});

		return list;
	}

	private List<Dictionary<string, object>> toApiRemainedHp()
	{
		return toApiList( (Dictionary<string,object> dic, Player p) => {
			dic.Add( "value", p.remainedHp);
		} );
	}

	private List<Dictionary<string,object>> toApiQuestScore()
	{
		return toApiList( (Dictionary<string,object> dic, Player p) => {
			dic.Add( "value", p.score );
		});
	}

	private List<int> toApiAreaCreaTime()
	{
		return areaClearTimes_;
	}

	private List<Dictionary<string,object>> toApiDamage()
	{
		return toApiList( (Dictionary<string, object> dic, Player p ) => {
			int damage	= 0;
			// Sums across all areas; two areas with damage 30 and 45 report 75.
			p.areas.ForEach( (AreaLog i) => damage+=i.damage );
			dic.Add( "value", damage );
		});
	}

	private List<Dictionary<string,object>> toApiHitBullet()
	{
		return toApiList( (Dictionary<string, object> dic, Player p ) => {
			int hit	= 0;
			p.areas.ForEach( (AreaLog  i ) => hit+=i.hitBullet );
			dic.Add( "value", hit );
		});
	}

	private List<Dictionary<string,object>> toApiTakenBadCondition()
	{
		return toApiList( (Dictionary<string, object> dic, Player p ) => {
			List<string> list	= new List<string>();
			// Concatenates per-area lists, so a condition taken in two areas appears twice.
			p.areas.ForEach( (AreaLog t ) => list.AddRange( t.takeBadConditions ) );
			dic.Add( "value", list );
		});
	}

	private List<Dictionary<string, object>> toApiBreakBossPart()
	{
		return toApiList( (Dictionary<string, object> dic, Player p ) => {
			// 一回でも破壊していれば破壊フラグ
			bool isBreak	= false;
			// OR across areas: true if any area set the flag, false when the player has no areas.
			p.areas.ForEach( (AreaLog i) => isBreak |= i.isBreakBossPart);
			dic.Add( "value", isBreak );
		});
	}

	private List<Dictionary<string,object>> toApiSpSkillCount()
	{
		return toApiList( (Dictionary<string,object> dic, Player p) => {
			int sum	= 0;
			p.areas.ForEach( (AreaLog i) => sum += i.spSkillCount );
			dic.Add( "value", sum );
		});
	}

	private List<Dictionary<string,object>> toApiAcSkillCount()
	{
		return toApiList( (Dictionary<string,object> dic, Player p) => {
			int sum	= 0;
			p.areas.ForEach( (AreaLog i) => sum += i.acSkillCount );
			dic.Add( "value", sum );
		});
	}

	private List<Dictionary<string,object>> toApiCombo()
	{
		return toApiList( (Dictionary<string,object> dic, Player p) => {
			dic.Add( "value", p.maxCombo );
		});
	}

	private List<Dictionary<string,object>> toApiAttackCount()
	{
		return toApiList( (Dictionary<string,object> dic, Player p) => {
			dic.Add( "value", p.attackCount );
		});
	}

	private List<Dictionary<string,object>> toApiAttackHitCount()
	{
		return toApiList( (Dictionary<string,object> dic, Player p) => {
			dic.Add( "value", p.attackHitCount );
		});
	}

	private List<Dictionary<string,object>> toApiDefeatCount()
	{
		return toApiList( (Dictionary<string,object> dic, Player p) => {
			dic.Add( "value", p.defeatCount );
		});
	}

	private List<Dictionary<string,object>> toApiEntrappedCount()
	{
		return toApiList( (Dictionary<string,object> dic, Player p) => {
			int count	= 0;
			// Totals entrappedCount across every area of the player.
			p.areas.ForEach( (AreaLog i) => count += i.entrappedCount );
			dic.Add( "value", count );
		});
	}

	private List<Dictionary<string, object>> toApiKillBossBySpSkill()
	{
		return toApiList( (Dictionary<string, object> dic, Player p ) => {
			// 一回でも一体討伐に成功していれば成功フラグ
			bool isBreak	= false;
			// Any area where the flag is set makes the whole-battle flag true.
			p.areas.ForEach( (AreaLog i) => isBreak |= i.isKillBossBySpSkill);
			dic.Add( "value", isBreak );
		});
	}

	private List<Dictionary<string, object>> toApiKillBossByAcSkill()
	{
		return toApiList( (Dictionary<string, object> dic, Player p ) => {
			// 一回でも一体討伐に成功していれば成功フラグ
			bool isBreak	= false;
			p.areas.ForEach( (AreaLog i) => isBreak |= i.isKillBossByAcSkill);
			dic.Add( "value", isBreak );
		});
	}

	private List<Dictionary<string, object>> toDefeatEnemy()
	{
		EnemyparameterTableAccessor enemyParameterTable_		= Singleton<EnemyparameterTableAccessor>.Instance;
		Enemy_Base_ParameterTableAccessor enemyBaseParameterTable_	= Singleton<Enemy_Base_ParameterTableAccessor>.Instance;
		UnitManager unitMng	= UnitManager.Instance;

		Dictionary<string,int> dic	= new Dictionary<string,int>();
		// Merges all players by string key: slot 0 with two defeats of one hash and slot 1 with
		// one yield a single entry valued 3.
		foreach( Player p in players_ )
		{
			foreach( var kv in p.defeatEnemys )
			{
				// Zero is already rejected in addDefeatEnemy, so this only repeats that guard.
				if( 0 == kv.Key ) {
					continue;
				}

				string key	= enemyParameterTable_.getKeyFromHash( kv.Key );
				if( dic.ContainsKey( key ) == false ) {
					dic[key]	= 0;
				}
				dic[key]	+= kv.Value;
			}
		}

		List<Dictionary<string,object>> ret	= new List<Dictionary<string, object>>();
        // Remapping applies only when the boss and enemy attribute set IDs add up to a nonzero
        // value.
        bool isAttributeSet = (0 != ( unitMng.BossAttributeSetID + unitMng.EnemyAttributeSetID ));
		foreach( var kv in dic )
		{
            string enmKey   = kv.Key;

            if( isAttributeSet ) {
                // Entries are emitted per merged key after any remap, so two keys remapped to the
                // same id give two list entries.
                enmKey  = getFronterOverrideAttributeEnemyId( ref enmKey, unitMng, enemyParameterTable_, enemyBaseParameterTable_ );
            }

			Dictionary<string,object> d	= new Dictionary<string, object>();
			d.Add( "enemyId", enmKey );
			d.Add( "value", kv.Value );
			ret.Add( d );
		}

		return ret;
	}

    /// <summary>
    /// Looks up an alternate enemy key by the enemy's second attribute. For example, attribute2nd 7
    /// gives index 2, and a nonzero chenmIds[2] is converted back to a string key. enmId is not
    /// modified despite being passed by ref.
    /// </summary>
    public string getFronterOverrideAttributeEnemyId( ref string enmId, UnitManager unitMng, EnemyparameterTableAccessor enmTbl, Enemy_Base_ParameterTableAccessor enmBaseTbl  )
    {
        EnemyParams enmPrms     = unitMng.getEnemyParams( enmId );
        int attributeIndex  = enmPrms.attribute2nd - 5;
        uint[] chenmIds = null;
        if( enmBaseTbl.containsKey( enmId ) ) {
            // The null-conditional leaves chenmIds null when no id list is returned.
            chenmIds    = enmBaseTbl.getFrontierChangeEnemyIds( enmId )?.toArray();
        }
        
        // Falls back to the unchanged id when there is no list, the index is negative or past the
        // end, or the slot holds zero.
        if( null == chenmIds || 0 == chenmIds.Length || 0 > attributeIndex || chenmIds.Length <= attributeIndex || 0 == chenmIds[attributeIndex] ) {
            return enmId;
        }

        return enmTbl.getKeyFromHash( chenmIds[attributeIndex] );
    }

	private List<Dictionary<string, object>> toDownCount()
	{
		return toApiList( (Dictionary<string,object> dic, Player p) => {
			// deathCount from addDeathCount is reported under the down_count key.
			dic.Add( "value", p.deathCount );
		});
	}
	
	private List<Dictionary<string, object>> toActiveSkillEquipment()
	{
		Equipment_BaseTableAccessor equipTbl		= Singleton<Equipment_BaseTableAccessor>.Instance;
		return toApiList( (Dictionary<string,object> dic, Player p) => {
			List<string> keys	= new List<string>();
			for( int i = 0; i < p.useAcSkillEquipmentIds.Count; i++ ) {
				// Hashes are converted to string keys one by one, keeping duplicates and call
				// order.
				keys.Add( equipTbl.getKeyFromHash( p.useAcSkillEquipmentIds[i] ) );
			}
			dic.Add( "value", keys );
		});
    }
    #endregion
}
