/*
 * Drives one scenario message window. initialize hooks up the text players, and setting applies a
 * per-message Setting: visibility, balloon style and tail, speaker name, text speed and scale. As
 * text is written, onWriting resizes the speech balloon to fit and can report a clamped position
 * for it. Awake must run before setting, because it builds the hash-to-balloon table that setting
 * looks balloons up in. The typing components call back into onWriting, which reads the Setting,
 * balloon and position callback stored by the last setting call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UI;


namespace Scenario
{
  /// メッセージウィンドウ
  public class MessageWindow : MonoBehaviourEx
  {
    [SerializeField] protected GameObject       base_;

    /// <summary>
    /// Awake hashes this name into defaultBalloonHash_, which must equal the NameHash of some
    /// balloon in balloon_ for the fallback lookup in setting to succeed.
    /// </summary>
    [SerializeField] protected string           defaltBalloonName_ = "Normal";

    [SerializeField] protected RectTransform    balloonBase_;
    [SerializeField] protected SelifBalloon[]   balloon_;

    [SerializeField] protected UITextEx             message_;
    [SerializeField] protected StoryTextPlayer      storyText_;
    [SerializeField] protected EffectiveText        effectiveText_;
    [SerializeField] protected TypefaceAnimator     typefaceAnimator_;

    [SerializeField] protected UITextEx     tellerName_;
    [SerializeField] protected GameObject   tellerNameBase_;

    [SerializeField] protected Animator     anim_;
    [SerializeField] protected CanvasGroup  visCG_;


    public const float MESSAGE_SPEED_DEFAULT = 1.0f;
    public const float FONT_SIZE_DEFAULT = 1.0f;

    protected TexClusterForImage.ManagerRoot texManager_;
    protected bool isStray_ = false;
    protected Setting setting_;
    protected uint defaultBalloonHash_;

    protected SelifBalloon currntBalloon_;

    protected Dictionary<uint, SelifBalloon> balloonList_;

    protected Action<Vector2> getAutoPos_;

    public bool IsPaused
    {
      // True when there is no typeface animator or it is not playing, so a window without an
      // animator always reads as paused.
      get { return !(typefaceAnimator_?.isPlaying ?? false); }
    }

    public EffectiveText EffectiveText { get { return effectiveText_; } }

    public bool IsStray { get { return this.isStray_; } }

    public UITextEx Text { get { return this.message_; } }

    /// <summary>
    /// Produces plain text: ruby tags are converted first, then every &lt;...&gt; tag is removed
    /// with a non-greedy match, and Singleline lets a tag span line breaks. For example
    /// "&lt;b&gt;Hi&lt;/b&gt; there" becomes "Hi there".
    /// </summary>
    static public string convTag( string text )
    {
      text = StoryTextPlayer.convertRubyTag( text, null );

      Regex reg = new Regex( "<.*?>", RegexOptions.Singleline );
      return reg.Replace( text, string.Empty );
    }

    /// <summary>
    /// Connects the effect-text driver to whichever writer is present: the StoryTextPlayer if one
    /// is assigned, otherwise message_ through EffectiveTextEx, in which case effectiveText_ must
    /// really be an EffectiveTextEx or the cast throws. onWriting is registered in both cases so
    /// balloon sizing follows the text.
    /// </summary>
    public virtual void initialize(TexClusterForImage.ManagerRoot texManager, Func<string, IEnumerator> processNextWait, Func<bool> next, bool defaultActive = true)
    {
      if( null != effectiveText_ )
      {
        if( null != storyText_ )
        {
          effectiveText_.setup( storyText_, typefaceAnimator_, processNextWait, next ); 
        }
        else
        {
          var te = (EffectiveTextEx)effectiveText_;
          te.setup( message_, typefaceAnimator_, processNextWait, next, onWriting ); 
        }

        effectiveText_.setAutoTextClear( false ); 
      }

      if( null != base_ )
        base_.SetActive( defaultActive );

      if( null != typefaceAnimator_ )
        typefaceAnimator_.speed = MESSAGE_SPEED_DEFAULT;

      if( null != storyText_ )
        storyText_.onWriting = onWriting;
    }

    public virtual void setting( Setting setting, bool userAnim = true, Action<Vector2> getAutoPos = null )
    {
      setting_ = setting;

      this.isStray_ = setting.isStray;

      // ウィンドウの表示有効をしてい
      if( null != visCG_ )
        visCG_.alpha = (setting.isMessageVisible)? 1f : 0f;

      // 吹き出ししていする
      // ※ 顔アイコンの位置に応じた形状変化が都合無くて入らないなら作る。
      if( 0 < balloonList_.Count )
      {
        // ## 表示をオフにしておく
        foreach( var b in balloon_ )
          b.reset();

        // ## 設定に合わせたハッシュの吹き出しを取得する。見つからなかったら既定値を使う
        if( false == balloonList_.TryGetValue( setting.balloonStyle, out currntBalloon_ ) )
          currntBalloon_ = balloonList_[defaultBalloonHash_];


        // Every balloon was reset above, so only the chosen one is set up with the tail value. The
        // fallback lookup uses the indexer, which throws if defaultBalloonHash_ is not a key.
        if( null != currntBalloon_ )
          currntBalloon_.setup( setting.balloonTaill );
      }



      var cca = Singleton<Chara_BaseTableAccessor>.Instance;
      var eca = Singleton<ActressTableAccessor>.Instance;
      var eda = Singleton<Ex_ActressTableAccessor>.Instance;
      var ncha = Singleton<NpcTableAccessor>.Instance;


      // 送り主の名前をセットする
      string teller = null;

      // A tellerId of 0 means no name. Otherwise the id is tried in the character table first,
      // then in the NPC table; HandleName selects the handle name and any other type the regular
      // name, and a character's names are read through its extra-actress or actress id. An id in
      // neither table leaves teller null.
      if( 0 != setting.tellerId )
      {
        if( cca.containsKeyHash(setting.tellerId) )
        {
          if(setting.tellerType == Setting.TellerType.HandleName)
          {
            uint exActId = cca.getExActressId(setting.tellerId);
            teller = Configs.getMessageStr(eda.getHandleName(exActId));
          }
          else
          {
            uint actId = cca.getActressId(setting.tellerId);
            teller = Configs.getMessageStr(eca.getName(actId));
          }
        }
        else if( ncha.containsKeyHash(setting.tellerId) )
        {
          if(setting.tellerType == Setting.TellerType.HandleName)
          {
            teller = Configs.getMessageStr(ncha.getHandleName(setting.tellerId));
          }
          else
          {
            teller = Configs.getMessageStr(ncha.getName(setting.tellerId));
          }
        }
      }

      if( null != tellerName_ )
        tellerName_.text = teller;

      // The name plate shows only when a name was found and isTellerVisible is set.
      if( null != tellerNameBase_ )
        tellerNameBase_.SetActive( (false == string.IsNullOrEmpty( teller ) && setting.isTellerVisible) );


      if( null != typefaceAnimator_ )
      {
        // userAnim switches typing animation for both body and ruby text, and messageSpeed sets
        // both speeds; none of this runs without a typeface animator.
        typefaceAnimator_.enabled = userAnim;
        typefaceAnimator_.speed = setting.messageSpeed;

        storyText_?.Ruby?.setRubyAnim( userAnim );
        
        storyText_?.Ruby?.setBodyShowSpeed( setting.messageSpeed );
      }

      RectTransform msgTransform = message_?.GetComponent<RectTransform>();
      if (msgTransform != null)
      {
        // fontSize scales the message rect uniformly on x and y, with z kept at 1.
        msgTransform.localScale = new Vector3(setting.fontSize, setting.fontSize, 1.0f);
      }

      // Kept for onWriting, which passes it the clamped balloon position; null turns that report
      // off.
      getAutoPos_ = getAutoPos;
    }

    public virtual void setWindowActive(bool active, string animState = null)
    {
      // Moving to last sibling draws the window above its siblings. Hiding clears the stray flag
      // even when base_ is missing.
      if( active )
        transform.SetAsLastSibling();
      else
        this.isStray_ = false;

      if( null == base_ )
      {
        return;
      }

      base_.SetActive(active);

      if( null == anim_ || string.IsNullOrEmpty( animState ) )
      {
        return;
      }

      anim_.SetTrigger(animState);
    }

    public void setNextIconActive(bool active)
    {
      if( null == currntBalloon_ )
        return;

      currntBalloon_.setNextIconActive( active );
    }

    public void setAutoIconActive(bool active)
    {
      if( null == currntBalloon_ )
        return;

      currntBalloon_.setAutoIconActive( active );
    }

    public void setAutoIconProgress( float rate )
    {
      if( null == currntBalloon_ )
        return;

      currntBalloon_.setAutoIconProgress( rate );
    }
    
    public void sizeAdjust( string str )
    {
      onWriting( str );
    }

    protected virtual void Awake()
    {
      this.defaultBalloonHash_ = PMath.CRC32.compute( this.defaltBalloonName_, uint.MaxValue );


      // 吹き出しを追加する
      // ※ 顔アイコンの位置判定をして座標変更する処理が都合に入らないなら、
      //    キャッシュしている顔アイコンUIを元に位置を確定するやりかたも作る
      this.balloonList_ = new Dictionary<uint, SelifBalloon>();

      for( int i=0; i<this.balloon_.Length; ++i )
      {
        // Duplicate balloon names are reported, since the table holds one balloon per hash.
        if( true == this.balloonList_.ContainsKey( this.balloon_[i].NameHash ) )
        {
          Diagnostics.Error.stop( "同名の吹き出しが設定されています。" );
        }

        this.balloonList_.Add( this.balloon_[i].NameHash, this.balloon_[i] );
      }
    }

    /// <summary>
    /// Called with the text being written. base_ must be assigned, since its activeSelf is read
    /// without a null check; nothing happens while it is inactive.
    /// </summary>
    protected virtual void onWriting( string body )
    {
      if( false == base_.activeSelf )
        return;

      if( null != balloon_ )
      {
        // メッセージ文面の表示サイズを計算する(改行情報も入る)
        Vector2 size = null != message_? message_.calcPreferredSize( ref body ) : Vector2.zero;


        // 吹き出しの背景画像を変更する。特等もやる場合はここで画像のクロスフェードや、背景戸の交換をやる。
        // ...が、今回吹き出しの装飾化はしないので、余白サイズ文のサイズ変更をする
        if( null != currntBalloon_ && null != balloonBase_ )
        {
          // Balloon size is text size plus margin, raised to MinMargin on each axis. For Margin
          // (40,30), text (200,50) and MinMargin (300,100): w=240, h=80, so sizeDelta becomes
          // (300,100). The text is then offset by half the spare room, ((300-200)/2, (100-50)/-2)
          // = (50,-25).
          var w = currntBalloon_.Margin.x + size.x;
          var h = currntBalloon_.Margin.y + size.y;

          // 計算したメッセージ表示サイズ＋余白サイズを元に、背景画像のサイズを調整して表示する
          balloonBase_.sizeDelta = new Vector2( (currntBalloon_.MinMargin.x <= w)? w : currntBalloon_.MinMargin.x,
                                                (currntBalloon_.MinMargin.y <= h)? h : currntBalloon_.MinMargin.y );


          // 文章の描画位置を調整する。背景と文の親子付けを変更していない限り、文の位置は背景文字語の中央に文字がある状態になる
          if( null != message_ )
            message_.GetComponent< RectTransform >().anchoredPosition = new Vector2( (balloonBase_.sizeDelta.x - size.x) / 2f, (balloonBase_.sizeDelta.y - size.y) / -2f );


          // AutoPosition があったら、メッセージボックスキャラクターの座標の移動させる
          // ただし、AutoPosition の座標が吹き出し後の座標で、移動後の吹き出しの座標がキャラの位置とどんなに変化しても追従が前提
          // で、移動後のキャラクターの座標を縮尺さして吹き出しが移動のデフォルト状態に沿った座標にして計算した後、視覚で分かるレベルで位置を微調整して設定してる。
          // これ以上の処理を作る場合は吹き出し画像へのトランスフォームまで必要
          if( null != setting_.autoPosition && false == string.IsNullOrEmpty( body ) )
          {
            // Runs only when an AutoPosition is set and the body is not empty; dstPos is clamped
            // against the current balloon size. If setting was never called, setting_ is default
            // and autoPosition is null.
            getAutoPos_?.Invoke( this.calcInsidePos( setting_.autoPosition.dstPos, balloonBase_.sizeDelta ) );
          }
        }
      }
    }

    /// <summary>
    /// Clamps a balloon centre so a box of sizeDelta stays inside the parent rect, whose edges are
    /// packed as (left, top, right, bottom) in x, y, z, w. Example: a 1000x600 parent at (0,0)
    /// gives (-500,300,500,-300); a 300x100 balloon at (-450,280) has left edge -600 and top 330,
    /// so x becomes -350 and y 250. Overrunning both left and right sets x to 0; pos.z is dropped.
    /// </summary>
    protected virtual Vector3 calcInsidePos(Vector3 pos, Vector2 sizeDelta)
    {
      var parent = transform.parent.GetComponent<RectTransform>();

      var inside = new Vector4(parent.localPosition.x - parent.rect.width  * 0.5f,
                               parent.localPosition.y + parent.rect.height * 0.5f,
                               parent.localPosition.x + parent.rect.width  * 0.5f,
                               parent.localPosition.y - parent.rect.height * 0.5f);
      var hsize = new Vector2(sizeDelta.x * 0.5f,
                              sizeDelta.y * 0.5f);

      float x = pos.x;
      float y = pos.y;

      if (pos.x - hsize.x < inside.x)
      {
        x = inside.x + hsize.x;
      }

      if (inside.y < pos.y + hsize.y)
      {
        y = inside.y - hsize.y;
      }

      if (inside.z < pos.x + hsize.x)
      {
        x = inside.z - hsize.x;
      }

      if (pos.y - hsize.y < inside.w)
      {
        y = inside.w + hsize.y;
      }

      if (pos.x - hsize.x < inside.x && inside.z < pos.x + hsize.x)
      {
        x = 0;
      }

      // y is set to 0 only when the balloon runs past both the top and the bottom edge.
      if (inside.y < pos.y + hsize.y && pos.y - hsize.y < inside.w)
      {
        y = 0;
      }

      return new Vector3(x, y, 0f);
    }


    /// <summary>
    /// Plain assignment of this struct shares its AutoPosition object, while the copy constructor
    /// gives the copy its own.
    /// </summary>
    public struct Setting {
      public bool  isMessageVisible;
      public uint  balloonStyle;
      public int   balloonTaill;
      public uint  tellerId;
      public bool  isTellerVisible;
      public Setting.TellerType tellerType;
      public float messageSpeed;
      public float fontSize;

      public bool isStray;

      public AutoPosition autoPosition;

      public enum TellerType {
        Normal,
        HandleName,
      }
      
      public Setting( Setting copy )
      {
        this.isMessageVisible  = copy.isMessageVisible;
        this.balloonStyle      = copy.balloonStyle;
        this.tellerId          = copy.tellerId;
        this.isTellerVisible   = copy.isTellerVisible;
        this.tellerType        = copy.tellerType;
        this.balloonTaill      = copy.balloonTaill;
        this.messageSpeed      = copy.messageSpeed;
        this.fontSize          = copy.fontSize;

        this.isStray           = copy.isStray;

        this.autoPosition      = null != copy.autoPosition?
          new AutoPosition( copy.autoPosition ) :
            null;  
      }

      public void  reset()
      {
        this.isMessageVisible = true;

        this.balloonStyle = 0;
        this.tellerId = 0;
        this.isTellerVisible = true;
        this.tellerType = Setting.TellerType.Normal;
        this.balloonTaill = 0;

        this.messageSpeed = MESSAGE_SPEED_DEFAULT;
        this.fontSize = MESSAGE_SPEED_DEFAULT;

        this.isStray = false;

        this.autoPosition = null;
      }


      /// 位置の一斉変更用パラメータ構造体
      public class AutoPosition
      {
        /// <summary>
        /// onWriting clamps this target position; srcPos, easeType and sec are only stored and
        /// copied in this file.
        /// </summary>
        public Vector3 dstPos;
        public Vector3 srcPos;
        public string  easeType;
        public float   sec;

        public AutoPosition(Vector3 dstPos, Vector3 srcPos, string easeType, float sec)
        {
          this.dstPos = dstPos;
          this.srcPos = srcPos;
          this.easeType = easeType;
          this.sec = sec;
        }
        public AutoPosition( AutoPosition copy )
        {
          this.dstPos   = copy.dstPos;
          this.srcPos   = copy.srcPos;
          this.easeType = copy.easeType;
          this.sec      = copy.sec;
        }
      }
    }
  }
}
