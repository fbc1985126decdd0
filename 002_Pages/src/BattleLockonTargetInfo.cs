/*
 * Holds the data for one lock-on candidate: the target, its squared distance, its hit-point ratio,
 * a weight filled in later, and a secondary attribute worked out at construction. The attribute
 * comes from the character table for units with a main controller and from the enemy parameters
 * for enemies. Any other unit gets Nothing.
 */
using UnityEngine;
using static Common.Attribute;

/// <summary>
/// ロックオンターゲットの情報.
/// MEMO: 「ターゲット」の情報だけではない。「味方」が持つ計算情報でもある。
/// </summary>
public struct BattleLockonTargetInfo
{
    #region コンストラクタ

    /// コンストラクタ.
    public BattleLockonTargetInfo( TargetBase target, float distanceSqr )
    {
        // Clearing the whole struct first sets hitPointRatio and weight to zero, because this
        // constructor does not assign them.
        this = new BattleLockonTargetInfo();
        this.target      = target;
        this.distanceSqr = distanceSqr;
        // A null target gets Second.Nothing without calling getUnitBase.
        this.attr2nd      = ( target == null ) ? Second.Nothing : getAttributeSecond( target.getUnitBase() );
    }

    #endregion // コンストラクタ


    #region メソッド

    /// 属性.
    public static Second getAttributeSecond( UnitBase unit )
    {
        if ( unit == null ) { return Second.Nothing; }

        // The main-controller check comes first, so a unit that has both a main controller and an
        // enemy part takes its attribute from the character table.
        if ( unit.MainCtrl != null )
        {
            var attr = Singleton<Chara_BaseTableAccessor>.Instance.getGoodAttr(
                StrId.cnv( unit.charaBaseId )
            );
            return (Second)attr;
        }
        else if ( unit.EnemyBase != null )
        {
            return (Second)(byte)unit.EnemyBase.enemyParams.attribute2nd;
        }
        else
        {
            return Second.Nothing;
        }
    }
    #endregion // メソッド


    #region 静的

    /// 距離比較関数.
    public static readonly System.Comparison<BattleLockonTargetInfo>
        distanceCompareFunc_g =
             (lhs, rhs) => { return (int)(lhs.distanceSqr - rhs.distanceSqr); };

    #endregion // 静的

    /// ターゲット.
    public TargetBase target;
    /// 距離.
    public float distanceSqr;
    /// 耐久割合.
    public float hitPointRatio;

    /// 重み
    public int weight;
    
    public Common.Attribute.Second attr2nd;
}
