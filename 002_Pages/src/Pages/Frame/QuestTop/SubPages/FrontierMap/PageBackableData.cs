/*
 * Holds the data a frontier map page needs: ids, rewards, key items, accumulation bonus, a 2D grid
 * of hexes and, for quest index 170, a march Data. The constructor sets only the ids; build fills
 * everything else from the server response and lays the hexes into a grid. getDefLookPos picks the
 * initial look position from that grid unless one was set. updateMarchData refreshes the march
 * Data in place, so it needs build to have created it.
 */
using System.Linq;
using WebApi.Decoder;
using PMath;
using Pages.Frame.QuestTop.SubPages.FrontierMap.March;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap {
  public class PageBackableData {
    public PageBackableData(
         QuestType questType
       , uint id
       , uint partId
     ) {
      this.questType = questType;

      Id = id;
      PartId = partId;
      // The string id is found by reverse lookup of the hash; build later replaces both Id and
      // IdStr from the server data.
      IdStr = Singleton<FrontierTableAccessor>.Instance.getKeyFromHash( id );
    }

    public readonly QuestType questType;

    public uint Id {
      get;
      private set;
    }

    public uint PartId {
      get;
      private set;
    }

    public string IdStr {
      get;
      private set;
    }

    public uint MapId {
      get;
      private set;
    }

    public string MapIdStr {
      get;
      private set;
    }

    public long? ExpireAt {
      get;
      private set;
    }

    public CommonRewardType[] ClearRwds {
      get;
      private set;
    }

    public CommonRewardType[] CompRwds {
      get;
      private set;
    }

    public HexData[,] HexDatas {
      get;
      private set;
    }

    public long[] OwnedKeyNum {
      get;
      private set;
    }

    public bool HasTrailer {
      get;
      private set;
    }

    public CommonFrontierAccumBonusType AccumData {
      get;
      private set;
    }

    public int FestaUnreadCnt {
      get;
      private set;
    }

    public Data MarchData {
      get;
      private set;
    }

    public bool IsMarchMode {
      get {
        return QuestType.FrontierMarch == questType;
      }
    }
    public string NewsId {
      get;
      private set;
    }

    public void build(
         CommonFrontierType froData
       , System.Collections.Generic.IList<CommonFrontierHexType> hexes
       , CommonFrontierAccumBonusType accumData
       , CommonMarchType marchData
       , int festaUnreadCnt
       , string newsId ) {

      Id = StrId.cnv( froData.FrontierId );
      IdStr = froData.FrontierId;

      MapIdStr = froData.MapId;
      MapId = CRC32.compute( MapIdStr, uint.MaxValue );

      ExpireAt = froData.EndAt;
      ClearRwds = froData.MapClearRewards.ToArray();
      CompRwds = froData.MapCompleteRewards.ToArray();
      OwnedKeyNum = froData.MapItems.ToArray();
      HasTrailer = ( bool )froData.HasTrailer;
      AccumData = accumData;
      FestaUnreadCnt = festaUnreadCnt;
      NewsId = newsId;

      // For every other quest type MarchData is null, and updateMarchData would then fail.
      MarchData = ( questType.Index == 170 )
        ? new Data( marchData, IdStr, MapIdStr )
        : null
        ;

      // The hex table is named after the map id plus "_hex".
      var hexTbl = new Frontier_HexTableAccessor( MapIdStr + "_hex" );

      // A release time is passed only when TimeRelease.Status equals 10; a missing TimeRelease or
      // any other status gives null. ToArray builds every HexData at once, while the table is
      // still open.
      var hexDatas = hexes.Select( i =>
          new HexData(
            questType,
            hexTbl
          , (uint)i.HexId
          , StrId.cnv( froData.MapId )
          , ( HexData.Status )i.Status
          , (i.LockStatus??0) == 10
          , (i.TimeRelease?.Status??0) == 10
            ? i.TimeRelease?.ReleaseAt
            : null
          , StrId.cnv( i.EffectiveBuffs )
          , ( Frontier_HexTableAccessor.TermType )i.TerminationStatus.Value
          )
      ).ToArray();
      // These are the grid bounds. minX is rounded down to an even number, so every x is shifted
      // by an even amount: x values 3, 5 and 8 give minX 2 and a width of 7. With no hexes the
      // size would be negative, so hexes must not be empty.
      int maxX = 0;
      int maxY = 0;
      int minX = int.MaxValue;
      int minY = int.MaxValue;

      foreach( var d in hexDatas ) {
        maxX = System.Math.Max( maxX, d.rawPos.x );
        minX = System.Math.Min( minX, d.rawPos.x / 2 * 2 );
        maxY = System.Math.Max( maxY, d.rawPos.y );
        minY = System.Math.Min( minY, d.rawPos.y );
      }

      HexDatas = new HexData[maxX - minX + 1, maxY - minY + 1];
      foreach( var d in hexDatas ) {
        d.setPosOfs( new Int2( minX, minY ) );
        HexDatas[d.Pos.x, d.Pos.y] = d;
      }

      // This comes after ToArray, because Select alone would defer the HexData construction past
      // this point.
      hexTbl.Dispose();
    }

    public void setDefLookPos( Int2 lookPos ) {
      defLookPos_ = lookPos;
    }

    /// <summary>
    /// A set position wins. Otherwise: if no hex is UnLock, the end hex is used; if exactly one hex
    /// is cleared, the start hex is used. In all other cases it is the UnLock hex with the smallest
    /// squared distance to the start, with ties keeping the first found in v, h order. If several
    /// start or end hexes exist, the last one scanned is used. A start hex must exist once two
    /// UnLock hexes are compared.
    /// </summary>
    public Int2 getDefLookPos() {
      if( defLookPos_.HasValue ) {
        return defLookPos_.Value;
      }

      HexData startHex = null;
      HexData endHex = null;

      { // 始点と終点の判別
        HexData data;
        var vNum = HexDatas.GetLength( 0 );
        var hNum = HexDatas.GetLength( 1 );
        for( int v = 0; v < vNum; ++v ) {
          for( int h = 0; h < hNum; ++h ) {
            data = HexDatas[v, h];
            if( data == null ) { continue; }

            if( data.termType == Frontier_HexTableAccessor.TermType.Start ) {
              startHex = data;
            }

            if( data.termType == Frontier_HexTableAccessor.TermType.End ) {
              endHex = data;
            }
          }
        }
      }


      HexData v0Hex = null;
      int clearNum = 0;

      { // 解放済みでの最も情報量の少ない六角を探す（基本は始点側）
        HexData data;
        var vNum = HexDatas.GetLength( 0 );
        var hNum = HexDatas.GetLength( 1 );
        for( int v = 0; v < vNum; ++v ) {
          for( int h = 0; h < hNum; ++h ) {
            data = HexDatas[v, h];
            if( data == null ) { continue; }

            // クリア済みの数を計算
            if( HexData.Status.Clear == data.CurStatus ) {
              ++clearNum;
            }

            // 未解放は対象外
            if( HexData.Status.UnLock != data.CurStatus ) {
              continue;
            }

            if( v0Hex == null ) {
              v0Hex = data;
              continue;
            }

            var v0SrcHex = v0Hex.Pos - startHex.Pos;
            var diff = data.Pos - startHex.Pos;
            if( diff.normSq() < v0SrcHex.normSq() ) {
              v0Hex = data;
            }
          }
        }
      }

      if( v0Hex == null ) {
        return endHex.Pos;
      }

      if( clearNum == 1 ) {
        return startHex.Pos;
      }

      return v0Hex.Pos;
    }

    /// <summary>
    /// This is a linear scan of the grid; it returns the first hex with that idIndex, or null.
    /// </summary>
    public HexData getHexDataByIdIndex(long idIndex) {
      HexData data;
      var vNum = HexDatas.GetLength(0);
      var hNum = HexDatas.GetLength(1);
      for (int v = 0; v < vNum; ++v) {
        for (int h = 0; h < hNum; ++h) {
          data = HexDatas[v, h];
          if (data == null) {
            continue;
          }
          if (data.idIndex == idIndex) {
            return data;
          }
        }
      }
      return null;
    }

    public void refreshAccumData( CommonFrontierAccumBonusType accumData) {
      AccumData = accumData;
    }

    public void updateMarchData(
         CommonMarchType marchData
       , string frontierId
       , string mapId
       ) {

      MarchData.setupData(
          marchData
        , frontierId
        , mapId
      );
    }

    /// <summary>
    /// Stays null until setDefLookPos is called, and while null, getDefLookPos computes the
    /// position again on each call.
    /// </summary>
    private Int2? defLookPos_;
  }
}
