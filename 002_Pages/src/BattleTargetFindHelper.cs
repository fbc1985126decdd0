/*
 * Picks one lock-on target by a weighted random draw. findTarget first builds a summary of the
 * hit-point and squared-distance ranges across the candidate list. It then has a weight function
 * score each candidate, runs per-type filters that may zero some weights, and draws an index by
 * weight. With calcWeightFunc_g, every candidate starts at BASE_WEIGHT and gains each interest
 * item's weight when that item's rule returns 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Container;
using Common;
using static Common.Attribute;
using PMath;

/// <summary>
/// ターゲット探索ヘルパー.
/// </summary>
public static class BattleTargetFindHelper
{
    #region メソッド

    /**
     * ターゲットを探す.
     * @param   searchInfo  : 検索のターゲットを持つ情報.
     * @param   targetBuffer: ターゲットの情報.
     * @param   rand:  乱数.
     * @param   calcWeightFunc: 重み付けの計算関数.
     */
    public static BattleLockonTargetInfo? findTarget(
        BattleLockonOwnerInfo     searchInfo,
        List<BattleLockonTargetInfo> targetBuffer,
        Xorshift                  rand,
        Func<BattleLockonTargetInfo, BattleLockonSummary, int> calcWeightFunc
    )
    {
        // An empty buffer returns null before any summary or draw is made.
        if( 0 >= targetBuffer.Count )
        {
            return null;
        }

        BattleLockonSummary summary =  new BattleLockonSummary()
        {
            ownerInfo      = searchInfo,
            targetInfoList = targetBuffer,
        };

        // The summary has to be filled before weighting, because the rules compare each candidate
        // with the list minimum and maximum.
        setSummary( ref summary );
        setWeight( targetBuffer, summary, calcWeightFunc );

        // A result of -1 from lot is passed on as no target.
        int result = lot( targetBuffer, rand );
        if ( -1 == result )
        {
            return null;
        }

        return targetBuffer[ result ];
    }

    /// サマライズ設定.
    public static void setSummary( ref BattleLockonSummary summary )
    {
        var targetInfoList = summary.targetInfoList;
        // Starting each extreme at the opposite float limit lets the first candidate set both the
        // minimum and the maximum.
        summary.hpRatioMax     = float.MinValue;
        summary.hpRatioMin     = float.MaxValue;
        summary.sqrDistanceMax = float.MinValue;
        summary.sqrDistanceMin = float.MaxValue;

        for( int i = 0; i < targetInfoList.Count; ++i )
        {
            BattleLockonTargetInfo targetInfo = targetInfoList[ i ];

            summary.hpRatioMin     = Mathf.Min( summary.hpRatioMin,     targetInfo.hitPointRatio );
            summary.hpRatioMax     = Mathf.Max( summary.hpRatioMax,     targetInfo.hitPointRatio );
            summary.sqrDistanceMin = Mathf.Min( summary.sqrDistanceMin, targetInfo.distanceSqr );
            summary.sqrDistanceMax = Mathf.Max( summary.sqrDistanceMax, targetInfo.distanceSqr );
        }
    }

    /// 重み付け.
    public static void setWeight( List<BattleLockonTargetInfo> targetBuffer, BattleLockonSummary prm, Func<BattleLockonTargetInfo,BattleLockonSummary,int> calcWeightFunc )
    {
        for( int targetIndex = 0; targetIndex < targetBuffer.Count; ++targetIndex )
        {
            // The entries are structs, so the copy is changed and stored back into the list;
            // changing ti alone would leave the list as it was.
            BattleLockonTargetInfo ti = targetBuffer[ targetIndex ];
            ti.weight = calcWeightFunc(ti, prm);
            targetBuffer[ targetIndex ] = ti;
        }

        Action<BattleLockonInterestItem, List<BattleLockonTargetInfo>> itemSetupFunc;
        // Filters run only after every weight is set, because the RANDOM filter compares against
        // the highest weight in the list.
        foreach (var item in prm.ownerInfo.interest.items)
        {
            if ( filterWeightFuncDict_g.TryGetValue( (int)item.type, out itemSetupFunc))
            {
                itemSetupFunc( item, targetBuffer );
            }
        }
    }

    /// くじ引き（重み付け考慮の上）.
    public static int lot( List<BattleLockonTargetInfo> targetBuffer, Xorshift rand )
    {
        // The weight getter delegate is created on first use and cached in weightGetter_g_ for
        // later draws.
        return ListHelper.findIndexByWeightAndRandom(
            targetBuffer,
            rand,
            weightGetter_g_ ?? (weightGetter_g_ = (_item, _index) => _item.weight)
        );
    }


    /// お気に入りに、防衛施設があるかどうか.
    /// ターゲット候補を防衛施設と非防衛施設に区別する際、使用.
    public static bool hasDefense( BattleLockonInterest intereset )
    {
        // Returns true at the first item of type DEFENSE and ignores every other type.
        foreach( var item in intereset.items )
        {
            switch (item.type)
            {
                case BattleLockonInterestType.DEFENSE:
                    return true;
            }
        }
        return false;
    }
    #endregion // メソッド


    #region フィールド

    private const int BASE_WEIGHT = 100;

    /// 重み付けの計算関数.
    public static readonly Func<BattleLockonTargetInfo, BattleLockonSummary, int>
        calcWeightFunc_g = (_ti, _summary) =>
        {
            // Example: with DIST_MIN weight 50 and HITPOINT_MIN weight 30, the nearest candidate
            // that does not have the lowest hit-point ratio scores 100 + 50 = 150, and a far,
            // healthy one scores 100.
            var weight = BASE_WEIGHT;
            foreach (var item in _summary.ownerInfo.interest.items)
            {
                Func<BattleLockonTargetInfo, BattleLockonSummary, BattleLockonInterestItem, int> itemSetupFunc;
                // Interest types with no rule in the dictionary add nothing.
                if ( !calcWeightFuncDict_g.TryGetValue( (int)item.type, out itemSetupFunc) ) continue;
                int add = itemSetupFunc( _ti, _summary, item ) * item.weight;
                weight += add;
            }
            return weight;
        }
    ;
    /// <summary>
    /// Each rule returns 1 on a match and 0 otherwise. DIST_MIN and HITPOINT_MIN match candidates
    /// equal to the list minimum, and the MAX rules match the maximum, so tied candidates all
    /// match. RANDOM always scores 0 and acts only through its filter.
    /// </summary>
    public static readonly Dictionary<int, Func<BattleLockonTargetInfo, BattleLockonSummary, BattleLockonInterestItem, int>>
        calcWeightFuncDict_g = new Dictionary<int, Func<BattleLockonTargetInfo, BattleLockonSummary, BattleLockonInterestItem, int>>()
    {
        { (int)BattleLockonInterestType.DIST_MIN,       ( _target, _summary, _interestItem ) => { return ( _summary.sqrDistanceMin < _target.distanceSqr ) ? 0 : 1; } },
        { (int)BattleLockonInterestType.DIST_MAX,       ( _target, _summary, _interestItem ) => { return ( _target.distanceSqr < _summary.sqrDistanceMax ) ? 0 : 1; } },
        { (int)BattleLockonInterestType.HITPOINT_MIN,   ( _target, _summary, _interestItem ) => { return ( _summary.hpRatioMin     < _target.hitPointRatio ) ? 0 : 1; } },
        { (int)BattleLockonInterestType.HITPOINT_MAX,   ( _target, _summary, _interestItem ) => { return ( _target.hitPointRatio < _summary.hpRatioMax     ) ? 0 : 1; } },
        { (int)BattleLockonInterestType.ATTRIBUTE_BEST, ( _target, _summary, _interestItem ) =>
        {
            // Matches when the target's attribute equals the one getStrong returns for the owner's
            // attribute. If getStrong returns Nothing, no target matches.
            Second defense =  SecondHelper.getStrong( _summary.ownerInfo.attribute2nd );
            if ( defense == Second.Nothing )
            {
                return 0;
            }
            if ( defense != _target.attr2nd )
            {
                return 0;
            }
            return 1;
        }},
        { (int)BattleLockonInterestType.WEAPON_TYPE,    ( _target, _summary, _interestItem ) =>
        {
            var      baseUnit = _target.target.getUnitBase();
            var      paramSet = baseUnit.getBattleParam().weaponParams.paramSet;
            // prm1i holds the GearType parsed from prm1s at load time. The target matches if any
            // of its weapon parts maps to that gear type.
            GearType type     = (GearType)_interestItem.prm1i;
            foreach( KeyValuePair<UnitBattleParam.WeaponAttackParamSet.Part, UnitBattleParam.WeaponAttackParams> pair in paramSet )
            {
                GearType gearType = GearTypeHelper.fromWeaponType( pair.Key, pair.Value.weaponType );
                if ( type == gearType ) { return 1; }
            }
            return 0;
        }},
        { (int)BattleLockonInterestType.DEFENSE,        ( _target, _summary, _interestItem ) => { return ( ! _target.target.getUnitBase().isDefenseUnit() ) ? 0 : 1; } },
        { (int)BattleLockonInterestType.RANDOM,         ( _target, _summary, _interestItem ) => { return 0; } }
    };

    /// <summary>
    /// The RANDOM filter zeroes each weight below prm1i, but only when some candidate reaches
    /// prm1i, so it never zeroes every weight. Example: weights 100, 150, 180 with prm1i 150 become
    /// 0, 150, 180. Its first lambda argument is the interest item.
    /// </summary>
    public static readonly Dictionary<int,
            Action<BattleLockonInterestItem, List<BattleLockonTargetInfo>>>
        filterWeightFuncDict_g = new Dictionary<int, Action<BattleLockonInterestItem, List<BattleLockonTargetInfo>>>()
    {
        { (int)BattleLockonInterestType.RANDOM, (_summary, _targetInfo) =>
        {
            int maxWeight = 0;
            foreach (var ti in _targetInfo)
            {
                maxWeight = Mathf.Max(maxWeight, ti.weight);
            }
            if (maxWeight < _summary.prm1i)
            {
                return;
            }
            for (int i = 0; i < _targetInfo.Count; ++i)
            {
                if ( _targetInfo[ i ].weight < _summary.prm1i )
                {
                    var ti = _targetInfo[ i ];
                    ti.weight = 0;
                    _targetInfo[ i ] = ti;
                }
            }
        }}
    };

    private static ListHelper.GetWeightFromListItem<BattleLockonTargetInfo> weightGetter_g_;
    #endregion // フィールド
}
