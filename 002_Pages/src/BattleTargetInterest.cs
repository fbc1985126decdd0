/*
 * Loads lock-on interest definitions from the interest table and caches them by the CRC32 of their
 * id. Each interest holds an ordered list of items, whose rows are keyed by the CRC32 of the id,
 * an underscore and a 1-based index. Loading stops at the first missing row or after 255 items.
 * Some item types then get prm1i filled from prm1s. getOrDefaultWithError only sees interests that
 * have already been loaded.
 */
using System;
using System.Collections.Generic;
using Common;
using Container;
using UnityEngine;
using PMath;

/// <summary>
/// インタレスト項目.
/// なにかに興味を示す項目の。相手に依存する内容。
/// </summary>
public sealed class BattleLockonInterestItem
{
    /// 目的タイプ.
    public BattleLockonInterestType type;
    /// パラメータ（数値）.
    public int prm1i;
    /// パラメータ（文字列）.
    public string prm1s;
    /// 重み.
    public int weight;
}

/// <summary>
/// インタレスト情報.
/// 味方が持つ「相手への関心」情報。
/// ロックオンするターゲット選定に使用する。
/// </summary>
public sealed class BattleLockonInterest
{
    public BattleLockonInterestItem[] items;
}

/// <summary>
/// インタレスト情報サービス.
/// </summary>
public sealed class BattleLockonInterestService
{
    #region メソッド

    /// コンストラクタ.
    public BattleLockonInterestService()
    {
        dict_ = new Dictionary<uint, BattleLockonInterest>();
    }

    /// すべて読み込む.
    public void loadAll()
    {
        using ( Battle_Lockon_InterestTableAccessor acs = new Battle_Lockon_InterestTableAccessor() )
        {
            foreach ( uint key in acs.HashKeys )
            {
                string      interestId = acs.getInterest_id( key );
                loadIfNeeded( acs, interestId );
            }
        }
        // Once all rows are loaded, the cache is rebuilt as a new dictionary holding the same
        // entries.
        dict_ = new Dictionary<uint, BattleLockonInterest>( dict_ );
    }

    /// インタレスト情報を取得する.
    public BattleLockonInterest find( uint key )
    {
        // An unknown key gives null.
        return dict_.getOrElse( key, null );
    }

    /// エラー.
    [System.Diagnostics.Conditional( "DEBUG_BUILD" )]
    static void throwOrError( string msg ) { }

    /// インタレスト取得.
    /// なければ落ちず、空のものを返す。
    public BattleLockonInterest getOrDefaultWithError( string name )
    {
        uint key = CRC32.compute( name );
        BattleLockonInterest result = this.find(key);
        if ( result == null )
        {
            // An empty items array, rather than null, lets callers loop over items without checks.
            result         = new BattleLockonInterest();
            result.items   = new BattleLockonInterestItem[ 0 ];
        }
        return result;
    }

    /// インタレスト項目テーブルのキーを取得.
    public static uint createInterestItemKey( string interestId, int index )
    {
        // インデックスは１～、及びCRC32したものを出力している。
        string crcSrc = string.Format( "{0}_{1}", interestId, index + 1 );
        // Example: interestId "A" with index 0 hashes the string "A_1".
        uint   result = PMath.CRC32.compute( crcSrc );
        return result;
    }
    #endregion // メソッド


    #region メソッド(実装)

    /// インタレスト情報の読み込み.
    public BattleLockonInterest loadIfNeeded( Battle_Lockon_InterestTableAccessor acs, string interestId )
    {
        uint key = CRC32.compute( interestId );
        BattleLockonInterest result;
        // An id that is already cached returns the stored object without reading the table.
        if ( ! dict_.TryGetValue( key, out result ) )
        {
            List<BattleLockonInterestItem> itemList = new List<BattleLockonInterestItem>();
            // Item rows must be numbered without gaps, because the first missing key ends the
            // list.
            for ( int index = 0; index < 255; ++index )
            {
                uint itemKey = createInterestItemKey( interestId, index );

                if ( ! acs.containsKeyHash( itemKey ) )
                {
                    break;
                }

                BattleLockonInterestItem item = new BattleLockonInterestItem();
                item.prm1s  = acs.getPrm1( itemKey );
                item.weight = acs.getWeight( itemKey );
                string typeStr = acs.getType( itemKey );
                // A type string that does not parse, ignoring case, falls back to DIST_MIN.
                if( ! EnumHelper<BattleLockonInterestType>.tryParse( typeStr, true, out item.type ) )
                {
                    item.type = BattleLockonInterestType.DIST_MIN;
                }

                Action<BattleLockonInterestItem> setupFunc;
                if ( itemSetupFuncs_g_.TryGetValue( (int)item.type, out setupFunc ) )
                {
                    setupFunc( item );
                }

                itemList.Add( item );
            }

            result       = new BattleLockonInterest();
            result.items = itemList.ToArray();
            dict_[ key ] = result;
        }
        return result;
    }

    #endregion // メソッド(実装)

    #region フィールド

    private Dictionary<uint, BattleLockonInterest> dict_;


    /// <summary>
    /// WEAPON_TYPE parses prm1s as a GearType name, ignoring case, and RANDOM parses it as the
    /// integer threshold its filter uses. Other types leave prm1i at zero.
    /// </summary>
    private static readonly Dictionary<int, Action<BattleLockonInterestItem>> itemSetupFuncs_g_ =
        new Dictionary<int, Action<BattleLockonInterestItem>>()
    {
        { (int)BattleLockonInterestType.WEAPON_TYPE, ( _item ) =>
        {
            _item.prm1i = (int)EnumHelper<GearType>.parse( _item.prm1s, true );
        } },
        { (int)BattleLockonInterestType.RANDOM, ( _item ) =>
        {
            _item.prm1i = int.Parse( _item.prm1s );
        } },
    };

    #endregion // フィールド
}
