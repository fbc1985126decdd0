using System ;
using UnityEngine ;
using UnityEngine.UI ;
using NumericText = UI.NumericText ;
using UI ;
using WebApi.Decoder ;



namespace Common.ItemShop.CatalogList.BulkWin
{
  [AddComponentMenu( "Common/ItemShop/CatalogList/BulkWin" )]
  public sealed class Body: Sub.UI.SimpleWindow.SimpleWindow.BodyBase
  {
    [SerializeField] Common.CatalogIcon.AutoHandler itemIcon_ ;
    [SerializeField] UITextEx                       itemName_ ;
    
    [SerializeField] Common.UI.CountUpButton           dBtn_ ;
    [SerializeField] Common.UI.CountUpButton           uBtn_ ;
    
    [SerializeField]  NumericText.Root exchangeNum_ = null ;
    [SerializeField]  NumericText.Root    needValue = null ;
    
    [SerializeField] Common.ResourceIcon.Handler    resourceIcon_ ;
    
    [SerializeField]  NumericText.Root haveNum_ = null ;
    
    [SerializeField] GameObject                     limitedMsgRoot_ ;
    [SerializeField] UITextEx                       limitedMsg_ ;
    
    [SerializeField] UIButtonEx                      cancelBtn_ ;
    [SerializeField] UIButtonEx                      submitBtn_ ;
    
    int step_;
    int maxStep_;
    int effect_;
    int accel_;
    float accelTime_;

    [Serializable]
    struct Accel
    {
      public float   time;
      public int    value;
    }
    [SerializeField] Accel[]       acceleration_ = null ;

    /// <summary>
    /// max is the largest count allowed and uid is the material resource id whose stock is shown.
    /// </summary>
    public static void create( RectTransform parent,
                               TexClusterForImage.ManagerRoot texMngr,
                               uint uid,
                               long max,
                               CommonItemExchangeDetailType data,
                               System.Action<int> callback )
    {
      Sub.UI.SimpleWindow.SimpleWindow.create( parent, 
                           "BulkWindow",
                           new Vector2( 678, 650 ),
                           Sub.UI.SimpleWindow.FadingObject.FadeInAnim.ZoomOut1,
                           Sub.UI.SimpleWindow.FadingObject.FadeOutAnim.ZoomOut1, 
                           ( Sub.UI.SimpleWindow.SimpleWindow a ) => {
                             // Closes the window without its close animation.
                             a.close( false ) ;
                           }, 
                           showCloseButton    : false, 
                           showBodyFrame      : false,
                           // 以下、引き受け先の設定.
                           ( ret ) => {
                             ( ( Body )ret ).setup( texMngr, uid, max, data, callback ) ;
                           },
                           -1
                         ) ;
    }

    void setup( TexClusterForImage.ManagerRoot texMngr,
                uint uid,
                long max,
                CommonItemExchangeDetailType data,
                System.Action<int> callback )
    {
      this.step_    = 1;
      this.accel_ = 1;
      this.accelTime_ = 0.0f;
      // max is narrowed from long to int here.
      this.maxStep_ = (int)max;
      
      this.itemIcon_.setup(texMngr);
      this.itemIcon_.load( StrId.cnv( data.CatalogId ) );
      this.itemName_.text = Configs.getMessageStr( Singleton<CatalogTableAccessor>.Instance.get( StrId.cnv( data.CatalogId ) ).getName() ) +
                            Configs.getMessageStr( "ITEM_SHOP_MSG_AMOUNT_LBL" ) + data.Amount ;
      
      this.resourceIcon_.reset( uid );
      this.effect_ = ( int )data.CostAmount ;

      this.dBtn_.onProcess = stepDown;
      this.uBtn_.onProcess = stepUp;
      // The down button is enabled only above 1 and while step is within the maximum; the up
      // button only below the maximum. When max is 0 both stay disabled.
      this.dBtn_.updateIntera = () => {return 1 < this.step_ && this.step_ <= this.maxStep_;} ;
      this.uBtn_.updateIntera = () => {return this.step_ < this.maxStep_;} ;
      
      this.haveNum_.setValue( UserStatus.Instance.getResourceCount(uid) ) ;
      
      //
      this.limitedMsg_.text = string.Format( Configs.getMessageStr( "ITEM_SHOP_MSG_LIMITED_MSG" ), data.RemainCount ) ;
      // The limit message shows unless LimitType is 1.
      this.limitedMsgRoot_.SetActive( 1 != data.LimitType ) ;

      (this.cancelBtn_.onClick as UnityEngine.Events.UnityEvent).AddListener( () =>
      {
        this.close() ;
      } ) ;
      
      (this.submitBtn_.onClick as UnityEngine.Events.UnityEvent).AddListener( () =>
      {
        this.submit( this.step_, callback ) ;
      } ) ;
    }

    /// <summary>
    /// Adds the current acceleration and clamps to the maximum, e.g. step 8, accel 5, max 10 gives
    /// 10.
    /// </summary>
    void stepUp()
    {
      this.step_ += this.accel_;
      if( this.maxStep_ < this.step_ )
      {
        this.step_ = this.maxStep_;
      }
    }

    /// <summary>
    /// Subtracts the acceleration and clamps at 1.
    /// </summary>
    void stepDown()
    {
      this.step_ -= this.accel_;
      if( this.step_ < 1 ) this.step_ = 1;
    }

    
    /// <summary>
    /// Counters are redrawn every frame, so the step methods only change step_.
    /// </summary>
    void Update()
    {
      //
      this.exchangeNum_.setValue( this.step_ ) ;
      this.needValue.setValue( this.step_ * this.effect_ ) ;

      // While a button is held, the time accumulates and the last table entry whose time has
      // passed sets the step size, so entries should be in ascending time order. Releasing resets
      // to steps of 1.
      if( this.uBtn_.IsPressedLast || this.dBtn_.IsPressedLast )
      {
        this.accelTime_ += Timer.Statics.fixedDeltaT();

        for( int i = 0; i < this.acceleration_.Length; ++i )
        {
          if( this.accelTime_ > this.acceleration_[i].time )
          {
            this.accel_ = this.acceleration_[i].value;
          }
        }
      }
      else
      {
        this.accelTime_ = 0.0f;
        this.accel_ = 1;
      }
    }

    /// <summary>
    /// A count of 0 is ignored and the window stays open; otherwise the callback runs before the
    /// window closes.
    /// </summary>
    void submit( int x, System.Action<int> callback )
    {
      if( 0 == x )  return ;

      callback?.Invoke( x ) ;
      this.close() ;
    }
  }
}
