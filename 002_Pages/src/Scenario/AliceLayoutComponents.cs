/*
 * Holds the scenario screen's layout references set in the Inspector and builds lookup tables over
 * them. Awake registers the standard message window and each extra one in a map keyed by the CRC32
 * of the GameObject name and adds them through addNode. It maps the screen faders the same way and
 * instantiates the footer and stage prefabs if they are assigned. Later, cloneMegWnd and addMsgWnd
 * add more windows to the same map and node list, remMsgWnd takes them out, and callers look
 * windows up by name hash through MessageWindows.
 */
using Common.UniversalFader;
using InputSystem;
using PageCommon;
using Script;
using UI;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;




namespace Scenario
{

    public class AliceLayoutComponents : NodeManager
    {
        [SerializeField]
        UIGraphicPointerInsideChecker collider_;

        [SerializeField]
        MessageWindow       messageWindow_;

        [SerializeField]
        GameObject messageWindowBase_;

        [SerializeField]
        MessageWindow[]     addMWList_ = null;

        [SerializeField]
        GameObject          logBaseObj_ = null;

        [SerializeField]
        GameObject          logPrefab_ = null;

        [SerializeField]
        ScenarioLog         logObject_ = null;

        [SerializeField]
        Transform           footerRoot_ = null;

        [SerializeField]
        LayoutFooter        footerPrefab_ = null;

        [SerializeField]
        UITextEx            selectorTitle_ = null;

        [SerializeField]
        CommandSelector     commandSelector_ = null;

        [SerializeField]
        UniversalFader[]    sFadeList_ = null;

        [SerializeField]
        TheaterStage        stagePrefab_ = null;

        [SerializeField]
        private SystemButtonListener sysBtnLsnr_ = null;

        /// <summary>
        /// セーフエリア無視表示の親オブジェクト
        /// NodeManagerのReScaleの基準はこのオブジェクトのサイズとする事
        /// </summary>
        [SerializeField]
        private RectTransform ignoreSafeAreaRoot_;

        /// <summary>
        /// セーフエリア内表示の親オブジェクト
        /// FooterMenu等はこのオブジェクトの子に置く
        /// </summary>
        [SerializeField]
        private RectTransform inSafeAreaRoot_;

        /// <summary>
        /// 画面上の表示オブジェクトの親
        /// </summary>
        [SerializeField]
        private RectTransform windowRoot_;

        /// <summary>
        /// Key is PMath.CRC32 of the window's GameObject name at registration; names must be
        /// unique, since Dictionary.Add throws on a repeated key.
        /// </summary>
        Dictionary<uint, MessageWindow> messageWindowMap_ = new Dictionary<uint, MessageWindow>();

        /// <summary>
        /// Created in Awake from footerPrefab_ and left null when no prefab is set; the same holds
        /// for stage_ and stagePrefab_.
        /// </summary>
        private LayoutFooter footer_;   // 作成物

        /// <summary>
        /// Faders are keyed the same way, by CRC32 of their GameObject name.
        /// </summary>
        Dictionary<uint, UniversalFader> sFadeMap_ = new Dictionary<uint, UniversalFader>();

        TheaterStage stage_;    // 作成物

        public UIGraphicPointerInsideChecker Collider { get { return collider_; } }

        public MessageWindow MessageWindow { get { return messageWindow_;   } }

        public Dictionary<uint, MessageWindow> MessageWindows { get { return messageWindowMap_; } }

        public GameObject MessageWindowBase { get { return messageWindowBase_; } }

        public UITextEx SelectorTitle       { get { return selectorTitle_;  } }

        public CommandSelector CommandSelector { get { return commandSelector_; } }

        public GameObject LogBaseObj { get { return logBaseObj_;    } }

        public GameObject LogPrefab { get { return logPrefab_;    } }

        public ScenarioLog LogObject { get { return logObject_;     } }

        public LayoutFooter Footer { get { return footer_;          } }

        public Dictionary<uint, UniversalFader> FadeMap { get { return sFadeMap_;   } }

        public TheaterStage Stage { get { return stage_;            } }

        public SystemButtonListener SysBtnLsnr { get { return sysBtnLsnr_; } }

        public RectTransform IgnoreSafeAreaRoot { get { return ignoreSafeAreaRoot_; } }
        public RectTransform InSafeAreaRoot { get { return inSafeAreaRoot_; } }
        public RectTransform WindowRoot { get { return windowRoot_; } }

        /// <summary>
        /// メッセージウィンドウの複製
        /// </summary>
        /// <param name="target">複製するオリジナル。複数ある場合は一致する物全て</param>
        /// <param name="count">複製数</param>
        public void cloneMegWnd(string target, int count)
        {
            // Both the standard window and the clone parent are needed; without either, the call
            // does nothing.
            if((null == messageWindow_)
            || (null == messageWindowBase_))
            {
                return;
            }

            // An empty target or the standard window's own name clones the standard window; any
            // other name clones every addMWList_ entry with that exact name, and no match means no
            // clones.
            if(string.IsNullOrEmpty(target)
            || messageWindow_.gameObject.name == target)
            {
                // standardへの複製
                addMW(messageWindow_.gameObject, count, messageWindowBase_.transform);
            }
            else
            {
                var list = addMWList_.Where(a => a.name == target).ToArray();
                foreach(var target_ in list)
                {
                    addMW(target_.gameObject, count, messageWindowBase_.transform);
                }
            }
        }

        /// <summary>
        /// 専用のメッセージウィンドウオブジェクトの追加
        /// </summary>
        public void addMsgWnd(GameObject msgObj)
        {
            if(null == msgObj)
            {
                return;
            }

            var com = msgObj.GetComponent<MessageWindow>();
            if(null == com)
            {
                return;
            }

            // Registered under the name the object has now, so remMsgWnd only finds it if the name
            // is unchanged.
            messageWindowMap_.Add( PMath.CRC32.compute( msgObj.name ), com );
            addNode(msgObj);
        }

        public void remMsgWnd(GameObject msgObj)
        {
            remWM(msgObj);
        }

        void Awake()
        {
            // messageWindow_ and addMWList_ must be assigned in the Inspector, since neither is
            // null-checked here, while sFadeList_, footerPrefab_ and stagePrefab_ are optional.
            this.setupCore();
    
            // スタンダードは生成不要のためここで追加。
            messageWindowMap_.Add( PMath.CRC32.compute(messageWindow_.name) , messageWindow_ );
            addNode(messageWindow_.gameObject);

            for(int i=0;i<addMWList_.Length;i++)
            {
                messageWindowMap_.Add( PMath.CRC32.compute(addMWList_[i].name) , addMWList_[i] );
                addNode(addMWList_[i].gameObject);
            }

            if(null != sFadeList_)
            {
                for(int i=0;i<sFadeList_.Length;i++)
                {
                    sFadeMap_.Add( PMath.CRC32.compute(sFadeList_[i].gameObject.name) , sFadeList_[i] );
                }
            }

            if(null != footerPrefab_)
            {
                footer_ = Instantiate(footerPrefab_);
                // SetParent with worldPositionStays false keeps the prefab's local layout under
                // footerRoot_ rather than its world placement.
                footer_.transform.SetParent(footerRoot_, false);
            }
            if(null != stagePrefab_)
            {
                // The stage is instantiated without a parent; only its TheaterStage component is
                // kept.
                var stageObject = Instantiate(stagePrefab_.gameObject);
                if(null != stageObject)
                {
                    stage_ = stageObject.GetComponent<TheaterStage>();
                }
            }
        }

        protected override void Start()
        {
            base.Start();

            // Start follows this object's Awake, so every listed fader is already mapped when it
            // is switched to full screen.
            if(null != sFadeList_)
            {
                for(int i=0;i<sFadeList_.Length;i++)
                {
                    sFadeList_[i].UniversalFadeCtrl.setFullScreen();
                }
            }
        }

        void addMW(GameObject origin, int count, Transform parent)
        {
            for(int i=0;i<count;i++)
            {
                var obj = Instantiate(origin);
                obj.transform.SetParent(parent, false);
                // Clones are named origin name plus index: origin "MsgWnd" with count 3 gives
                // "MsgWnd0", "MsgWnd1", "MsgWnd2". A second call for the same origin yields the
                // same names, and the map's Add throws on the first repeat.
                obj.name = origin.name + i;

                messageWindowMap_.Add( PMath.CRC32.compute(obj.name), obj.GetComponent<MessageWindow>() );
                addNode(obj);
            }
        }

        void remWM(GameObject msgObj)
        {
            if(null == msgObj)
            {
                return;
            }

            // Removal is by name hash; an unknown name leaves the map unchanged and remNode still
            // runs.
            messageWindowMap_.Remove( PMath.CRC32.compute( msgObj.name ) );
            remNode(msgObj);
        }
    }
}
