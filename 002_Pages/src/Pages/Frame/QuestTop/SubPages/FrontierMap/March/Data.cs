/*
 * Holds the client-side state of one march run on a frontier map, built from a server
 * CommonMarchType record. The constructor calls setupData, and setupData can run again later to
 * refresh every field. The team part fills up to five stocks by slot and up to three battle
 * positions with CRC32 hashes of the server's order unit ids. getBattleStocks, getBattleUnitStr
 * and apiModifyStocks match those hashes against each stock's chara.Id, so they require a team to
 * have been present. Stock wraps one unit's character, equipment, weapons and continuous
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Btl.March;
using WebApi.Decoder;
using Diagnostics;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.March {
  public class Data {
    public int Level {
      get;
      private set;
    } = -1;

    /// <summary>
    /// setupData casts the server's Status number straight to this enum, so these values are what
    /// the server codes map onto; an unlisted number still casts without error.
    /// </summary>
    public enum ProgressState {
      Briefing = 0,
      Going = 10,
      Goal = 20,
      Finished = 30,
      None = -1
    }

    /// <summary>
    /// Stocks are indexed by the server's Slot value, so slots must lie in 0 to 4.
    /// </summary>
    public const int STOCK_UNIT_MAX = 5;
    public const int BATTLE_UNIT_MAX = 3;

    public Data(
         CommonMarchType marchData
       , string frontierId
       , string mapId
     ) {

      requestAnnihilationEffect = false;

      setupData( marchData, frontierId, mapId );
    }

    public ProgressState CurProgressState {
      get;
      private set;
    }

    public bool requestGiveupEffect;

    public bool requestAnnihilationEffect;

    public uint[] BattleUnitIds {
      get {
        return battleUnitIds_;
      }
    }

    public string frontierId;
    public string mapId;
    public uint mapIdHash;

    private Stock[] stocks_;
    public Stock[] Stocks {
      get {
        return stocks_;
      }
    }

    public CommonRewardType[] ClearRwds {
      get;
      private set;
    }

    public int ClearCount {
      get;
      private set;
    }

    public long Score {
      get;
      private set;
    }
    public long CumulativeScore {
      get;
      private set;
    }
    public long[] HighScores {
      get;
      private set;
    }
    public long NextBonusScore {
      get;
      private set;
    }


    /// <summary>
    /// Each call rebuilds the arrays rather than merging them, so values from an earlier call do
    /// not carry over.
    /// </summary>
    public void setupData(
         CommonMarchType marchData
       , string frontierId
       , string mapId
     ) {

      if( marchData == null ) {
        Diagnostics.Error.stop( "マーチ情報が無いエラー");
      }

      this.frontierId = frontierId;
      this.mapId = mapId;
      this.mapIdHash= StrId.cnv( mapId );

      CurProgressState = ( ProgressState )marchData.Status;
      // A missing level becomes -1, the same as the property's default.
      Level = ( int )( marchData.Level ?? -1 );
      Score = marchData.Score ?? 0;
      CumulativeScore = marchData.CumulativeScore ?? 0;
      // HighScores and ClearRwds stay null when the server omits them.
      HighScores = marchData.HighScores?.ToArray();
      NextBonusScore = marchData.NextBonusScore ?? 0;

      ClearCount = ( int )marchData.ClearCount;
      ClearRwds = marchData.ClearRewards?.ToArray();

      if( marchData.Team != null ) {
        // Slots the server does not send stay null.
        stocks_ = new Stock[STOCK_UNIT_MAX];
        foreach( var s in marchData.Team.Stocks ) {
          stocks_[s.Slot] = new Stock( s );
        }

        // At most three order ids are taken, in order; positions without an id stay 0, meaning
        // empty. For example, two ids give [hash0, hash1, 0].
        battleUnitIds_ = new uint[BATTLE_UNIT_MAX];
        for( int i = 0; i < BATTLE_UNIT_MAX; ++i ) {
          if( marchData.Team.OrderUnitIds.Count <= i ) { break; }
          battleUnitIds_[i] = PMath.CRC32.compute( marchData.Team.OrderUnitIds[i], uint.MaxValue );
        }
      }
      else {
        stocks_ = null;
        battleUnitIds_ = null;
      }
    }

    public UniRx.IObservable<WebApi.Decoder.Api.Frontier.ModifyStockOrder> apiModifyStocks(
         string froId
       , string mapId
       ) {

      var param = new Dictionary<string, object>() {
          { "frontier_id", froId }
        , { "map_id", mapId }
        , { "order_unit_ids", getBattleUnitStr() }
      };

      return WebApi.Caller.api_frontier_modify_stock_order( param );
    }

    /// <summary>
    /// Keys are battle positions and empty positions are skipped, so ids at positions 0 and 2 give
    /// keys 0 and 2. First throws if no stock has a matching id.
    /// </summary>
    public Dictionary<int, Stock> getBattleStocks() {
      var ret = new Dictionary<int, Stock>();
      for( int i = 0; i < battleUnitIds_.Length; i++ ) {
        if( battleUnitIds_[i] == 0 ) {
          continue;
        }

        var info = Stocks.First( a => a?.chara.Id == battleUnitIds_[i] );

        ret[i] = info;
      }

      return ret;
    }

    /// <summary>
    /// Returns the battle position of id, or -1. Passing 0 finds the first empty position.
    /// </summary>
    public int getBattleUnitIdx(
         uint id
    ) {
      for( int i = 0; i < battleUnitIds_.Length; i++ ) {
        if( battleUnitIds_[i] == id ) {
          return i;
        }
      }

      return -1;
    }

    /// <summary>
    /// Overwrites from position 0 and leaves later positions unchanged; unitIds may hold at most
    /// BATTLE_UNIT_MAX entries.
    /// </summary>
    public void setBattleUnits(
         uint[] unitIds
    ) {
      for( int i = 0; i < unitIds.Length; ++i ) {
        battleUnitIds_[i] = unitIds[i];
      }
    }

    /// <summary>
    /// A null list gives false; an empty list gives true, because All is true on no elements.
    /// </summary>
    public static bool isAnnihilation(
         IList<CommonMarchType.TeamType.StocksType> stocks
     ) {
      if( stocks == null ) { return false; }

      var ret = stocks?.All( a => a.Continuation.Hp <= 0 );
      return ret.HasValue && ret.Value;
    }
    /// <summary>
    /// A null array gives false, and an array of only null slots gives true.
    /// </summary>
    public static bool isAnnihilation(
         Stock[] stocks
     ) {
      // Empty slots are skipped, so only the units present decide annihilation.
      var ret = stocks?.All( a => a == null || a.continuousParam.hp <= 0 );
      return ret.HasValue && ret.Value;
    }

    /// <summary>
    /// The array and the Stock wrappers are new, but the copy constructor shares chara, the lists
    /// and continuousParam with the originals.
    /// </summary>
    public Stock[] getStocksCopy() {
      if( stocks_ == null ) {
        return null;
      }

      var ret = new Stock[stocks_.Length];
      for( int i = 0; i < ret.Length; i++ ) {
        var src = stocks_[i];
        ret[i] = src == null ? null : new Stock( src );
      }

      return ret;
    }

    /// <summary>
    /// Gives the CharaBaseId of each non-empty battle position, in position order, so the result
    /// has 0 to 3 entries. This is the order_unit_ids value that apiModifyStocks sends.
    /// </summary>
    public string[] getBattleUnitStr() {
      var ret = new List<string>();
      foreach( var i in battleUnitIds_ ) {
        if( i == 0 ) { continue; }
        var stock = stocks_.FirstOrDefault( a => a?.chara.Id == i );
        if( stock == null ) {
          Diagnostics.Error.stop( string.Empty );
        }
        ret.Add( stock.chara.CharaBaseId);
      }

      return ret.ToArray();
    }

    private uint[] battleUnitIds_;
  }

  public class Stock {
    public readonly UserData.Chara chara;
    public readonly UserData.Equip[] equipList;
    public readonly UserData.Wep[] wepList;
    public readonly ContinuousParam continuousParam;

    /// <summary>
    /// The character is built from the unit together with its weapons and equipment, and each
    /// weapon and equipment is also wrapped on its own.
    /// </summary>
    public Stock( CommonMarchType.TeamType.StocksType data ) {
      chara = new UserData.Chara( data.Unit, data.Weapons, data.Equipments );
      equipList = new UserData.Equip[data.Equipments.Count];
      for( int i = 0; i < data.Equipments.Count; i++ ) {
        equipList[i] = new UserData.Equip( data.Equipments[i] );
      }

      wepList = new UserData.Wep[data.Weapons.Count];
      for( int i = 0; i < data.Weapons.Count; i++ ) {
        wepList[i] = new UserData.Wep( data.Weapons[i] );
      }

      continuousParam = new ContinuousParam(
          chara.Id
        , data.Continuation );
    }

    public Stock( Stock copy ) {
      chara = copy.chara;
      equipList = copy.equipList;
      wepList = copy.wepList;
      continuousParam = copy.continuousParam;
    }

    /// <summary>
    /// A null unit gives a null chara and arrays of two nulls. The order is arm then leg equipment,
    /// and long then short weapon.
    /// </summary>
    public Stock( UserData.Unit unit ) {
      chara = unit?.Character;
      equipList = new UserData.Equip[] {
          chara?.ArmEquip
        , chara?.LegEquip
      };

      wepList = new UserData.Wep[] {
          chara?.WepLong
        , chara?.WepShort
      };

      continuousParam = unit == null
        ? null
        : new ContinuousParam( unit, 5, 0 );
    }


    /// <summary>
    /// Null characters are skipped, but slot keeps the array index, so [a, null, b] gives entries
    /// with slots 0 and 2.
    /// </summary>
    public static List<Dictionary<string, object>> convAPIParam( UserData.Chara[] data ) {
      var ret = new List<Dictionary<string, object>>();
      for( int i = 0; i < data.Length; ++i ) {
        var chara = data[i];
        if( chara == null ) { continue; }

        var dict = new Dictionary<string, object>();

        int cntTGSlill;
        int cntBGSlill;
        int sp;
        chara.calcSkillCount( out cntTGSlill, out cntBGSlill, out sp );

        var charaData = new Common.Helper.CalcCharacterParameter( chara );

        dict["slot"] = i;
        dict["unit_id"] = chara.CharaBaseId;
        dict["hp_max"] = charaData.Hp.Total;
        dict["sp_skill_use_max"] = sp;
        dict["top_gear_skill_max"] = cntTGSlill;
        dict["bottom_gear_skill_max"] = cntBGSlill;

        ret.Add( dict );
      }

      return ret;
    }
  }
}
