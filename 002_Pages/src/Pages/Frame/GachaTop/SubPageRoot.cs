/*
 * Drives the gacha top screen and also carries an offline lottery simulator.
 * Simulator.simulatePureGacha picks a machine row by rank and builds a Core weighted picker over
 * every prize. It then either draws freely or, for fixed-count machines, splits the draws across
 * rarities in proportion to the machine's weights. SubPageRoot.setup must run first: it wires the
 * header, footer and terms button, builds the back-navigation actions, shows the first sub page
 * and rebuilds history so back passes through the menu. A play request goes from the gacha view
 * through expiry and cost checks, then a fade, gachaPlay and the movie sub page, and the shared
 * needEndUnivFade_ flag makes endUnivFade fade back in once after each beginUnivFade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using Common.PageLayout;
using SubPages = Pages.Frame.GachaTop.SubPages;
using SimpleWindow = Sub.UI.SimpleWindow;

namespace Pages.Frame.GachaTop
{
  public static class Simulator
  {
    /** 現時点においては、単発として与えられるLv=rankの特定ガチャから指定回引く。	*/
    public static uint[] simulatePureGacha(
      Gacha3_PrizeTableAccessor gPrzT,
      Gacha3_MachineTableAccessor gMcnT,
      int /*GachaManager.CurrentLimit.Info*/ rank,
      int lotCnt,
      bool dontDup = false )
    {
      // Holds one prize id per draw; a lotCnt of zero gives an empty array, and a negative count
      // throws here.
      uint[] rslt = new uint[lotCnt];

      /* 獲得可能な該当ランクのうち、最大ランクを見る。
	   * それによって必要となるMachine要素を決める。
	   */
      {
        int maxLv = 0;
        // The requested rank is clamped to the highest rank any machine row has, so asking above
        // the table's top still finds a row; First below throws if no row has exactly that rank.
        gMcnT.HashKeys.Do( i => maxLv = Math.Max( maxLv, (int)gMcnT.getRank(i) ) );
        rank = Math.Min( maxLv, rank );	/* 出現可能なヒット要素で一番上のランクに飛ばす	*/
      }
      uint mchId = gMcnT.HashKeys.First(
        i => gMcnT.getRank(i) == rank
      );

      // Fixed-count machines get a deterministic split of draws per rarity; otherwise every draw
      // is an independent weighted pick.
      if( gMcnT.getIsSpecifyCount(mchId) )
      {
        /* UDGS固定でのシミュレーション。
		 * ある程度集計したのち、Lot数の列直列に。
		 * 合計数を全体で1とした時の比率で割り振られていると思えばよい。 */

        /* レアリティ別に一旦リスト化しつつ、Pickupかのフラグも上と同時に。	*/
        {
          // Prizes are bucketed by rarity 2, 3 and 4, with pickups also added to a fourth list;
          // any other rarity stops with an error.
          var tmp = new System.Collections.Generic.List<uint>[ 4 ];
          for( int i = 0; i < 4; ++i ) { tmp[i] = new System.Collections.Generic.List<uint>(); }
          gPrzT.HashKeys.Do( id =>
          {
            if( gPrzT.getPickup(id) )
            {
              tmp[3].Add( id );
            }
            switch( gPrzT.getRarity(id) )
            {
            case 2: tmp[0].Add( id ); break;
            case 3: tmp[1].Add( id ); break;
            case 4: tmp[2].Add( id ); break;
            default: Diagnostics.Error.stop(); break;
            }
          } );
        }

        /* 正味重要なのは、排出レアリティの抽選だけ。
		 * A * Count Rr2 + B * Count Rr3 + ... = Lot で、A÷Lot = Rr2なので、
		 * A * Count ÷ Lot * Rr2 = Rr2 * Rr2 = Acnt、Bcntも同様。
		 * つまり、実際のバラツキをこの方法でも作れる。共通の分母でLotを分割するので、個々の、rrにより割られた個数で切り分ければいい。
		 * これに当たった時、単純にさらに当該Rr要素群から抽選。業9個のうち、こうして抽選が成立した場合、1/9で獲得できることとなるイメージ。
		 */
        var rarity2Weight = new System.Collections.Generic.Dictionary<byte,uint>();
        // Each prize weighs its rarity's machine weight, so a rarity's total chance grows with its
        // number of prizes; a prize rarity missing from these keys makes the lookup below throw.
        rarity2Weight[2] = gMcnT.getRarity2Weight(mchId);
        rarity2Weight[3] = gMcnT.getRarity3Weight(mchId);
        rarity2Weight[4] = gMcnT.getRarity4Weight(mchId);
        rarity2Weight[10] = gMcnT.getPickupWeight(mchId);
        var sim = new Core<uint>(
          gPrzT.HashKeys.Select( i => new Core<uint>.Info(i, rarity2Weight[gPrzT.getRarity(i)]) )
        );

        // Running sums of the rarity weights mark where each rarity's share of the draw slots
        // ends.
        uint wTotalOfNRarity = gMcnT.getRarity2Weight(mchId);
        uint wTotalOfNNrRarity = wTotalOfNRarity + gMcnT.getRarity3Weight(mchId);
        uint wTotalOfNNNrRarity = wTotalOfNNrRarity + gMcnT.getRarity4Weight(mchId);
        // Draw slots per unit of weight. Example: lotCnt 10 with weights 70, 25, 4 and 1 gives
        // 0.1, so the bounds become 7, 9.5 and 9.9.
        float uPerLot = lotCnt / (float)(wTotalOfNNNrRarity + gMcnT.getPickupWeight(mchId));

        System.Collections.Generic.List<uint> dupList = dontDup ? new System.Collections.Generic.List<uint>() : null;

        // Draws from the shared picker until the prize matches the requested rarity, or is a
        // pickup when 10 is asked for; with dontDup set, ids already handed out are skipped. After
        // 2000 misses it stops with an error and yields 0.
        System.Func<int,uint> udgsLot = rarity => 
        {
          const int LoopMax = 2000;
          for( int i = 0; i < LoopMax; ++i ) {
            uint prize = sim.lot();
            if( rarity == 10 ? gPrzT.getPickup( prize ) : gPrzT.getRarity( prize ) == rarity )
            {
              if( !dontDup )
              {
                return prize;
              }
              else
              {
                if( dupList.Contains( prize ) )
                {
                  continue;
                }
                else
                {
                  dupList.Add( prize );
                  return prize;
                }
              }
            }
          }
          Diagnostics.Error.stop( "gacha sim UDGS loop cnt is too large" );
          // ↓ここには来ないはず
          return 0;
        };

        // Each slot is tested at its midpoint i + 0.5. With the example above, slots 0 to 6 get
        // rarity 2, slots 7 and 8 get rarity 3, slot 9 gets rarity 4 (9.5 is not below 9.5 but is
        // below 9.9), and no slot reaches the pickup share.
        for( int i = 0; i < lotCnt; ++i )
        {
          if( i + 0.5f < uPerLot * wTotalOfNRarity )
          {
            rslt[i] = udgsLot( 2 );
          }
          else if( i + 0.5f < uPerLot * wTotalOfNNrRarity )
          {
            rslt[i] = udgsLot( 3 );
          }
          else if( i + 0.5f < uPerLot * wTotalOfNNNrRarity )
          {
            rslt[i] = udgsLot( 4 );
          }
          else
          {
            rslt[i] = udgsLot( 10 );
          }
        }
        // After reversing, the rarest draws come first in the returned array.
        rslt = Enumerable.Reverse( rslt ).ToArray();/* 少ない順⇒多い順に、をイメージしているので一応逆順。	*/
      }
      else
      {
        /* 本当にガチャなので、乱数消費し続ける。	*/
        var rarity2Weight = new System.Collections.Generic.Dictionary<byte,uint>();
        rarity2Weight[2] = gMcnT.getRarity2Weight(mchId);
        rarity2Weight[3] = gMcnT.getRarity3Weight(mchId);
        rarity2Weight[4] = gMcnT.getRarity4Weight(mchId);
        rarity2Weight[10] = gMcnT.getPickupWeight(mchId);
        var sim = new Core<uint>(
          gPrzT.HashKeys.Select( i => new Core<uint>.Info(i, rarity2Weight[gPrzT.getRarity(i)]) )
        );

        // Independent draws; dontDup has no effect on this path.
        for( int i = 0; i < lotCnt; ++i )
        {
          rslt[i] = sim.lot();
        }
      }
      return rslt;
    }

    /// <summary>
    /// Weighted picker that stores each entry together with the running total of all weights up to
    /// and including it.
    /// </summary>
    public class Core<Key>
    {
      private KeyValuePair<Info,ulong>[] ttlWeights_;

      /// <summary>
      /// Enumerates infos twice, once to size the array and once to fill it. Example: weights 3, 0,
      /// 1 give running totals 3, 3, 4.
      /// </summary>
      public Core( System.Collections.Generic.IEnumerable<Info> infos )
      {
        ulong ttlW = 0;
        ttlWeights_ = new KeyValuePair<Info,ulong>[infos.Count()];
        int cnt = -1;
        foreach( var w in infos )
        {
          ttlW += w.weight;
          ttlWeights_[++cnt] = new KeyValuePair<Info,ulong>( w, ttlW );
        }
      }

      /// <summary>
      /// Rolls a float from 0 to the grand total and returns the first entry whose running total is
      /// at least the roll, falling back to the last entry. With totals 3, 3, 4, a roll of 2.5 or
      /// 3.0 returns the first entry and 3.7 the third; the zero-weight second entry is never
      /// reached first. At least one entry is required, since the last index is read.
      /// </summary>
      public Key lot()
      {
        var max = ttlWeights_[ttlWeights_.Length-1].Value;
        var lot = UnityEngine.Random.Range( 0.0f, (float)max );

        int i = 0;
        for( ; i < ttlWeights_.Length - 1; ++i )
        {
          if( lot <= ttlWeights_[i].Value )
          {
            break;
          }
        }
        return ttlWeights_[i].Key.key;
      }

      public struct Info
      {
        public readonly Key key;
        public readonly uint weight;
        public Info( Key key, uint weight ) { this.key = key; this.weight = weight; }
      }
    }
  }

  [UnityEngine.AddComponentMenu("Pages/Frame/GachaTop/SubPageRoot")]
  public sealed class SubPageRoot : SubPageRootBaseT<SubPageRoot> 
  {
    public enum FirstPageBackType
    {
      Home,
      FestaTop,
    }

    public enum FirstPageType
    {
      Menu,
      GachaView,
    }

    /// <summary>
    /// Pairs the footer body with its background object so both are shown or hidden together.
    /// </summary>
    [Serializable]
    private class FooterInfo
    {
      [SerializeField] private GameObject bgRoot_ = null;
      [SerializeField] private Core.PrefabNest.PrefabNest bodyPN_ = null;

      private PageFooter body_ = null;
      public PageFooter Body
      {
        get
        {
          // The PageFooter is fetched from the nested prefab on first access and cached after
          // that.
          if( body_  == null )
          {
            body_ = bodyPN_.Body.GetComponent<PageFooter>();
          }
          return body_;
        }
      }

      /// <summary>
      /// isImmediate skips the footer's animated transition; the background object is toggled at
      /// once either way.
      /// </summary>
      public void setVis( bool vis, bool isImmediate )
      {
        if( isImmediate )
        {
          Body.setVisImmediate( vis );
        }
        else
        {
          Body.visible = vis;
        }
        bgRoot_.SetActive( vis );
      }
    }

    [SerializeField] private Header.Root header_ = null;
    [SerializeField] private FooterInfo footerInfo_ = null;
    [SerializeField] private Common.PageLayout.FadingButtonRoot lawBtn_ = null;

    /// <summary>
    /// Both are built in setup and handed out through the BackFirstPageProcess and
    /// BackSubPageProcesses overrides.
    /// </summary>
    private System.Action backFirstPageProc_ = null;
    private System.Collections.Generic.Dictionary<System.Type, System.Action> backSubPageProc_ = null;
    
    public MainPage ParentPage { get { return (MainPage)base.ParentPage; } }

    public GachaManager.EntryInfo HeaderEntryInfo
    {
      set 
      {
        header_.setEntryInfo( value, false );
      }
    }

    public override bool FooterVis
    {
      set
      {
        footerInfo_.setVis( value, false );
      }
    }

    public void setHeaderRankGaugeShowTarget( bool isShowLatestRank )
    {
      header_.setRankGaugeShowTarget( isShowLatestRank );
    }

    public void setup( 
      PageBase parentPage, 
      FirstPageType firstSubPageType, 
      FirstPageBackType firstPageBackType, 
      TexClusterForImage.ManagerRoot texManager,
      uint gachaId = 0 )
    {
      // Must run before the page is used, because it builds the actions the back overrides return;
      // gachaId is only used when the first page is GachaView.
      setupCore( parentPage, texManager, footerInfo_.Body );

      header_.setup( GachaMngr, texManager_ );

      // Registers the action that opens the gacha terms web view, then hides the button at once;
      // Update shows it again only while the gacha view asks for it.
      lawBtn_.show( () => {
        WebView.Manager.create($"tos_gacha", null);
      }, false, true );
      lawBtn_.hide( true, true );

      #region 表示ページから戻る際の動作設定
      // Leaving the first sub page goes home or to the festa page; any other enum value warns and
      // falls back to home.
      backFirstPageProc_ = () =>
      {
        if( firstPageBackType == FirstPageBackType.Home )
        {
          FramePageController.transHomePage(false);
        }
        /* 予定は2種類だけ。	*/
        else if( firstPageBackType == FirstPageBackType.FestaTop ) 
        {
          FramePageController.transFestaPage(0);
        }
        else
        {
          Diagnostics.Error.warn();
          FramePageController.transHomePage(false);
        }
      };

      // Going back re-shows a sub page as a non-first page, so no forced reload is marked, and the
      // gacha view reopens with id 0.
      backSubPageProc_ = new System.Collections.Generic.Dictionary<Type, Action>
      {
        { typeof( SubPages.Menu.Main ), () => showMenu( false ) },
        { typeof( SubPages.GachaView.Main ), () => showGachaView( 0, false ) },
      };
      #endregion

      #region 表示ページの初期設定と、初期表示ページに特化した設定
      // Rebuilding history after the first show makes back from a directly opened gacha view land
      // on the menu.
      switch( firstSubPageType )
      {
      case FirstPageType.Menu:
        showMenu( true );
        forceRemakeHistory( typeof( SubPages.Menu.Main ) );
        break;
      case FirstPageType.GachaView:
        showGachaView( gachaId, true );
        forceRemakeHistory( typeof( SubPages.Menu.Main ), typeof( SubPages.GachaView.Main ) );
        break;
      default:
        Diagnostics.Error.warn();
        showMenu( true );
        break;
      }
      #endregion //表示ページの初期設定と、初期表示ページに特化した設定

      markForceReload( false );
    }
    #region 次の状態へ送る。状態の引数は？
    /// <summary>
    /// A first-time show marks the menu for a forced reload; each gacha button gets an action that
    /// opens that gacha's view, and endUnivFade is handed to showPage as well.
    /// </summary>
    private void showMenu( bool isFirstPage )
    {
      if( isFirstPage )
      {
        SubPages.Menu.Main.markForceReload();
      }
      SubPages.Menu.Main.showPage( this, new SubPages.Menu.Main.LoadParam( GachaMngr ), ( i, p ) =>
      {
        i.setup( ( info ) =>/* ここはボタンに渡すAction	*/
        {
          showGachaView( info.id, false );
        } );
      }, endUnivFade, !isFirstPage );
    }
    /// <summary>
    /// Play requests from this page go to openGahaConfirmWindow, and its back button returns one
    /// sub page.
    /// </summary>
    private void showGachaView( uint gachaId, bool isFirstPage )
    {
      if( isFirstPage )
      {
        SubPages.GachaView.Main.markForceReload();
      }
      SubPages.GachaView.Main.showPage( this, new SubPages.GachaView.Main.LoadParam( GachaMngr, gachaId ), ( i, p ) =>
      {
        i.setup(
          openGahaConfirmWindow,
          () =>/* ここはボタンに渡すAction	*/
          {
            backOneSubPage(1);
          } );
      }, endUnivFade, !isFirstPage );
    }
    /// <summary>
    /// Shows the result movie and immediately clears the header entry and hides the footer and
    /// terms button.
    /// </summary>
    private void showMovie()
    {
      SubPages.Movie.Main.showPage( this, null, ( i, p ) =>
      {
        i.setup( GachaMngr, () => 
        // replay
        {
          // Replay waits for both the fade-out and the post-play processing, the latter held back
          // 1.5 seconds, before going back; tutorial gachas step back two sub pages instead of
          // one.
          var ldHdl = Common.LoadingEffect.play(Common.LoadingEffect.Type.Clear);
          Observable.Zip(
              RxEx.makeFromCB( cb => beginUnivFade("other_gacha_simple", cb) ),
              GachaMngr.gachaPlayPostProc().Delay(System.TimeSpan.FromSeconds(1.5)) )
            .Subscribe(_ =>
            {
              ldHdl.Dispose();
              markForceReload( false );// for refresh stamina gauge
              SubPages.GachaView.Main.reserveShowRankUp();
              backOneSubPage( GachaMngr.CurGacha.mode != GachaManager.GachaInfo.Mode.Tutorial ? 1 : 2 );
            }).AddTo( gameObject );
        }, () => 
        // skip
        {
          // Skip fades out, runs gachaPlay again with the previous result's cost type and bulk
          // flag, and only after that swaps in a fresh movie page.
          var ldHdl = Common.LoadingEffect.play(Common.LoadingEffect.Type.Clear);
          beginUnivFade( "other_gacha_movie", () => 
            GachaMngr.gachaPlay(GachaMngr.GachaResult.costType, GachaMngr.GachaResult.isBulk).Subscribe( __ =>
            {
              ldHdl.Dispose();
              // With an empty history the ?. leaves nothing to remove.
              subpageHistory_.Last?.removeMe();
              showMovie();/* 重ねて呼ぶと戻るボタンで余計に戻ることになるので、自身は消しておく。	*/
            }).AddTo( gameObject ) );
        } );

        header_.setEntryInfo( null, true );
        footerInfo_.setVis( false, true );
        lawBtn_.hide( true, true );
      }, endUnivFade, false ); 
    }
    #endregion //次の状態へ送る。状態の引数は？
    
    /// <summary>
    /// Arms the flag so the next endUnivFade fades back in; the mode string is turned into the fade
    /// id by CRC32.
    /// </summary>
    private void beginUnivFade( string mode, Action onComplete )
    {
      needEndUnivFade_ = true;
      Common.UniversalFader.TransitionFade.Instance.fadeOut(
        PMath.CRC32.compute( mode, uint.MaxValue ),/* モード名を環ごとに区別可能な値に、という想定。	*/
        0, onComplete );
    }
    /// <summary>
    /// Acts at most once per beginUnivFade; the flag starts true, so the first call after setup
    /// also tries to fade in. Fade-in is only requested while the fader has a current target.
    /// </summary>
    private void endUnivFade()
    {
      if( !needEndUnivFade_ ) { return; }

      needEndUnivFade_ = false;

      var provider = Common.UniversalFader.TransitionFade.Instance;
      var fader = provider.Fader;
      if( fader.CurrentTarget )
      {
        provider.fadeIn( null );
      }
    }

    /// <summary>
    /// Checks run in order, gacha expiry first and then the player's holdings for the chosen cost;
    /// any failure shows a dialog or the gem shop and returns without opening the play window.
    /// </summary>
    private void openGahaConfirmWindow( GachaManager.CostType costType, bool isBulk, string msgFormatId )
    {
      var mTbl = Singleton< MessageTableAccessor>.Instance;
      var tTbl = Singleton< CatalogTableAccessor>.Instance;
      var gInfo = GachaMngr.CurGacha;
      var gLotInfo = gInfo.getLotInfo( isBulk, costType );

      #region エラーチェック			※消費量確認前に行う。	※ガチャタイマーが終了の場合は、ガチャ開始ではなくお知らせテキストを出す。ガチャ終了とか
      // Returns true while server time is at or before expireAt; once past it, shows a dialog
      // whose OK goes home and returns false. The same check is passed on to the play window.
      Func<bool> isErrorTime = () =>
      {
        if( Timer.ServerClock.CurrentUTS <= gInfo.expireAt )
        {
          return true;
        }
        {
          SimpleWindow.SimpleDialog.createOk( FramePageController.WindowRoot, null,
            mTbl.getMessage("P_GCH_MSG_TOP_GACHA_TIME_OVER"),
            _ => 
            {
              FramePageController.transHomePage(false);
              return true;
            },
            null, -1 );
        }
        return false;
      };
      if( !isErrorTime() ) { return; }
      #endregion

      #region クリスタル購入誘導		※公式説明文とチケット消費量が異なる（公式説明：5、チケット消費：1）ので実質のチケット消費量で
      if( costType == GachaManager.CostType.Gem )
      {
        // A gem shortage opens the gem shop instead of a message.
        if( UserStatus.Instance.resource.Gem < gLotInfo.gemCost )
        {
          Common.GemShopWin.Body.create( texManager_, null, null, null );
          return;
        }
      }
      else if( costType == GachaManager.CostType.Ticket )
      {
        // Tickets from both item lists count together against the ticket cost.
        if( UserStatus.Instance.itemList.getAmount(gLotInfo.tktId)
            +UserStatus.Instance.expItemList.getAmount(gLotInfo.tktId) < gLotInfo.tktCost )
        {
          SimpleWindow.SimpleDialog.createOk( FramePageController.WindowRoot, null,
            string.Format(
              mTbl.getMessage("P_GCH_MSG_TOP_LACK_ITEM"),
              mTbl.getMessage( tTbl.get( gLotInfo.tktId ).getName() ) ),
            _ => true,
            _ => true,
            -1 );
          return;
        }
      }
      else if( costType == GachaManager.CostType.PromoTicket )
      {
        // Promo tickets only need a count other than zero in the exp item list.
        if( UserStatus.Instance.expItemList.getAmount( gInfo.promoTktId ) == 0 )
        {
          SimpleWindow.SimpleDialog.createOk( FramePageController.WindowRoot, null,
            string.Format(
              mTbl.getMessage("P_GCH_MSG_TOP_LACK_ITEM"),
              mTbl.getMessage( tTbl.get( gInfo.promoTktId ).getName() ) ),
            _ => true,
            _ => true,
            -1 );
          return;
        }
      }
      #endregion

      // On confirm, fades out, plays with the chosen cost and bulk flag, and shows the movie once
      // the play observable emits; the subscription is tied to this game object.
      GachaPlayWin.Body.create( GachaMngr, costType, isBulk, msgFormatId, isErrorTime, () => 
      {
        beginUnivFade("other_gacha_movie", () => 
          GachaMngr.gachaPlay(costType, isBulk).Subscribe( __ => showMovie() ).AddTo( gameObject ) );
      } );
    }
    
    protected override Action BackFirstPageProcess { get { return backFirstPageProc_; } }
    protected override Dictionary<Type, Action> BackSubPageProcesses
    {
      get { return backSubPageProc_; }
    }

    private GachaManager GachaMngr { get { return ParentPage.GachaMngr; } }
    private bool needEndUnivFade_ = true;

    protected override void Update()
    {
      base.Update();
      // Stops if the object was destroyed during base.Update; Unity's overloaded null check
      // catches that case.
      if( this == null || gameObject == null ) { return; }

      float dt = Timer.Statics.fixedDeltaT(2f, false);/* 2倍速で見たい欲望を満たしてあげる。	*/
      // Only the header uses the scaled delta, and only after it reports itself initialized.
      if(header_.IsInitialized)
      {
        header_.update( dt );
      }

      // The terms button stays visible only while the current sub page is the gacha view and asks
      // for it; any other page, or none, hides it every frame.
      if( (currentSubPage_ as SubPages.GachaView.Main)?.IsNeed2ShowLawBtn ?? false )
      {
        lawBtn_.reshow( false, false );
      }
      else
      {
        lawBtn_.hide( false, true );
      }
    }
  }
}
