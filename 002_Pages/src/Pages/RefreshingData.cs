/*
 * Gathers what a map refresh needs from several frontier API results into one value: inventory,
 * resources, modified hexes, reward arrays, accumulated bonus, frontier and march state, key
 * amounts and opened chapter ids. Each constructor copies the fields one result type carries and
 * sets the rest to null. The implicit conversions let any of those results be passed where a
 * RefreshingData is expected. Every constructor ends in setup, which turns empty hex lists and
 * reward arrays into null, so consumers can test those for null alone.
 */
using System.Collections.Generic;
using System.Linq;
using WebApi.Decoder;
using Api = WebApi.Decoder.Api.Frontier;

namespace Pages
{
  namespace Frame
  {
    namespace QuestTop
    {
      namespace SubPages
      {
        namespace FrontierMap
        {
          public struct RefreshingData
          {
            /// <summary>
            /// This constructor lets callers build the data by hand with named arguments; any
            /// argument left out stays null.
            /// </summary>
            public RefreshingData(
              CommonInventoryType inventory = null,
              CommonResourceType resource = null,
              IList<CommonFrontierHexType> modHex = null,
              CommonRewardType[] clearRwd = null,
              CommonRewardType[] mapClrRwd = null,
              CommonRewardType[] mapCmplRwd = null,
              CommonTreasureType[] treasuresRwd = null,
              CommonFrontierAccumBonusType accumData = null,
              CommonFrontierType froData = null,
              CommonMarchType march = null,
              IList<long>  addKeyAmount = null,
              IList<string>  openChapterIds = null
              )
            {
              Inventory = inventory;
              Resource = resource;
              ModHex = modHex;
              ClearRwd = clearRwd;
              MapClrRwd = mapClrRwd;
              MapCmplRwd = mapCmplRwd;
              TreasuresRwd = treasuresRwd;
              // The two march reward arrays can't be given here; only the CloseMarch result fills
              // them.
              MarchClrRwd = null;
              MarchAchievRwd = null;
              AccumData = accumData;
              FroData = froData;
              March = march;
              AddKeyAmount = addKeyAmount;
              OpenChapterIds = openChapterIds;

              // Every property is assigned before setup runs, since a struct constructor may not
              // call an instance method until all of its fields are definitely assigned.
              setup();
            }

            public RefreshingData( Api.OccupyHex.ResultType  src )
            {
              Inventory = src.Detail.Inventory;
              Resource = src.Detail.Resource;
              ModHex = src.Detail.ModifiedHexes;
              // ToArray is called here without a null check, so an OccupyHex result must carry all
              // three reward lists. The SubcontractHex constructor tolerates missing ones instead.
              ClearRwd = src.Detail.ClearRewards.ToArray();
              MapClrRwd = src.Detail.MapClearRewards.ToArray();
              MapCmplRwd = src.Detail.MapCompleteRewards.ToArray();
              TreasuresRwd = null;
              MarchClrRwd = null;
              MarchAchievRwd = null;
              AccumData = src.Detail.AccumBonus;
              FroData = src.Detail.Frontier;
              March = src.Detail.March;
              AddKeyAmount = src.Detail.MapItems;
              OpenChapterIds = src.Detail.OpenChapterIds;

              setup();
            }

            public RefreshingData( Api.SubcontractHex.ResultType  src )
            {
              Inventory = src.Detail.Inventory;
              Resource = src.Detail.Resource;
              ModHex = src.Detail.ModifiedHexes;
              // The `?.` keeps a missing reward list as null rather than throwing.
              ClearRwd = src.Detail.ClearRewards?.ToArray();
              MapClrRwd = src.Detail.MapClearRewards?.ToArray();
              MapCmplRwd = src.Detail.MapCompleteRewards?.ToArray();
              TreasuresRwd = src.Detail.Treasures?.ToArray();
              MarchClrRwd = null;
              MarchAchievRwd = null;
              AccumData = src.Detail.AccumBonus;
              FroData = src.Detail.Frontier;
              // A SubcontractHex result supplies no march, but it is the only result here that
              // supplies treasures.
              March = null;
              AddKeyAmount = src.Detail.MapItems;
              OpenChapterIds = src.Detail.OpenChapterIds;

              setup();
            }

            public RefreshingData( Api.ReleaseHex.ResultType  src )
            {
              Inventory = src.Detail.Inventory;
              Resource = src.Detail.Resource;
              ModHex = src.Detail.ModifiedHexes;
              ClearRwd = src.Detail.ClearRewards.ToArray();
              MapClrRwd = src.Detail.MapClearRewards.ToArray();
              MapCmplRwd = src.Detail.MapCompleteRewards.ToArray();
              TreasuresRwd = null;
              MarchClrRwd = null;
              MarchAchievRwd = null;
              // A ReleaseHex result has no accumulated bonus or key amounts, so consumers see null
              // for both.
              AccumData = null;
              FroData = src.Detail.Frontier;
              March = null;
              AddKeyAmount = null;
              OpenChapterIds = src.Detail.OpenChapterIds;

              setup();
            }

            public RefreshingData( Api.EndStage.ResultType  src )
            {
              // An EndStage result carries no inventory or resource, so those stay null; consumers
              // must not take null as zero.
              Inventory = null;
              Resource = null;
              ModHex = src.Detail.ModifiedHexes;
              ClearRwd = src.Detail.ClearRewards.ToArray();
              MapClrRwd = src.Detail.MapClearRewards.ToArray();
              MapCmplRwd = src.Detail.MapCompleteRewards.ToArray();
              TreasuresRwd = null;
              MarchClrRwd = null;
              MarchAchievRwd = null;
              AccumData = src.Detail.AccumBonus;
              FroData = src.Detail.Frontier;
              March = src.Detail.March;
              AddKeyAmount = src.Detail.MapItems;
              OpenChapterIds = src.Detail.OpenChapterIds;

              setup();
            }

            public RefreshingData( Api.CloseMarch.ResultType  src )
            {
              Inventory = src.Detail.Inventory;
              Resource = src.Detail.Resource;
              // CloseMarch takes its hexes from Detail.Hexes. Its clear rewards go into
              // MarchClrRwd rather than ClearRwd, so march rewards stay apart from hex rewards.
              ModHex = src.Detail.Hexes;
              ClearRwd = null;
              MapClrRwd = null;
              MapCmplRwd = null;
              TreasuresRwd = null;
              MarchClrRwd = src.Detail.ClearRewards?.ToArray();
              MarchAchievRwd = src.Detail.AchievementRewards?.ToArray();
              AccumData = null;
              FroData = src.Detail.Frontier;
              March = src.Detail.March;
              AddKeyAmount = null;
              OpenChapterIds = null;

              setup();
            }

            /// <summary>
            /// The setters are private, so values are fixed once a constructor and setup finish.
            /// The reward arrays are ToArray copies, but ModHex, AddKeyAmount and OpenChapterIds
            /// point at the source lists themselves.
            /// </summary>
            public CommonInventoryType  Inventory { get; private set; }
            public CommonResourceType  Resource { get; private set; }
            public IList<CommonFrontierHexType>  ModHex { get; private set; }
            public CommonRewardType[]  ClearRwd { get; private set; }
            public CommonRewardType[]  MapClrRwd { get; private set; }
            public CommonRewardType[]  MapCmplRwd { get; private set; }
            public CommonTreasureType[]  TreasuresRwd { get; private set; }
            public CommonRewardType[]  MarchClrRwd { get; private set; }
            public CommonRewardType[]  MarchAchievRwd { get; private set; }
            public CommonFrontierAccumBonusType  AccumData { get; private set; }
            public CommonFrontierType  FroData { get; private set; }
            public CommonMarchType  March { get; private set; }
            public IList<long>  AddKeyAmount { get; private set; }
            public IList<string>  OpenChapterIds { get; private set; }

            // Implicit cast.
            public static implicit operator RefreshingData( Api.OccupyHex.ResultType  src )
            {
              // Each conversion just forwards to the matching constructor, so the normalisation in
              // setup still applies.
              return new RefreshingData( src );
            }

            // Implicit cast.
            public static implicit operator RefreshingData( Api.SubcontractHex.ResultType  src )
            {
              return new RefreshingData( src );
            }

            // Implicit cast.
            public static implicit operator RefreshingData( Api.ReleaseHex.ResultType  src )
            {
              return new RefreshingData( src );
            }

            // Implicit cast.
            public static implicit operator RefreshingData( Api.EndStage.ResultType  src )
            {
              return new RefreshingData( src );
            }

            // Implicit cast.
            public static implicit operator RefreshingData( Api.CloseMarch.ResultType  src )
            {
              return new RefreshingData( src );
            }

            // ====================================

            void  setup()
            {
              // For example, ClearRwd with length 0 becomes null, while one with two rewards is
              // kept. AddKeyAmount and OpenChapterIds are not checked, so they may arrive empty
              // but non-null.
              if( ModHex != null       && ModHex.Count <= 0 ) ModHex = null;
              if( ClearRwd != null     && ClearRwd.Length <= 0 ) ClearRwd = null;
              if( MapClrRwd != null    && MapClrRwd.Length <= 0 ) MapClrRwd = null;
              if( MapCmplRwd != null   && MapCmplRwd.Length <= 0 ) MapCmplRwd = null;
              if( TreasuresRwd != null && TreasuresRwd.Length <= 0 ) TreasuresRwd = null;
              if( MarchClrRwd != null   && MarchClrRwd.Length == 0 ) MarchClrRwd = null;
              if( MarchAchievRwd != null && MarchAchievRwd.Length == 0 ) MarchAchievRwd = null;
            }
          }
        }
      }
    }
  }
}
