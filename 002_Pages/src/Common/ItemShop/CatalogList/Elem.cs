using Common.PageLayout.BaseHolders;
using UnityEngine;
using UI;
using NumericText = UI.NumericText ;

namespace Common.ItemShop.CatalogList
{
  [AddComponentMenu( "Common/ItemWin/Shop/Elem" )]
  public class Elem : Common.PageLayout.BaseHolders.Elem<ElemInfo>
  {
    [SerializeField] Common.CatalogIcon.AutoHandler  icon_ ;
    
    
    [SerializeField] UITextEx            name_ ;
    [SerializeField] UITextEx            desc_ ;

    [SerializeField] NumericText.Root          price_ ;
    [SerializeField] NumericText.Root          stock_ ;
    
    [SerializeField] Common.ResourceIcon.Handler    resourceIcon_ ;
    
    [SerializeField] UITextEx        unlimited_ ;
    [SerializeField] UITextEx       exchangelimit_ ;

    [SerializeField] GameObject    exchangelimitRoot_ ;
    
    [SerializeField] UIImageEx                btnFrame_ ;
    [SerializeField] UITextEx                  btnText_ ;
    
    [SerializeField] GameObject                     notEnouh_ ;
    
    [SerializeField] GameObject                     mask_;

    [SerializeField] UITextEx                  limitedText_ ;
    [SerializeField] UITextEx                 soldoutText_ ;
    [SerializeField] UITextEx                 unownedText_ ;
    [SerializeField] UITextEx              alreadyGotText_ ;
    [SerializeField] UITextEx                  lockedText_ ;

    [SerializeField] Common.MiniAlertMark.Handler   alertMark_ ;
    
    [SerializeField] Color priceColor_ = Color.white;    
    
    [SerializeField] Color errorColor_ = Color.red;      
    
    public override void firstInitialize( Sub.UI.PlaceableScrollHolder.SlidableDirectionType slidableDirection, TexClusterForImage.ManagerRoot texClusterManager )
    {
      icon_.setup( texClusterManager );
      alertMark_.setup( MiniAlertMark.Body.Mode.NewMark );
    }

    public override void reset( Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> parent, ElemInfo elemInfo )
    {
      base.reset( parent, elemInfo );
      var message = Singleton<MessageTableAccessor>.Instance ;
      


      //
      icon_.load( elemInfo.CatId ) ;
      
      // Amounts of 1 or less show the bare name; larger amounts add the amount label.
      if( elemInfo.data.Amount <= 1 )
      {
        this.name_.text = elemInfo.name ;
      }
      else
      { // 第12回スプリント ☆9： override. 交換奨品アイテムの数量設定機能
        this.name_.text = elemInfo.name + message.getMessage( "ITEM_SHOP_MSG_AMOUNT_LBL" ) + elemInfo.data.Amount ;
      }

      this.desc_.text = elemInfo.desc ;

      this.resourceIcon_.reset( StrId.cnv( elemInfo.data.MaterialId ) ) ;

      //
      price_.setValue( elemInfo.data.CostAmount, true ) ;
      // Price and button turn to the error colour and gray when the material is short.
      price_.color = elemInfo.IsResEnough ? priceColor_ : errorColor_ ;


      btnFrame_.color = elemInfo.IsResEnough ? Color.white : Color.gray ;
      btnText_ .color = elemInfo.IsResEnough ? Color.white : Color.gray ;

      // A negative RemainCount means unlimited: the stock counter is hidden and reset to 0, and
      // the unlimited label is shown instead.
      if( elemInfo.data.RemainCount < 0 )
      {
        // 上限無し.

        //
        this.stock_.gameObject.SetActive( false ) ;
        this.stock_.setValue( 0 ) ;

        this.unlimited_ .gameObject.SetActive( true );
      }
      else
      {
        //
        this.stock_.gameObject.SetActive( true ) ;
        this.stock_.setValue( elemInfo.data.RemainCount ) ;
  
        this.unlimited_ .gameObject.SetActive(false);
      }

      //
      string b = TimeG.ExpireChecker.getRemDuraStr( elemInfo.data.ResetScheduledAt ?? 0 );
      this.exchangelimit_ .text = b;
      this.exchangelimitRoot_.SetActive( ! string.IsNullOrEmpty( b ) && elemInfo.IsLimitType ) ;
      
      this.notEnouh_.SetActive( ! elemInfo.IsResEnough ) ;
      
      mask_ .SetActive( elemInfo.IsVisibleMask ) ;

      // All mask labels are cleared first because rows are reused while scrolling.
      setMaskText( limitedText_   , null ) ;
      setMaskText( lockedText_    , null ) ;
      setMaskText( soldoutText_   , null ) ;
      setMaskText( unownedText_   , null ) ;
      setMaskText( alreadyGotText_, null ) ;
      
      // Only the first matching state gets a label, in the same priority order as the selection
      // checks.
      if     ( elemInfo.IsLocked     ) { setMaskText( lockedText_    , message.getMessage( elemInfo.LockedMsgId ) ); }
      else if( elemInfo.IsLimited    ) { setMaskText( limitedText_   , message.getMessage( "ITEM_SHOP_MSG_LIMITED_LBL" ) ); }
      else if( elemInfo.IsSoldOut    ) { setMaskText( soldoutText_   , message.getMessage( "ITEM_SHOP_MSG_SOLDOUT_LBL" ) ); }
      else if( elemInfo.IsUnowned    ) { setMaskText( unownedText_   , string.Format( message.getMessage( "ITEM_SHOP_MSG_UNOWNED_LBL" ), message.getMessage( elemInfo_.UnownedName ) ) ); }
      else if( elemInfo.IsAlreadyGot ) { setMaskText( alreadyGotText_, message.getMessage( "ITEM_SHOP_MSG_ALREADY_LBL" ) ); }

      alertMark_.Body.amount = elemInfo.data.IsNew.GetValueOrDefault() ? 1 : 0 ;
    }

    /// <summary>
    /// A null message hides the label; any other text, even empty, shows it.
    /// </summary>
    void setMaskText(UITextEx target, string msg)
    {
      target.gameObject.SetActive( null != msg );
      target.text = msg;
    }

    public override void update( float dt )
    {
      base.update( dt );
      alertMark_.update( dt );
    }
  }
}
