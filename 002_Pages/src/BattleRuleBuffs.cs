/*
 * Gathers battle-rule buffs from a frontier or march quest's start settings and later attaches
 * them to units. analysisBattleStartSetting does two things. First it reads the hex table for the
 * quest's map and hex, which sets enemy attribute-set IDs and adds level and round offsets. Then
 * it looks up the category of each buff parameter and dispatches it through BuffFuncs. The
 * handlers either shift the level offsets or collect SkillDetailIds for players or enemies.
 * settingBattleSkill and setEnemyBuff read those collected IDs, so they only find buffs after the
 * analysis has run.
 */
using System;
using System.Collections.Generic;

public sealed class BattleRuleBuffs {
	// バトル進行に伴い追加・解除されるバフ

	private List<uint> playerUnitsBuff_ = null;    // [ArrayIndex]対象のSkillDetailId
	/// <summary>
	/// Shared by reference with every enemy that setEnemyBuff handles.
	/// </summary>
	private uint[] enemyUnitsBuff_ = null;         // [ArrayIndex]対象のSkillDetailId
	private List<uint> enemyBuffs_ = null;

	/// <summary>
	/// Keyed by StrId.cnv of a category name; each handler receives the buff's value and target ID
	/// from the buff table.
	/// </summary>
	public readonly Dictionary<uint, Action<int, uint>> BuffFuncs
		= new Dictionary<uint, Action<int, uint>>();

	public BattleRuleBuffs() {
		// Only these three categories are handled; buffs of any other category are skipped during
		// analysisFrontierParams.
		this.BuffFuncs.Add( StrId.cnv( "enemy_level_change" ), this.enemyLevelChange );
		this.BuffFuncs.Add( StrId.cnv( "enemy_parameter_change" ), this.enemyParameterChange );
		this.BuffFuncs.Add( StrId.cnv( "player_parameter_change" ), this.playerParameterChange );
		// Zeroes the offsets and nulls the lists, so the setters do nothing until analysis fills
		// them.
		this.clear();
	}

	/// <summary>
	/// ザコのLvオフセット
	/// </summary>
	public int ZakoLevelOffset {
		get;
		private set;
	}

	/// <summary>
	/// ボスのLvオフセット
	/// </summary>
	public int BossLevelOffset {
		get;
		private set;
	}

	/// <summary>
	/// ザコの周回オフセット
	/// </summary>
	public int ZakoRoundOffset {
		get;
		private set;
	}

	/// <summary>
	/// ボスの周回オフセット
	/// </summary>
	public int BossRoundOffset {
		get;
		private set;
	}

	public void analysisBattleStartSetting( BattleStartSetting bsSetting ) {
		if( null == bsSetting ) {
			return;
		}
		// Both branches run the same two steps. Hex-table offsets and enemy_level_change values
		// are summed, e.g. a hex Zako offset of 2 plus a buff value of 3 gives ZakoLevelOffset 5.
		if( bsSetting.IsMarchMode ) {
			this.analysisFrontierAttributeSet( bsSetting.questInfo );
			this.analysisFrontierParams( bsSetting );
		} else {
			this.analysisFrontierAttributeSet( bsSetting.questInfo );
			this.analysisFrontierParams( bsSetting );
		}
	}

	/// <summary>
	/// バトルルールバフを自軍ユニットに設定し、有効化する
	/// </summary>
	public void setPlayerBuff( UnitCtrl.Skill.PassiveSkill.AttachPlaceType placeType ) {
		if( null == this.playerUnitsBuff_ || 0 >= this.playerUnitsBuff_.Count ) {
			return;
		}
		// Every player receives the same snapshot array of the collected IDs.
		this.setBattleRuleSkillDetailBuff( this.playerUnitsBuff_.ToArray(), placeType );
	}

	/// <summary>
	/// ユニットのスキルに関する設定をまとめて行う
	/// </summary>
	public void settingBattleSkill() {
		UnitManager uManager = UnitManager.Instance;
		List<UnitBase> playerList = ( null != uManager ) ? uManager.getPlayerList() : null;
		if( playerList == null || playerList.Count <= 0 ) {
			return;
		}
		for( int i = 0; i < playerList.Count; ++i ) {
			UnitBase unit = playerList[ i ];
			UnitMainCtrl mainCtrl = unit.MainCtrl;
			UnitSkillCtrl skillCtrl = unit.SkillCtrl;

			if( null == skillCtrl || null == mainCtrl ) {
				continue;
			}
			// Party combination and tension skills are set up per unit before the rule buffs are
			// attached after the loop.
			skillCtrl.setupPartyCombination( mainCtrl.ActressId, Battle.Instance.PlayerCombinationEffect, mainCtrl.Supporter );
			skillCtrl.setupTensionSkill();
		}
		this.setPlayerBuff( UnitCtrl.Skill.PassiveSkill.AttachPlaceType.FrontierBuff );
	}

	/// <summary>
	/// ユニットにバトルルールバフを適用
	/// </summary>
	/// <param name="enemyUnit">対象ユニット</param>
	public void setEnemyBuff( UnitBase enemyUnit ) {
		if( null == this.enemyUnitsBuff_ || 0 >= this.enemyUnitsBuff_.Length ) {
			return;
		}
		if( null == enemyUnit || null == enemyUnit.SkillCtrl ) {
			return;
		}
		// The same array is attached to each enemy, with the FrontierBuff placement.
		enemyUnit.SkillCtrl.addBattleRuleSkills( this.enemyUnitsBuff_, UnitCtrl.Skill.PassiveSkill.AttachPlaceType.FrontierBuff );
		// Runs after the add, so the check includes the rule skills just attached.
		enemyUnit.SkillCtrl.activatePassiveskillOneTimeCheck();
	}


	private void clear() {
		if( null != this.playerUnitsBuff_ ) {
			this.playerUnitsBuff_.Clear();
		}
		if( null != this.enemyBuffs_ ) {
			this.enemyBuffs_.Clear();
		}
		this.playerUnitsBuff_ = null;
		this.enemyUnitsBuff_ = null;
		this.enemyBuffs_ = null;

		this.ZakoLevelOffset = 0;
		this.BossLevelOffset = 0;
		this.ZakoRoundOffset = 0;
		this.BossRoundOffset = 0;
	}

	private void analysisFrontierAttributeSet( BattleStartSetting.QuestInfo qInfo ) {
		if( null == qInfo ) {
			return;
		}
		// Only QuestFroInfo carries mapId and hexIdx; other quest info leaves offsets and
		// attribute IDs untouched.
		if( !( qInfo is BattleStartSetting.QuestFroInfo ) ) {
			return;
		}
		BattleStartSetting.QuestFroInfo qFroInfo = qInfo as BattleStartSetting.QuestFroInfo;
		if( null == qFroInfo.mapId ) {
			return;
		}
		// The table name is the map ID plus "_hex", and each lookup below is keyed by the hex
		// index as a string.
		Frontier_HexTableAccessor hTa = new Frontier_HexTableAccessor( qFroInfo.mapId + "_hex" );
		UnitManager uManager = UnitManager.Instance;
		string strHexIndex = qFroInfo.hexIdx.ToString();

		// Attribute-set IDs overwrite UnitManager's values, while the four offsets are added to
		// what is already there.
		uManager.BossAttributeSetID = hTa.getBossAttr( strHexIndex );
		uManager.EnemyAttributeSetID = hTa.getZakoAttr( strHexIndex );
		this.ZakoLevelOffset = this.ZakoLevelOffset + hTa.getZakoLevelOffset( strHexIndex );
		this.BossLevelOffset = this.BossLevelOffset + hTa.getBossLevelOffset( strHexIndex );

		this.ZakoRoundOffset = this.ZakoRoundOffset + hTa.getZakoRoundOffset( strHexIndex );
		this.BossRoundOffset = this.BossRoundOffset + hTa.getBossRoundOffset( strHexIndex );
		hTa.Dispose();
	}

	private void analysisFrontierParams( BattleStartSetting bsSetting ) {
		if( !bsSetting.IsFrontierMode && !bsSetting.IsMarchMode ) {
			return;
		}
		int questType = bsSetting.questType;
		uint[] params_ = bsSetting.buffParams;
		if( null == params_ || 0 >= params_.Length ) {
			return;
		}
		// Created fresh before dispatch so enemyParameterChange has a list to append to.
		this.enemyBuffs_ = new List<uint>();
		Frontier_BuffTableAccessor bTa = Singleton<Frontier_BuffTableAccessor>.Instance;
		Action<int, uint> scriptFunc = null;
		for( int i = 0; i < params_.Length; ++i ) {
			uint buffId = params_[ i ];
			uint categoryId = Singleton<Frontier_BuffTableAccessor>.Instance.getCategoryId( buffId );
			if( this.BuffFuncs.TryGetValue( categoryId, out scriptFunc ) ) {
				scriptFunc( bTa.getValue( buffId ), bTa.getTargetId( buffId ) );
			}
		}
		// If no enemy buffs were collected, the array is empty and enemyUnitsBuff_ keeps its
		// previous value.
		this.registerBattleRuleEnemyBuffIds( this.enemyBuffs_.ToArray() );
	}

	private void addBattleRuleBuffId( uint skillDetailId ) {
		// A uint can't be negative, so only the ID 0 is dropped.
		if( 0 >= skillDetailId ) {
			return;
		}
		if( null == this.playerUnitsBuff_ ) {
			this.playerUnitsBuff_ = new List<uint>();
		}
		this.playerUnitsBuff_.Add( skillDetailId );
	}

	/// <summary>
	/// 敵バトルルールバフ情報（SkillDetailId配列）登録
	/// </summary>
	/// <param name="skillDetailIds">登録するSkillDetailId配列</param>
	private void registerBattleRuleEnemyBuffIds( uint[] skillDetailIds ) {
		if( ( null == skillDetailIds ) || ( 0 == skillDetailIds.Length ) ) {
			return;
		}
		// The array is stored as is, not copied.
		this.enemyUnitsBuff_ = skillDetailIds;
	}

	/// <summary>
	/// プレイヤーにバトルルールバフを適用
	/// </summary>
	/// <param name="skillDetailIds">適用するSkillDetailIdリスト</param>
	/// <param name="placeType">パッシブスキル取り付け位置</param>
	private void setBattleRuleSkillDetailBuff( uint[] skillDetailIds, UnitCtrl.Skill.PassiveSkill.AttachPlaceType placeType ) {
		if( ( null == skillDetailIds ) || ( 0 == skillDetailIds.Length ) ) {
			return;
		}
		List<UnitBase> plList = UnitManager.Instance.getPlayerList();
		if( null == plList || 0 >= plList.Count ) {
			return;
		}
		for( int i = 0; i < plList.Count; ++i ) {
			if( ( null == plList[ i ] ) || ( null == plList[ i ].SkillCtrl ) ) {
				continue;
			}
			// Unlike setEnemyBuff, no passive activation check follows here.
			plList[ i ].SkillCtrl.addBattleRuleSkills( skillDetailIds, placeType );
		}
	}

	private void enemyLevelChange( int value, uint targetId ) {
		// targetId is unused; value shifts both Zako and Boss, e.g. -1 lowers both by one level.
		this.ZakoLevelOffset += value;
		this.BossLevelOffset += value;
	}

	private void enemyParameterChange( int value, uint targetId ) {
		// value is unused; targetId is the enemy SkillDetailId.
		this.enemyBuffs_.Add( targetId );
	}

	private void playerParameterChange( int value, uint targetId ) {
		// value is unused; targetId goes into the player buff list.
		this.addBattleRuleBuffId( targetId );
	}
}
