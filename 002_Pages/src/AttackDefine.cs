using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 攻撃の定義
/// </summary>
public sealed partial class AttackDefine {
	// <summary>
	// 攻撃の種類
	// </summary>
	public enum AttackType	{
		/// <summary>
		/// These values serve as dictionary keys in AttackCtrl, so renumbering changes the keys.
		/// </summary>
		Normal = 0,		// 通常攻撃
		Ex,				// EX
		Sp,				// 高位
		SpCombo,		// SP超必
		None,			// なし
	}

	// <summary>
	// カテゴリ
	// </summary>
	public enum Category
	{
		None = 0,
		Sword = 1,				// 剣
		Hammer = 2,				// ハンマー
		Spear = 3,				// 槍
	}

	// <summary>
	// 入力方向
	// </summary>
	public enum InputDir {
		None = 0,
		Up,				// 上
		Down,			// 下
		Left,			// 左
		Right,			// 右
		Counter,		// カウンター
		Cancel,			// キャンセル
		JustNone,		// 瞬間入力 None
		JustUp,			// 瞬間入力 上
		JustDown,		// 瞬間入力 下
		JustLeft,		// 瞬間入力 左
		JustRight,		// 瞬間入力 右
		Auto,			// 自動操作用入力
	}

	// <summary>
	// コマンドタイプ
	// </summary>
	public enum CommandType {
		None = 0,
		Attack_Start = 1,
		Attack_End = 5,
		Step = 10,
		Guard = 11,
		Buff = 12,
	}

	// <summary>
	// チェイス種類
	// </summary>
	public enum ChaseType {
		None = 0,
	}
	
	// <summary>
	// 補完曲線の種類
	// </summary>
	public enum EaseType {
		None = 0,
	}

	// <summary>
	// イベントの種類
	// </summary>
	public enum EventType
	{
		None			= 0,	// なし
		Effect			= 1,	// エフェクト生成
		Bullet			= 2,	// 弾生成
		MotionSpeed		= 3,	// モーション再生速度設定
		Move			= 4,	// 移動
		Break			= 5,	// 攻撃判定の削除
		Effect2			= 6,	// エフェクト生成（移動あり）
		Bullet2			= 7,	// 弾生成（移動あり）
		KnockBack		= 8,	// ノックバック（敵のみ対象）
		DisableSpComboWeapon = 9,	// スペシャルコンボの武器判定を削除します
		BulletShotGun	= 10,	// ショットガンタイプ弾生成（移動あり）
		Skill			= 11,	// スキル判定生成
		BreakArmSkill	= 12,	// 腕破壊スキル判定解放イベント
		BreakLegSkill	= 13,	// 脚破壊スキル判定解放イベント
		BreakArmReserve	= 14,	// 腕破壊スキル判定解放予約イベント
		BreakLegReserve	= 15,	// 脚破壊スキル判定解放予約イベント
		PlayVoice		= 16,	// 音声再生イベント
		FixTmpNode		= 17,	// 一時Nodeを固定
	}

	// <summary>
	// カウンター演出の種類
	// </summary>
	public enum CounterParam
	{
		Angle = 0,		// 角度カウンター
		In,				// 緩やかになるカウンター
		Out,			// 激しくなるカウンター
		Max,
	}

	/// <summary>
	/// IntをCategoryに変換
	/// </summary>
	public static Category intToCategory(int categoryId)
	{
		// The cast is unchecked. For example, 7 gives a Category outside the named members rather
		// than None.
		return (Category)categoryId;
	}
	
	/// <summary>
	/// CategoryをIntに変換
	/// </summary>
	public static int categoryToInt(Category category)
	{
		return (int)category;
	}

	/// <summary>
	/// EventTypeをInt変換
	/// </summary>
	public static int eventTypeToInt(AttackDefine.EventType eventType)
	{
		var id = (int)eventType;
		return id;
	}

	/// <summary>
	/// IntをEventTypeに変換
	/// </summary>
	public static EventType intToEventType(int eventTypeId)
	{
		// The cast is unchecked. Table ids outside 0 to 17 come back as unnamed EventType values.
		var type = (EventType)eventTypeId;
		return type;
	}

	/// <summary>
	/// Vector3から入力方向に変換する
	/// </summary>
	/// <param name="direction">方向</param>
	/// <returns>方向enum</returns>
	public static InputDir getInputDir(Vector3 direction)
	{
		// Only x and y decide the direction. A pure z vector such as (0,0,5) passes this check and
		// returns Down.
		if ( direction.sqrMagnitude > 0.0f ) {
			// Ties go to the vertical axis. For example, (1,1,0) gives Up and (-2,-2,0) gives
			// Down.
			if (Mathf.Abs(direction.y) < Mathf.Abs(direction.x)) {
				if (0 < direction.x) {
					return InputDir.Right;
				}
				return InputDir.Left;
			} else{
				if (0 < direction.y) {
					return InputDir.Up;
				}
				return InputDir.Down;
			}
		}
		
		return InputDir.None;
	}

	/// <summary>
	/// Inputdirを瞬間入力版に変換する
	/// </summary>
	/// <param name="inputDir">方向</param>
	/// <returns>瞬間入力方向enum</returns>
	public static InputDir inputDirToJustInputDir(InputDir inputDir)
	{
		// Counter, Cancel, Auto and values that are already Just come back unchanged.
		switch( inputDir )
		{
			case InputDir.None:
				return InputDir.JustNone;
			case InputDir.Up:
				return InputDir.JustUp;
			case InputDir.Down:
				return InputDir.JustDown;
			case InputDir.Left:
				return InputDir.JustLeft;
			case InputDir.Right:
				return InputDir.JustRight;
		}
		return inputDir;
	}

	/// <summary>
	/// 攻撃の種類からモーションIDリストを取得
	/// </summary>
	/// <param name="type">攻撃の種類</param>
	/// <returns>モーションIDリスト</returns>
	public static List<string> getAttackTypeMotionIdList(AttackType type)
	{
		// The order and names here are the motion ids used to build attack event table keys in
		// AttackEventsExtension.
		switch (type)
		{
		case AttackType.Normal:
			return new List<string>(
				new string[]{ "d01"
							  , "d02"
							  , "d03"
							  , "d04"
							  , "d05"
							  , "d06"
							  , "d07"
							  , "d08"
							  , "d09"
							  , "d10"
							  , "d11"
							  , "d12"
				}
			);
		case AttackType.Ex:
			return new List<string>(
				new string[]{ "s06"
							  , "s07"
							  , "s08"
							  , "s09"
							  , "s10"
							  , "s11"
				}
			);
		case AttackType.Sp:
			return new List<string>(
				new string[]{ "e01_e03"
				}
			);
			case AttackType.SpCombo:
				return new List<string>(
					new string[]{ "x01"
								  , "x02"
								  , "x03"
								  , "x04"
								  , "x05"
								  , "x06"
								  , "x07"
								  , "x08"
								  , "x09"
								  , "x10"
								  , "x11"
								  , "x12"
								  , "x13"
								  , "x14"
					}
					);
		}
		// Types outside the four cases get an empty list, so no events are loaded for them.
		return new List<string>();
	}

	/// <summary>
	/// 対象のユニットの属性を返却
	/// </summary>
	public static int getShortCommandIdAttribute(UnitBase unit, AttackType attackType)
	{
		// A null unit, or a unit without SkillCtrl, gives attribute 0, which later skips effect
		// overrides.
		if ( null == unit ) {
			return 0;
		}
		
		switch (attackType) {
		case AttackType.Normal:
			return unit.ShortWepAttribute;
		default:
			// Ex reads the First skill button; Sp and SpCombo read Special.
			var skillType = BattleUI.UISkillButton.SkillType.First;
			switch (attackType) {
			case AttackType.Ex:
				skillType = BattleUI.UISkillButton.SkillType.First;
				break;
			case AttackType.Sp:
			case AttackType.SpCombo:
				skillType = BattleUI.UISkillButton.SkillType.Special;
				break;
			}
			return unit.SkillCtrl?.getActiveSkillAttribute(skillType) ?? 0;
		}
	}
}
