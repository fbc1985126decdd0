/*
 * Keeps game screens as a tree of pages, each linked by ParentPage and a private child list.
 * create<T> builds a page from a prefab, or as an empty object when its static PrefabName is null,
 * and re-parents any given children under it. trans<T> asks the subclass's coreTrans to rebuild
 * the tree, then clears the root's UI controller, runs coreSetup down from the changed root and
 * refreshes the controller. On a full (non-add) transition it also rebuilds the input modules on
 * the current EventSystem. transByTypeOf and transWithFading are entry points that end in
 * trans<T>.
 */
using Fx;
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using UI;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace Pages
{
 
    /// <summary>
    /// ゲーム内で遷移可能な、ゲーム画面の単位を表す。
    /// 画面間の遷移ロジックなどを含んでおり、newして使用するのではなく、create &lt; T &gt;が使用される。
    /// </summary>
    [RequireComponent(typeof(UIGraphicPointerInsideChecker))]
    public abstract class PageBase :MonoBehaviourEx
    {
        /// <summary>
        /// transWithFading calls this on every use, so reassigning the public static field changes
        /// which fader later transitions use.
        /// </summary>
        public static Func<IFader> faderGetter_g =()=>ServiceLocator<Fader>.Instance;
        /// <summary>ページを生成する際のパラメタの基底クラス</summary>
        public abstract class OpenParamBase
        {
            protected OpenParamBase()
            {
            }
        }



        /// <summary>ページを切り替えた際のロジックを実装する抽象メソッド</summary>
        /// <param name="addMode">追加モードで遷移するかどうか</param>
        /// <param name="changedRoot">変更されたPageのルートが出力される</param>
        protected abstract T coreTrans<T>(bool addMode, out PageBase changedRoot) where T : PageBase;

        /// <summary>子ページを引き継いだ指定の型のページで自身を置き換えるメソッド。自身は即座に削除される。</summary>
        protected T coreTrans<T>(IEnumerable<PageBase> childPages = null) where T : PageBase
        {
            // create puts p under this page's parent transform and moves the given children under
            // p, but it returns p with no ParentPage, so the link is restored below.
            var p = create<T>(childPages, transform.parent);
            if (ParentPage != null)
            {
                p.ParentPage = ParentPage;
                // p takes this page's slot in the parent's list, so sibling order is kept. If this
                // page is not in the list, the list is left unchanged but p still points to the
                // parent.
                for (var i = 0; i < ParentPage.childPages_.Count(); i++)
                {
                    if (ParentPage.childPages_[i] == this)
                    {
                        ParentPage.childPages_[i] = p;
                        break;
                    }
                }
            }
            // Only children passed in were moved to p's transform; any other child objects are
            // destroyed along with this one.
            DestroyImmediate(gameObject);
            return p;
        }
        /// <summary>
        /// A subclass cannot call the protected coreTrans through a plain PageBase reference, but
        /// this static member of PageBase can.
        /// </summary>
        protected static T coreTransStatic<T>(PageBase target, bool addMode, out PageBase changedRoot) where T : PageBase
        {
            return target.coreTrans<T>(addMode, out changedRoot);
        }


        /// <summary>初期化処理を実装する抽象メソッド</summary>
        protected abstract void setup();



        /// <summary>指定した型のページへ遷移する</summary>
        public T trans<T>(bool addMode = false, OpenParamBase openParam = null) where T : PageBase
        {
            PageBase rootChanged;
            var result = coreTrans<T>(addMode, out rootChanged);
            // Order matters: clear the root's controller, set up pages from the changed root down,
            // then refresh. GetType() still reports the calling page's type even if coreTrans
            // destroyed its GameObject, and that type becomes every page's BeforePage.
            result.PageRoot.UIController.clear();
            rootChanged.coreSetup(GetType(), openParam);
            result.PageRoot.UIController.refresh();
            // Add mode keeps the current input modules. A full transition replaces them, and only
            // when the current EventSystem is an EventSystemEx.
            if (!addMode)
            {
                var current = UnityEngine.EventSystems.EventSystem.current as EventSystemEx;
                if (null != current)
                {
                    var go = current.gameObject;
                    // DestroyImmediate removes the old modules within this frame, before reset and
                    // before the replacements are added.
                    DestroyImmediate(go.GetComponent<TouchInputModule>());
                    DestroyImmediate(go.GetComponent<StandaloneInputModule>());
                    DestroyImmediate(go.GetComponent<InputSystem.PenSupportModuleSwitcher>());
                    current.reset();
                    go.AddComponent<InputSystem.StandaloneInputModuleEx>();
                    go.AddComponent<InputSystem.TouchInputModuleEx>();
                    go.AddComponent<InputSystem.PenSupportModuleSwitcher>();
                    go.AddComponent<InputSystem.PadInputModuleSwitcher>();
                }
            }
            return result;
        }

        /// <summary>
        /// trans&lt;T&gt; needs a compile-time type, so each supported runtime type is mapped to
        /// its own call. A new page type needs a line here, or it falls through to the exception. A
        /// null type matches nothing and fails when reading Name.
        /// </summary>
        public PageBase transByTypeOf(Type type, bool addMode = false, OpenParamBase openParam = null)
        {
            if (type == typeof(PageRoot)) { return trans<PageRoot>(addMode, openParam); }
            if (type == typeof(FramePage)) { return trans<FramePage>(addMode, openParam); }
            if (type == typeof(Frame.HomeTopPage)) { return trans<Frame.HomeTopPage>(addMode, openParam); }
            if (type == typeof(Frame.HangerPage)) { return trans<Frame.HangerPage>(addMode, openParam); }
            if (type == typeof(Frame.PartyTopPage)) { return trans<Frame.PartyTopPage>(addMode, openParam); }
            if (type == typeof(Frame.QuestTopPage)) { return trans<Frame.QuestTopPage>(addMode, openParam); }
            if (type == typeof(Frame.BootupPage)) { return trans<Frame.BootupPage>(addMode, openParam); }
            if (type == typeof(Frame.ArmamentTopPage)) { return trans<Frame.ArmamentTopPage>(addMode, openParam); }
            if (type == typeof(Frame.StageResultPage)) { return trans<Frame.StageResultPage>(addMode, openParam); }
            if (type == typeof(Frame.BattleRoomPage)) { return trans<Frame.BattleRoomPage>(addMode, openParam); }
            if (type == typeof(Frame.GachaTopPage)) { return trans<Frame.GachaTopPage>(addMode, openParam); }
            if (type == typeof(Frame.ConfigPage)) { return trans<Frame.ConfigPage>(addMode, openParam); }
            if (type == typeof(Frame.DummyPage)) { return trans<Frame.DummyPage>(addMode, openParam); }
            if (type == typeof(Frame.RecyclePage)) { return trans<Frame.RecyclePage>(addMode, openParam); }
            if (type == typeof(Frame.TutorialPage)) { return trans<Frame.TutorialPage>(addMode, openParam); }
            if (type == typeof(Frame.LaboratoryPage)) { return trans<Frame.LaboratoryPage>(addMode, openParam); }

            // Pages that share a short name, such as BootupPage, are told apart by their nested
            // namespace.
            if (type == typeof(Frame.HomeTop.MainPage)) { return trans<Frame.HomeTop.MainPage>(addMode, openParam); }
            if (type == typeof(Frame.Hanger.MainPage)) { return trans<Frame.Hanger.MainPage>(addMode, openParam); }
            if (type == typeof(Frame.PartyTop.BootupPage)) { return trans<Frame.PartyTop.BootupPage>(addMode, openParam); }
            if (type == typeof(Frame.QuestTop.BootupPage)) { return trans<Frame.QuestTop.BootupPage>(addMode, openParam); }
            if (type == typeof(Frame.ArmamentTop.BootupPage)) { return trans<Frame.ArmamentTop.BootupPage>(addMode, openParam); }
            if (type == typeof(Frame.StageResult.BootupPage)) { return trans<Frame.StageResult.BootupPage>(addMode, openParam); }
            if (type == typeof(Frame.BattleRoom.MainPage)) { return trans<Frame.BattleRoom.MainPage>(addMode, openParam); }
            if (type == typeof(Frame.GachaTop.MainPage)) { return trans<Frame.GachaTop.MainPage>(addMode, openParam); }
            if (type == typeof(Frame.Config.MainPage)) { return trans<Frame.Config.MainPage>(addMode, openParam); }
            if (type == typeof(Frame.Recycle.MainPage)) { return trans<Frame.Recycle.MainPage>(addMode, openParam); }
            if (type == typeof(Frame.Tutorial.MainPage)) { return trans<Frame.Tutorial.MainPage>(addMode, openParam); }
            if (type == typeof(Frame.Laboratory.MainPage)) { return trans<Frame.Laboratory.MainPage>(addMode, openParam); }
            throw new Exception("ページ遷移エラー。遷移先が不明です。 : " + type.Name);

        } 
        /// <summary>
        /// The closure flag stays true until the fader's callback runs. After the fade (0.25 s by
        /// default), the first frame in which the flag is false triggers one non-add
        /// trans&lt;T&gt;. If this GameObject is destroyed first, TakeWhile ends the stream and
        /// trans is never called.
        /// </summary>
        public void transWithFading<T>(OpenParamBase openParam = null, float fadingTimeLength = 0.25f) where T : PageBase
        {
            var inFading = true;
            faderGetter_g().play(true, fadingTimeLength, () => inFading = false);
            Observable.EveryUpdate().TakeWhile(a => this.gameObject != null).SkipWhile(a => inFading).First().Subscribe(a => trans<T>(false, openParam));
        }



        /// <summary>自身から親方向へ辿り、指定した型の最初のページを返す</summary>
        public T searchTargetPageVertically<T>() where T : PageBase
        {
            // The search starts with this page itself and returns null when no page up to the top
            // matches.
            for (var page = this; page != null; page = page.ParentPage)
            {
                if (page is T) { return (T)page; }
            }
            return null;
        }

        /// <summary>自身と子ページを再帰的に初期化するメソッド</summary>
        /// <param name="beforePage">変更前にフォーカスされていた小画面の型</param>
        /// <param name="openParam">遷移の際のパラメタ</param>
        protected virtual void coreSetup(Type beforePage, OpenParamBase openParam)
        {
            // Every descendant gets the same beforePage and openParam and is set up in list order,
            // parents before children.
            StartTime = DateTimeOffset.Now;
            BeforePage = beforePage;
            foreach (var c in childPages_) { c.coreSetup(beforePage, openParam); }
        }



        /// <summary>このPageを親から取り除いて削除する。親に子が残らなければ親も再帰的に取り除き、残った親を返す</summary>
        public virtual PageBase removeBranch()
        {
            // A page with no parent is neither removed nor destroyed.
            if (ParentPage == null) { return null; }
            for (var i = 0; i < ParentPage.childPages_.Count(); i++)
            {
                if (ParentPage.childPages_[i] == this)
                {
                    ParentPage.childPages_.RemoveAt(i);
                    break;
                }
            }
            // ParentPage is still readable after the destroy, because it is a field on the managed
            // object.
            DestroyImmediate(gameObject);
            // Example: root → A → B, where B is A's only child. B.removeBranch removes B, which
            // empties A, so A is removed too and root is returned. If root then had no children
            // left, root.removeBranch would return null, because root has no parent.
            if (ParentPage.childPages_.Count == 0)
            {
                return ParentPage.removeBranch();
            }
            return ParentPage;
        }



        /// <summary>型のPrefabNameプロパティをリフレクションで取得し、ページを生成する</summary>
        protected static T create<T>(IEnumerable<PageBase> childPages = null, Transform parentTransform = null) where T : PageBase
        {
            // FlattenHierarchy also finds a public static PrefabName declared on a base class.
            // With no such property, GetProperty returns null and the GetValue call throws.
            var prefabName = (string)typeof(T).GetProperty("PrefabName", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null, null);
            var result = default(T);
            // A null name creates a bare GameObject named after T, with T added as a component.
            if (prefabName == null) { result = new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>(); }
            else
            {
                var prefab = SceneResources.load<GameObject>("pageAssets.unity3d", prefabName);
                if (prefab == null) { throw new Exception("プレハブの読み込みに失敗しました"); }
                result = Instantiate(prefab).GetComponent<T>();
            }
            // ToList copies the sequence, so passing another page's ChildPages does not share that
            // page's list.
            result.childPages_ = childPages != null ? childPages.ToList() : new List<PageBase>();
            foreach (var cp in result.childPages_)
            {
                cp.ParentPage = result;
                // worldPositionStays false keeps each child's local layout relative to its new
                // parent.
                cp.transform.SetParent(result.transform, false);
            }
            // The result is always detached; the caller links it to a parent, as coreTrans does. A
            // null parentTransform leaves it at the scene root.
            result.ParentPage = null;
            result.transform.SetParent(parentTransform, false);
            return result;
        }

        /// <summary>親ページに子ページを追加して返す</summary>
        protected static T addChild<T>(PageBase parent, T child) where T : PageBase
        {
            // There is no duplicate check: adding the same child twice gives it two entries in the
            // list.
            parent.childPages_.Add(child);
            child.ParentPage = parent;
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        //TextureをRawImageで表示する
        protected void addBackGround(string textureName)
        {
            // If the texture fails to load, nothing is added.
            var tex = SceneResources.load<Texture>(textureName);
            if (tex != null)
            {

                //背景
                var go = new GameObject("bg");
                var image = go.AddComponent<RawImage>();
                image.texture = tex;
                var tr = go.GetComponent<RectTransform>();
                tr.SetParent(this.transform, false);
                // As the first sibling, the image draws behind the page's other UI elements.
                tr.SetAsFirstSibling();
                // Anchors 0..1 with zero offsets stretch the image to fill the page's rect.
                tr.anchorMin = Vector2.zero;
                tr.anchorMax = new Vector2(1.0f, 1.0f);
                tr.anchoredPosition = Vector2.zero;
                tr.offsetMin = tr.offsetMax = Vector2.zero;
            }

        }
        /// <summary>ページの遷移元の情報</summary>
        public Type BeforePage { get; private set; }

        /// <summary>
        /// Set with local time on each coreSetup, so it marks when the page was last set up, not
        /// when it was created.
        /// </summary>
        public DateTimeOffset StartTime { get; private set; }

        /// <summary>ページの親</summary>
        public PageBase ParentPage { get; private set; }

        /// <summary>ページのルート</summary>
        public PageRoot PageRoot
        {
            get
            {
                // The walk starts with this page itself, so a PageRoot returns itself. A page with
                // no PageRoot above it returns null.
                for (var root = this; root != null; root = root.ParentPage)
                {
                    if (root is PageRoot) { return root as PageRoot; }
                }
                return null;
            }
        }

        /// <summary>子ページ</summary>
        public IEnumerable<PageBase> ChildPages
        {
            get { return childPages_; }
        }
        /// <summary>
        /// Assigned only in create; the tree operations here read it without a null check.
        /// </summary>
        private List<PageBase> childPages_;

    }
}
