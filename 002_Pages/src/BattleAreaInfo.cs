/*
 * Fills one battle area's settings from the current stage's data line, picked by a one-based area
 * number, and from the map table keyed by that area's map ID. Both setup overloads copy the same
 * fields. The second overload also applies rule buffs to the enemy level and round counts, keeps
 * each at least 1, then adds the march offsets on top. A radius or height of zero from the map
 * table is replaced by the defaults below.
 */
using UnityEngine;

public class BattleAreaInfo {

    public const float DEFAULT_RADIUS = 50f;
    public const float DEFAULT_HEIGHT = 10f;

	public string stageName;			//!< ステージ名
	public int areaNum;					//!< エリア番号

	public int lastAreaNum;				//!< 最後のエリア番号

	public float conditionArgNum1;
	public float conditionArgNum2;
	public string conditionArgStr1;
	public int zakoLevel;
	public int bossLevel;
	public int zakoRound;
	public int bossRound;

	public string scriptFileName;		//!< スクリプトのファイル名
	public uint mapId;					//!< マップID
	public string mapFileName;			//!< マップのファイル名

    public int areaMode;				//!< エリアモード

	public bool isLastArea;				//!< 最終エリアかどうか
	public bool isFix;					//!< 固定エリアかどうか



	public string weather;				//!< 天候設定
	public float radius;				//!< バトル範囲 半径
	public float height;				//!< バトル範囲 高さ

    public MarchInfo marchInfo;         //!< 行軍画面からの情報



    public void setup(string stageCode, int area, bool isFixed, MarchInfo march) {
        Stage_Data_TableAccessor.Line line = Battle.Instance.NowStageDataLine;
        MapTableAccessor map = Singleton<MapTableAccessor>.Instance;

        stageName = stageCode;
        areaNum = area;

		// Area numbers are one-based, so area must lie between 1 and areas.Count; area 1 reads
		// index 0.
		int realArea = areaNum - 1;

        mapId = line.areas[realArea].map;
        mapFileName = map.getPrefab( mapId );

        areaMode = line.areas[realArea].mode;

        scriptFileName = line.areas[realArea].scriptFile;

		conditionArgNum1 = line.areas[realArea].conditionArgNum1;
		conditionArgNum2 = line.areas[realArea].conditionArgNum2;
		conditionArgStr1 = line.areas[realArea].conditionArgStr1;
        zakoLevel        = line.areas[realArea].zakoLevel;
        bossLevel        = line.areas[realArea].bossLevel;
        zakoRound        = line.areas[realArea].zakoRound;
        bossRound        = line.areas[realArea].bossRound;

        // Area numbers run up to the list size, so the area equal to the count is the final one;
        // with 3 areas, area 3 sets isLastArea.
        lastAreaNum = line.areas.Count;
        isLastArea = (areaNum == line.areas.Count);
        isFix = isFixed;

        weather = map.getWeatherPrefab( mapId );
        radius  = map.getRadius( mapId );
        // A zero radius from the map table means none is set, so DEFAULT_RADIUS is used instead.
        if( radius == 0f ) {
            radius = DEFAULT_RADIUS;
        }
        height  = map.getHeight( mapId );
        if( height == 0f ) {
            height = DEFAULT_HEIGHT;
        }

        // 行軍情報
        marchInfo = march;
    }

    /// <summary>
    /// Adds a signed offset to a table byte and keeps the result at least 1; for example, src 3
    /// with add -5 gives -2, which is returned as 1.
    /// </summary>
    private int calcValue( byte src, int add ) {
        int ret = (int)src + add;
        return Mathf.Max( 1, ret );
    }

	public void setup(BattleStartSetting setting, int area, bool isFixed, BattleRuleBuffs buffs, MarchInfo march) {
        MapTableAccessor map = Singleton<MapTableAccessor>.Instance;

		stageName = setting.stageCode;
		areaNum = area;

		Stage_Data_TableAccessor.Line line = Battle.Instance.NowStageDataLine;
		int realArea = areaNum - 1;

		mapId = line.areas[realArea].map;
		mapFileName = map.getPrefab( mapId );

		areaMode = line.areas[realArea].mode;

		scriptFileName = line.areas[realArea].scriptFile;

		conditionArgNum1 = line.areas[realArea].conditionArgNum1;
		conditionArgNum2 = line.areas[realArea].conditionArgNum2;
		conditionArgStr1 = line.areas[realArea].conditionArgStr1;
		// Buff offsets go through calcValue, so each of these four values is at least 1 after this
		// step.
		zakoLevel        = calcValue(line.areas[realArea].zakoLevel, buffs.ZakoLevelOffset);
		bossLevel        = calcValue(line.areas[realArea].bossLevel, buffs.BossLevelOffset);
		zakoRound        = calcValue(line.areas[realArea].zakoRound, buffs.ZakoRoundOffset);
		bossRound        = calcValue(line.areas[realArea].bossRound, buffs.BossRoundOffset);

		lastAreaNum = line.areas.Count;
		isLastArea = (areaNum == line.areas.Count);
		isFix = isFixed;

        weather = map.getWeatherPrefab( mapId );
        radius  = map.getRadius( mapId );
        if( radius == 0f ) {
            radius = DEFAULT_RADIUS;
        }
        height  = map.getHeight( mapId );
        if( height == 0f ) {
            height = DEFAULT_HEIGHT;
        }

        // 行軍情報
        marchInfo = march;
        // March offsets are added after the calcValue clamp and are not clamped themselves; a null
        // march leaves the buffed values as they are.
        if (marchInfo != null)
        {
            // 行軍情報のオフセット値も適用
            zakoLevel += marchInfo.zakoLevel;
            zakoRound += marchInfo.zakoRound;
            bossLevel += marchInfo.bossLevel;
            bossRound += marchInfo.bossRound;
        }
	}

}
