/*
 * Runs a full-screen item exchange shop. setup fetches the exchange groups from the server and
 * shows them as a title list; tapping a group swaps in that group's catalog list and tells the
 * server to clear its NEW marks. Selecting an item runs a chain of checks, then either confirms a
 * single exchange or opens the bulk-count window, and onExchange calls the exchange API, updates
 * the user status and refreshes the group. currentRoot_ tracks which list is showing and drives
 * the close button's back behaviour. Each kind of API call keeps its subscription in its own
 * SerialDisposable, so a new request drops the previous one of that kind.
 */
using System ;
using System.Collections.Generic ;
using System.Collections ;
using System.Linq ;
using UniRx ;
using UnityEngine ;
using UnityEngine.UI ;
using WebApi.Decoder ;



namespace Common.ItemShop {
  [AddComponentMenu( "Common/ItemShop/Body" )]
  public sealed class Body : FullscreenWindow.BodyBaseT<Body, object>
  {
    [SerializeField] RectTransform              listRoot_ ;
    [SerializeField] TitleList.Root            titleListPrefab_ ;
    [SerializeField] CatalogList.Root        catalogListPrefab_ ;
    
    /// <summary>
    /// texMngr_ is set in setup. currentRoot_ stays null until the first list response arrives, so
    /// the close button closes the window until then.
    /// </summary>
    TexClusterForImage.ManagerRoot       texMngr_ ;
    RootBase                           currentRoot_ ;
    
    // 最後に取得したサーバー時刻.
    long callApiTime_ ;
    
    // 何か購入したかどうかのフラグ.
    bool isBoughtAnything_ ;
    
    /// <summary>
    /// Assigning to a SerialDisposable disposes the subscription it held before, and the callbacks
    /// set null once a response has been handled.
    /// </summary>
    readonly SerialDisposable listupApiHandle_      = new SerialDisposable() ;
    readonly SerialDisposable purchaseApiHandle_    = new SerialDisposable() ;
    readonly SerialDisposable updateNewApiHandle_   = new SerialDisposable() ;
    
    /// <summary>
    /// onClose gets true only if some exchange call got a response while the window was open. It
    /// gets false when the body is gone.
    /// </summary>
    public static FullscreenWindow.RootFrame show( TexClusterForImage.ManagerRoot texMngr,
                                                   System.Action<bool>           onClose = null )
    {
      return showCore( "ItemShopWindow",
                       getMsg("ITEM_SHOP_MSG_TITLE"),
                       null,
                       ( body, _ ) => body.setup( texMngr ),
                       body => onClose?.Invoke( ( ( Body )body )?.isBoughtAnything_ == true ),
                       true
                     ) ;
    }

    /// <summary>
    /// An expireAt of 0 means no limit and gives null. The remaining seconds pick a band, and
    /// integer division truncates: 7200 gives the H text with 2, and 5399 gives H with 1. Under 600
    /// seconds, including times already past, the N text is used and no number is filled in.
    /// </summary>
    public static string getDurationText( long expireAt )
    {
      if( expireAt == 0 )  return null ;
      
      string text = null ;
      System.Func<string, string> msg = ( string t ) => Configs.getMessageStr( "ITEM_SHOP_MSG_REMAIN_TIME_" + t ) ;
      long remain = expireAt - Timer.ServerClock.CurrentUTS ;
      
           if( remain <   600 )  text = msg( "N" ) ;
      else if( remain <  3600 )  text = string.Format( msg( "M" ), remain / 60 ) ;
      else if( remain < 86400 )  text = string.Format( msg( "H" ), remain / 3600 ) ;
      else                       text = string.Format( msg( "D" ), remain / 86400 ) ;
      
      return text ;
    }

    /// <summary>
    /// While a catalog list is showing, the close button acts as a back button. It hides the
    /// catalog and requests the group list again; in every other case it closes the window.
    /// </summary>
    public override void onCloseBtn()
    {
      if( null == currentRoot_ )
      {
        base.onCloseBtn() ;
      }
      else if( currentRoot_ as CatalogList.Root )
      {
        // 一覧戻り時.
        currentRoot_?.hide( false ) ;
        setupShopList( true ) ;
      }
      else
      {
        base.onCloseBtn() ;
      }
    }
    
    static string getMsg( string key )
    {
      return Configs.getMessageStr( key ) ;
    }

    void setup( TexClusterForImage.ManagerRoot texMngr )
    {
      texMngr_ = texMngr ;
      
      setupShopList() ; // 初期一覧作成.
    }
    
    /// <summary>
    /// A null group means going back from a catalog list to the title list, and it does nothing if
    /// no catalog list is showing. A non-null group refreshes the open catalog list in place, or
    /// opens one if the title list is showing.
    /// </summary>
    void refresh( CommonItemExchangeGroupType group = null )
    {
      if( group == null )
      {
        // 一覧戻り時.
        if( currentRoot_ as CatalogList.Root )
        {
          currentRoot_?.hide( false ) ;
          setupShopList( true ) ;
        }
      }
      else
      {
        // 個別一覧の更新.
        var catalogRoot = currentRoot_ as Common.ItemShop.CatalogList.Root ;
        if( null == catalogRoot )
        {
          showCatalogList( false, group ) ;
        }
        else
        {
          catalogRoot.refresh( group ) ;
        }
      }
    }
    
    /// <summary>
    /// isBack is only passed through to the list. The response's ServerTime is kept in callApiTime_
    /// and later sent as prev_exchange_called_at with each exchange.
    /// </summary>
    void setupShopList( bool isBack = false )
    {
      // リスト取得.
      listupApiHandle_.Disposable = WebApi.Caller
                                          .api_item_get_exchange_list( new Dictionary<string,object>(), null, false )
                                          .Subscribe( ( WebApi.Decoder.Api.Item.GetExchangeList ret ) => {
        listupApiHandle_.Disposable = null ;
        
        callApiTime_ = ret.ServerTime ;
        showTitleList( isBack, ret.Result.Groups ) ;
        
      } ) ;
    }
    
    /// <summary>
    /// Sends the ids of every item in the group whose IsNew is true. The call is still made with an
    /// empty array when nothing is new.
    /// </summary>
    void updateNewMark( CommonItemExchangeGroupType data )
    {
      // NEWアイコンちらつかせのリセット.
      updateNewApiHandle_.Disposable = WebApi.Caller
                                      .api_item_set_older_exchange_list
      ( 
        new Dictionary<string,object>() { { "group_id", data.GroupId },
                 { "exchange_ids", data.Items.Where( a => a.IsNew.GetValueOrDefault() ).Select( a => a.ExchangeId ).ToArray() } }, 
        null, 
        false
      ).Subscribe( _ => {
        updateNewApiHandle_.Disposable = null ;
      } ) ;
    }
    
    void showTitleList( bool isBack, IList<CommonItemExchangeGroupType> dataList )
    {
      // The tap handler hides the title list before the catalog list replaces it in currentRoot_.
      currentRoot_ = TitleList.Root.show( titleListPrefab_,
                                          listRoot_,
                                          texMngr_,
                                          dataList, 
                                          isBack,
                                          ( CommonItemExchangeGroupType data ) => {
                                            Sound.Player.playSE( "button_positive" ) ;
                                            currentRoot_?.hide( false, true ) ;
                                            showCatalogList( false, data ) ;
                                          }
                                        ) ;
    }
    
    void showCatalogList( bool isBack, CommonItemExchangeGroupType data )
    {
      currentRoot_ = CatalogList.Root.show( catalogListPrefab_,
                                            listRoot_,
                                            texMngr_,
                                            data, 
                                            isBack, 
                                            ( CatalogList.ElemInfo info ) => {
                                              onSelect( info ) ;
                                            },
                                            ( CommonItemExchangeGroupType group ) => {
                                              openGemShop( group ) ;
                                            }
                                          ) ;
      // Every time a catalog list is shown, including through refresh, the group's NEW marks are
      // reset on the server.
      updateNewMark( data ) ;
    }

    /// <summary>
    /// The checks run in order and the first match wins: blocking states show a toast, and a
    /// resource cap opens a notice. Single-remaining items and weapon or equipment categories get
    /// an OK/Cancel confirmation for one exchange. Everything else opens the bulk window.
    /// </summary>
    void onSelect( CatalogList.ElemInfo info )
    {
      Sound.Player.playSE( "button_positive" ) ;
      
      // 交換可能判定.
      var catalog  = Singleton<CatalogTableAccessor>.Instance.get( StrId.cnv( info.data.CatalogId ) ) ;
      var material = Singleton<CatalogTableAccessor>.Instance.get( StrId.cnv( info.data.MaterialId ) ) ;

           if( info.IsLocked                )  Toast.Root.show( Toast.Mode.Normal, getMsg("TOAST_MSG_SHOP_ERROR_LOCKED")) ;
      else if( info.IsLimited               )  Toast.Root.show( Toast.Mode.Normal, getMsg("TOAST_MSG_SHOP_ERROR_LIMITED")) ;
      else if( info.IsSoldOut               )  Toast.Root.show( Toast.Mode.Normal, getMsg("TOAST_MSG_SHOP_ERROR_SOLDOUT")) ;
      else if( info.IsUnowned               )  Toast.Root.show( Toast.Mode.Normal, string.Format( getMsg("TOAST_MSG_SHOP_ERROR_UNOWNED"), getMsg(info.UnownedName) ) ) ;
      else if( info.IsAlreadyGot            )  Toast.Root.show( Toast.Mode.Normal, getMsg("TOAST_MSG_SHOP_ERROR_ALREADYGOT")) ;
      else if( ! info.IsResEnough           )  Toast.Root.show( Toast.Mode.Normal, string.Format(  getMsg("TOAST_MSG_SHOP_ERROR_NOT_ENOUGH"), getMsg(material.getName())) ) ;
      else if( isOverResource( info.data )  )  openOverResourceWindow( info ) ;
      
      else if( info.data.RemainCount == 1 || catalog.category == CatalogTableAccessor.Category.WeaponL ||
               catalog.category == CatalogTableAccessor.Category.WeaponS || catalog.category == CatalogTableAccessor.Category.EquipA ||
               catalog.category == CatalogTableAccessor.Category.EquipL)
      {
        Sub.UI.SimpleWindow.SimpleDialog.createOkCancel
        (
          rectTransform.parent.parent.parent.parent as RectTransform, 
          getMsg( "ITEM_SHOP_MSG_CONFIRM_TITLE" ),
          string.Format(getMsg( "ITEM_SHOP_MSG_CONFIRM_DESC" ), getMsg(material.getName()), info.data.CostAmount,
                        getMsg(catalog.getName()), info.data.Amount), 
          a => {
            onExchange( info.groupId, info.data ) ;
            return true;
          }, 
          a => {
            return true ;
          }, 
          a => {
            return true ;
          }, 
          -1 
        ) ; 
      }
      else
      {
        // BULK POPUP.
        var mno         = StrId.cnv( info.data.MaterialId );
        // The maximum count is how many costs the stock covers; for example, stock 250 at cost 100
        // gives 2. A positive RemainCount lower than that lowers it further.
        var stock       = UserStatus.Instance.getResourceCount(mno);
        var maxAmount   = stock / info.data.CostAmount;
        if( 0 < info.data.RemainCount && info.data.RemainCount < maxAmount )  maxAmount = info.data.RemainCount;
        // リソースの場合は、交換後に上限を超えない個数までに制限.
        for( long i = 2; i <= maxAmount && catalog.category == CatalogTableAccessor.Category.Resource && (info.data.RemainCount < 0 || (1 < info.data.RemainCount && i < info.data.RemainCount)); ++i )
        {
          // For resources only, counts from 2 upward are tried, and the first count that would
          // pass the cap sets the maximum to one less. For example, with Gold 900, GoldMax 1000
          // and Amount 50: 2 gives 1000, which is allowed, and 3 gives 1050, so the maximum
          // becomes 2.
          if( isOverResource( info.data, i ) )
          {
            if( maxAmount > i - 1 )  maxAmount = i - 1;
            break;
          }
        }

        // The bulk window calls back with the chosen count n, which becomes the exchange amount.
        CatalogList.BulkWin.Body.create( rectTransform.parent.parent.parent.parent as RectTransform, texMngr_, material.id, maxAmount, info.data, ( n ) => {
          onExchange( info.groupId, info.data, n ) ;
        } ) ;
      }
    }

    /// <summary>
    /// The group id is turned back from its hash into the table key. callApiTime_ comes from the
    /// last list response.
    /// </summary>
    void onExchange( uint groupId, CommonItemExchangeDetailType data, int n = 1 )
    {
      var effect = LoadingEffect.play( LoadingEffect.Type.Connecting ) ;
      purchaseApiHandle_.Disposable = WebApi.Caller.api_item_exchange
      (
        new Dictionary<string,object>()
        {
          { "group_id", Singleton<Item_Exchange_GroupTableAccessor>.Instance.getKeyFromHash( groupId ) }, // HASH KEY
          { "exchange_id", data.ExchangeId },
          { "amount", n },
          { "prev_exchange_called_at", callApiTime_ }
        },
        null,
        false
      ).Subscribe
      (
        ret =>
        {
          // The loading effect is stopped as soon as any response arrives, before the status is
          // checked.
          effect.Dispose() ;
          
          // On status 0 the user's inventory and resources are updated first. The group is
          // refreshed only when the reward window calls back; the other statuses show a toast and
          // refresh at once.
          if( ret.Result.Status == 0 )
          {
            UserStatus.Instance.updateUserParams( ret.Result.Inventory, ret.Result.Resource ) ;
            
            RewardWin.Body.createForShop( texMngr_, ret.Result.Rewards.ToArray(), () => refresh( ret.Result.Group ),
                                         parent_.transform.parent as RectTransform ) ;
          }
          else if( ret.Result.Status == 2 )
          {
            // 期間がリセットされた.
            Toast.Root.show( Toast.Mode.Normal, getMsg("TOAST_MSG_SHOP_ERROR_PERIOD_RESET") ) ;
            refresh( ret.Result.Group ) ;
          }
          else
          {
            // 購入条件やリミットがおかしかった.
            Toast.Root.show( Toast.Mode.Normal, getMsg("TOAST_MSG_SHOP_ERROR_EXPIREAT") ) ;
            refresh( ret.Result.Group ) ;
          }

          // 購入成功・失敗に関わらず、何かは購入したとみなす.
          isBoughtAnything_ = true;
        }
      ) ;
    }

    /// <summary>
    /// When the gem shop window calls back, the group is refreshed so that the new currency amounts
    /// show in the list.
    /// </summary>
    void openGemShop( CommonItemExchangeGroupType group )
    {
      GemShopWin.Body.create( Game.TexManager,
                              () => refresh( group ),
                              parent_.transform.parent as RectTransform
                            ) ;
    }

    // 交換後の状態が、補充上限を超えるかどうかチェック.
    bool isOverResource( WebApi.Decoder.CommonItemExchangeDetailType data, long n = 1 )
    {
      // Only gold and energy are checked, and any other catalog item returns false. n multiplies
      // the amount: with Energy 95, EnergyMax 100, Amount 10 and n 1, 105 is over 100, so it
      // returns true.
      var catalog  = Singleton<CatalogTableAccessor>.Instance.get( StrId.cnv( data.CatalogId ) ) ;
      var status   = UserStatus.Instance ;

      if( catalog.id == StrId.cnv( "gold" ) )
      { // 金.
        return status.resource.Gold + data.Amount * n > status.resource.GoldMax ;
      }
      else if( catalog.id == StrId.cnv( "energy" ) )
      { // スタミナ.
        return status.resource.Energy + data.Amount * n > status.resource.EnergyMax ;
      }

      return false ;
    }

    /// <summary>
    /// Shows an OK-only notice with an empty title and the item name filled into the message.
    /// </summary>
    void openOverResourceWindow( Common.ItemShop.CatalogList.ElemInfo info )
    {
      // 上限位ウィンドウ.
      Sub.UI.SimpleWindow.SimpleDialog.createOk
      ( 
        parent_.transform.parent as RectTransform, 
        "",
        string.Format( Configs.getMessageStr("ITEM_SHOP_MSG_OVER_MAX_RESOURCE"), info.name ),
        a => {
          return true ;
        }, 
        a => {
          return true ;
        }, 
        -1 
      ) ;
    }

    void OnDestroy()
    {
      // SerialDisposableを利用して、通信中の場合も破棄し,excceptionを防ぐ.
      listupApiHandle_.Disposable   = null ;
      purchaseApiHandle_.Disposable = null ;
      updateNewApiHandle_.Disposable = null ;
    }
  }
}
