using System.Collections.Generic;
using System.Linq;
using BattleParamEn = UnitBattleParam.BattleParamEn;

/// <summary>
/// 敵パラメータ. One row of the enemyparameter table with its base rows merged in
/// (EnemyParamsExtension.convert builds it).
/// </summary>
public class EnemyParams
{
	/// <summary>
	/// 敵カテゴリ. The name is also the layer the enemy's colliders go to. Values come from the
	/// table; Normal is the table's name for the plain enemy category.
	/// </summary>
	public enum Category
	{
		Enemy,
		CommonGimmick,
		PlayerGimmick,
		EnemyGimmick,
		Defense,
		Normal = Enemy,
	}

	/// <summary>
	/// 敵タイプ. Values come from the table.
	/// </summary>
	public enum Type
	{
		Zako,
		Humanoid,
		MBossBody,
		MBossParts,
		MBossBroken,
		LBossBody,
		LBossParts,
		LBossBroken,
		LBossTransform,
	}

	/// <summary>
	/// シールドの向き. Values come from the table.
	/// </summary>
	public enum ShieldType
	{
		None,
		Forward,
		Backward,
		Upward,
		Downward,
		Leftward,
		Rightward,
	}

	public string enemyId;
	public string icon;
	public string udIcon;
	public bool hasUdIcon;
	public string model;
	public string dispName;
	public string limitBreakName;
	public Category category;
	public Type type;
	public int attribute1st;
	public int attribute2nd;
	public int weakAttr;
	public float mass;
	public int smashScore;
	public float skillPointRatio;
	public BattleParamEn param;
	public float correct;
	public List<string> shotList;
	public List<string> actionSpawn;
	public List<string> actionLeave;
	public List<string> actionMain;
	public List<string> actionPath;
	public List<string> logicIds;
	public List<string> targetNodes;
	public List<float> targetRadius;
	public List<string> childIds;
	public List<string> childNodes;
	public byte hitPriority;
	public EnemyLinkType link;
	public int childChain;
	public int spawnLimit;
	public string effectNode;
	public ShieldType shieldType;
	public float shieldAngle;
	public float cameraDist;
	public float cameraStart;
	public float cameraFix;
	public List<string> demoCameras;
	public string badStatusResist;
	public string[] registIcons;
	public uint overrideMaskId;
	public uint bonusBuffId;

	// 見た目の設定 (overrideAppearance で決まる)
	public List<string> fadeEffect = new List<string>();
	public List<string> breakEffect = new List<string>();
	public bool isEnableAppearEffect = true;
	public bool isEnableUnlockEffect = true;
	public bool isEnableDamageShake = true;
	public bool isEnableStagger;
	public bool isEnableBlow;
	public bool isEnableTransform;
	public bool isAutoMotion;

	public bool isBoss { get { return isBossType(type); } }
	public bool isZako { get { return !isBoss; } }
	/// <summary>オンラインでホストの動きに同期するボス本体.</summary>
	public bool isSynchroBoss { get { return isBossBodyType(type); } }
	/// <summary>オンラインでホストの動きに同期する敵 (ボス本体以外).</summary>
	public bool isSynchroZako { get { return isEnemy() && !isSynchroBoss; } }

	public bool isEnemy()
	{
		return category == Category.Enemy;
	}

	public bool isDefense()
	{
		return category == Category.Defense;
	}

	public static bool isGimmick(Category category)
	{
		return category == Category.CommonGimmick || category == Category.PlayerGimmick || category == Category.EnemyGimmick;
	}

	/// <summary>UnitManager に登録するリストの種類.</summary>
	public static UnitManager.Type calcType(Category category)
	{
		if (category == Category.Enemy) { return UnitManager.Type.Enemy; }
		if (category == Category.Defense) { return UnitManager.Type.Defense; }
		return isGimmick(category) ? UnitManager.Type.Gimmick : UnitManager.Type.Other;
	}

	public static bool isBossType(Type type)
	{
		return type != Type.Zako;
	}

	public static bool isBossPartsType(Type type)
	{
		return type == Type.MBossParts || type == Type.LBossParts;
	}

	public static bool isBossBodyType(Type type)
	{
		return type == Type.Humanoid || isBossBodyTypeNotHumanoid(type);
	}

	public static bool isBossBodyTypeNotHumanoid(Type type)
	{
		return type == Type.MBossBody || type == Type.MBossBroken
			|| type == Type.LBossBody || type == Type.LBossBroken || type == Type.LBossTransform;
	}

	/// <summary>
	/// 属性セットで属性と耐性を上書きする. 0 は上書きなし; the set's empty or zero values keep
	/// the enemy's own, as a derived enemyparameter row does.
	/// </summary>
	public static void overrideAttributeSet(EnemyParams param, uint setId)
	{
		var acc = Singleton<EnemyattributesetTableAccessor>.Instance;
		if (setId == 0 || !acc.containsKeyHash(setId))
		{
			return;
		}
		var first = acc.getAttribute1st(setId);
		if (first != 0) { param.attribute1st = first; }
		var second = acc.getAttribute2nd(setId);
		if (second != 0) { param.attribute2nd = second; }
		var weak = acc.getWeakAttr(setId);
		if (weak != 0xff) { param.weakAttr = weak; }
		var resists = acc.getRegistAry(setId);
		var keys = UnitBattleParam.getResistAttributeKeyList();
		if (resists != null)
		{
			for (int i = 0; i < keys.Count && i < resists.Count; i++)
			{
				if (param.param.attrResistList.ContainsKey(keys[i]))
				{
					param.param.attrResistList[keys[i]] = resists[i];
				}
			}
		}
		var icons = acc.getRegistIcons(setId);
		if (icons != null && icons.Count > 0) { param.registIcons = icons.toArray(); }
		var longType = acc.getLongWepResistType(setId);
		if (longType != 0) { param.param.longWepResistType = longType; }
		var longResist = acc.getLongWepResist(setId);
		if (longResist != 0f) { param.param.longWepResist = longResist; }
		var shortType = acc.getShortWepResistType(setId);
		if (shortType != 0) { param.param.shortWepResistType = shortType; }
		var shortResist = acc.getShortWepResist(setId);
		if (shortResist != 0f) { param.param.shortWepResist = shortResist; }
		var badStatus = acc.getBadStatusResist(setId);
		if (!string.IsNullOrEmpty(badStatus)) { param.badStatusResist = badStatus; }
	}

	/// <summary>
	/// 見た目と演出の設定をタイプから決める: the plain enemies stagger and are blown away,
	/// the bosses move by their own motions, the transforming boss changes its form.
	/// </summary>
	public static void overrideAppearance(EnemyParams param)
	{
		param.isEnableStagger = param.isZako;
		param.isEnableBlow = param.isZako && param.isEnemy();
		param.isAutoMotion = isBossBodyTypeNotHumanoid(param.type);
		param.isEnableTransform = param.type == Type.LBossTransform;
	}
}
