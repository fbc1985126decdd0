/*
    ボタンに応じたコマンド選択を実装する
*/
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UI;
using PMath;

using Values = System.Collections.Hashtable;
namespace Script
{
    /// <summary>
    /// Builds a row or column of choice buttons from a prefab, shows them, and records which one
    /// was pressed. Call setup first, then setLayout, then addCommand for each choice, then show.
    /// After that, poll IsSelected and SelectedId.
    /// </summary>
    public class CommandSelector : MonoBehaviour
    {
        public enum Layout
        {
            Horizontal,
            Vertical,
        }

        #region 

        /// <summary>
        /// Parent for the created buttons, and the space in which the layout methods compute their
        /// local positions.
        /// </summary>
        [SerializeField]  RectTransform     buttonParent_;

        Text    title_ = null;
        GameObject          buttonPrefab_ = null;
        /// <summary>
        /// Holds the buttons in add order. Both getButton and the layout methods index by position
        /// in this list, and close destroys and empties it.
        /// </summary>
        List<UIButtonEx>    buttonList_ = new List<UIButtonEx>();
        /// <summary>
        /// Stays Horizontal, the enum's first value, until setLayout is called.
        /// </summary>
        Layout              layout_;
        /// <summary>
        /// Gap between neighbouring buttons, used by both layout methods. Changing Margin does not
        /// re-layout; the new value applies at the next addCommand.
        /// </summary>
        [SerializeField] float    margin_ = 16f;
        
        public string  DecideSeId
        {
            get
            {
                return decideSeId_;
            }
            set
            {
                decideSeId_=value;
            }
        }
        
        public float  Margin
        {
            get
            {
                return margin_;
            }
            set
            {
                margin_=value;
            }
        }
        
        #endregion
        
        /*
            セットアップ
            Text	title	タイトル
        */
        public void    setup( LayoutComponents layoutComponents )
        {
            // Both setup overloads do the same thing: hide the title until show and load the
            // button prefab. addCommand returns without adding anything until the prefab is
            // loaded, so setup must come first.
            title_=layoutComponents.SelectorTitle;
            if( null != title_ )
            {
                title_.gameObject.SetActive( false );
            }

            //  リソースをロードする
            buttonPrefab_ = SceneResources.load<GameObject>( EffectiveSprite.bundleName_g, "selectButton" );
        }
        public void    setup( Text text)
        {
            title_=text;
            if( null != title_ )
            {
                title_.gameObject.SetActive( false );
            }
            
            //  リソースをロードする
            buttonPrefab_ = SceneResources.load<GameObject>( EffectiveSprite.bundleName_g, "selectButton" );
        }

        /// <summary>
        /// Layout runs inside every addCommand, so call this before adding choices. Buttons already
        /// added keep their positions until the next addCommand.
        /// </summary>
        public void    setLayout( Layout layout )
        {
            layout_=layout;
        }

        /*
            表示
        */
        public void    show()
        {
            // Clears the previous result, so SelectedId stays -1 until a button is pressed.
            selectedId_=-1;
            // 選択肢が 0 件だったら選択完了状態にして表示を無効にする
            isSelected_ =(buttonList_.Count==0);
            gameObject.SetActive( !isSelected_ );

            if( null!=title_ )
            {
                title_.gameObject.SetActive( !isSelected_ );
            }

            //  ボタンも表示する
            for( int i=0; i<buttonList_.Count; ++i )
            {
                var    button=buttonList_[i];
                // Buttons follow the selector's effective visibility: if a parent object is
                // inactive, they stay hidden even though SetActive(true) was called on the
                // selector.
                button.gameObject.SetActive( gameObject.activeInHierarchy );
            }
        }

        /*
            終了（ポップによるスタックはアプリで制御）
        */
        public void    close()
        {
                //  ボタンもクローズして無効にする
            for( int i=0; i<buttonList_.Count; ++i )
            {
                var    button=buttonList_[i];
                // Buttons are destroyed, not hidden, so each new show needs a fresh set of
                // addCommand calls. Afterwards SelectCount is 0 and getButton returns null.
                GameObject.Destroy( button.gameObject );
            }
            buttonList_.Clear();
            
            if( null!=title_ )
            {
                // After a decision isSelected_ is true, so the title is hidden. Calling close
                // before any decision leaves the title visible.
                title_.gameObject.SetActive( !isSelected_ );
                title_.text = string.Empty;
            }
            
            gameObject.SetActive( false );
        }

        /*
            タイトル設定
        */
        public void    setTitle( string name )
        {
            if( null==title_ ){    return; }
            title_.text=name;
        }
        
        public string   getTitle()
        {
            if( null==title_ )
            {
                return string.Empty;
            }
            return title_.text;
        }

        /*
            選択肢を追加
            name    選択肢名
        */
        public void    addCommand( string name )
        {
            // Uses the current count as the id, so choices added this way get 0, 1, 2 … in order.
            // Mixing these with explicit ids can give two buttons the same id.
            addCommand( name, buttonList_.Count );
        }
        public void    addCommand( string name, int id )
        {
            if( null==buttonPrefab_ ){    return; }
    
            // Each lookup below returns quietly when the prefab lacks the piece, so a prefab
            // without one yields no button and no error.
            var    obj = GameObject.Instantiate<GameObject>( buttonPrefab_ );
            if( null==obj ){    return; }
            var    button = obj.GetComponent<UIButtonEx>();
            if( null==button ){    return; }
            var    text = obj.GetComponentInChildren<Text>();
            if( null==text ){    return; }
            var    mediator = obj.GetComponent<ButtonEventMediator>();
            if( null==mediator ){    return; }

            // The mediator keeps the id and hands it to onDecideForce as its argument when the
            // button's click fires.
            mediator.setup( onDecideForce, id );
            button.onClick.AddListener( mediator.call );
            text.text = name;
    
            //  親を設定。これは必ず行う
            obj.transform.SetParent( buttonParent_??transform, false );
            //  非表示にしておく
            obj.SetActive( false );
    
            // Every add re-runs the layout over all buttons, so the group stays centred on the
            // parent's origin as it grows.
            buttonList_.Add( button );

            if( Layout.Horizontal==layout_ )
            {
                processAutoLayoutHorizontal();
            }
            else
            {
                processAutoLayoutVertical();
            }
        }

        //  水平に配置する
        void    processAutoLayoutHorizontal()
        {
            //  ボタンが無い場合はなにもしない
            if( 0==buttonList_.Count )
            {
                return;
            }
            //  まず、最初のボタンサイズを得る
            var    b = buttonList_[ 0 ];
            // Only the first button's size is measured, so every button is treated as that width.
            var    rect = b.targetGraphic.GetPixelAdjustedRect();
            var    w = rect.width;
            var    marginWidth = (buttonList_.Count-1)*margin_;
            var    totalWidth = w * (float)buttonList_.Count;
            var    half = (marginWidth + totalWidth)*0.5f;
            // Worked example: 3 buttons 100 wide with margin 16 give marginWidth 32, totalWidth
            // 300, half 166 and begin -116. The buttons then sit at -116, 0 and 116.
            var    begin= -half + w*0.5f;

            // Positions are local to the buttons' parent, so no parent offset is added.
            var    x = begin;
            for( int i=0; i<buttonList_.Count; ++i )
            {
                var    button=buttonList_[i];
            
                var    transform=button.transform;
                transform.localPosition = new Vector3( x, 0, 0 );
                x += w + margin_;
            }
        }

        //  垂直に並べる
        void    processAutoLayoutVertical()
        {
            //  ボタンが無い場合はなにもしない
            if( 0==buttonList_.Count )
            {
                return;
            }
            //  まず、最初のボタンサイズを得る
            var    b = buttonList_[ 0 ];
            // As in the horizontal case, the first button's height stands for all of them.
            var    rect = b.targetGraphic.GetPixelAdjustedRect();
            var    h = rect.height;
            var    marginHeight = (buttonList_.Count-1)*margin_;
            var    totalHeight = h * (float)buttonList_.Count;
            var    half = (marginHeight + totalHeight)*0.5f;
            // The column runs top-down from a positive start. For example, 2 buttons of height 50
            // with margin 16 give centres at 33 and -33.
            var    begin= half - h*0.5f;

            // As in the horizontal case, positions are local to the buttons' parent.
            var    y = begin;
            for( int i=0; i<buttonList_.Count; ++i )
            {
                var    button=buttonList_[i];

                var    transform=button.transform;
                transform.localPosition = new Vector3( 0, y, 0 );
                y -= h + margin_;
            }
        }
        
        /*
            決定
        */
        public void    onDecide( object argv )
        {
            onDecideForce(argv);
        }
        
        void onDecideForce( object argv )
        {
            // argv must be a boxed int, which is the id supplied by the mediator. Any other type
            // throws InvalidCastException when unboxed.
            selectedId_ = (int)argv;
            isSelected_=true;

            Sound.Player.playSE( DecideSeId );
            
            //  とりあえず終了する
            close();
        }

        /*
            選択完了
        */
        public bool IsSelected
        {
            // Reads true from construction until show runs with at least one choice, and true
            // again after a press. So it is already true before the first show.
            get {   return isSelected_; }
        }
        
        /*
            選択したＩＤ
        */
        public int SelectedId
        {
            get { return selectedId_; }
        }

        /*
            選択肢数
        */
        public int SelectCount
        {
            get
            {
                return buttonList_.Count;
            }
        }

        /*
            指定したボタンを返す
        */
        public UIButtonEx getButton( int selectId )
        {
            // The index is the position in add order. It equals the id only for choices added
            // without an explicit id.
            if( selectId < 0 || buttonList_.Count <= selectId )
            {
                return null;
            }
            return buttonList_[ selectId ];
        }
        
        #region Executer.IReset
        /// <summary>
        /// -1 means no choice has been made yet; show resets it, and a press stores the pressed
        /// button's id.
        /// </summary>
        private int selectedId_=-1;
        //  選択完了状態にする（スキップ・オートモード時に利用）
        private bool isSelected_ = true;
        /// <summary>
        /// Sound id played on every decision. It can be set through DecideSeId or in the inspector.
        /// </summary>
        [SerializeField] private string decideSeId_ = "se005";
        #endregion
    }
}
