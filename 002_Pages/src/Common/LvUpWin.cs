/*
 * Shows a level-up window for a character, weapon or equipment item and carries out the level-up.
 * The public create overloads wrap the target in a TgtData subclass, open a SimpleWindow and run
 * setup on the resulting LvUpWin. The subclass supplies the resource that is spent, the per-level
 * cost and the enhance request. setup stores the target in tgt_, starts nextLv_ one above the
 * current level, and wires the level buttons and submit. Update reads tgt_ and nextLv_ every frame
 * to refresh costs, colors and the parameter preview. On submit, the server call runs first, then
 * local data is overwritten, an optional effect plays, and a result window replaces this one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UniRx;
using Sub.UI.SimpleWindow;
using Common.LvUpUpgWindow.Effect;
using Common.UI;
using Common.ResourceIcon;
using UserData;
using TexClusterForImage;
using Api_Enhance_Decoder = WebApi.Decoder.Api.Unit.Enhance;
using Api_Armament_Decoder = WebApi.Decoder.Api.Armament.Enhance;


namespace Common
{
namespace LvUpUpgWindow
{
    /// <summary>
    /// @brief レベルアップ（支援殿）ウィンドウクラス
    /// </summary>
    [AddComponentMenu("Common/LvUpUpgWindow/LvUpWindow")]
    public sealed class LvUpWin : SimpleWindow.BodyBase
    {
        /// @brief 通常時の色
        [SerializeField]
        private Color resColNormal_ = Color.white;
        /// @brief 素材不足時の色
        [SerializeField]
        private Color resColInvalid_ = Color.red;

        /// @brief パラメータ表示プレハブ
        [SerializeField]
        private ParamView prmViewPrefab_ = null;
        /// @brief 値数値ラベルルートTransform
        [SerializeField]
        private RectTransform prmViewRoot_ = null;

        /// <summary>
        /// Count buttons that step nextLv_ up and down; setup assigns their actions and the rules
        /// for when each is interactable.
        /// </summary>
        [SerializeField]
        private CountUpButton nextLvUBtn_ = null;
        [SerializeField]
        private CountUpButton nextLvDBtn_ = null;
        [SerializeField]
        private LevelLabel nextLvLbl_ = null;

        /// <summary>
        /// Required and owned resource amounts. Update rewrites both every frame and tints them
        /// with resColInvalid_ when the owned amount is short; the up button's check reads
        /// haveResLbl_ back.
        /// </summary>
        [SerializeField]
        private global::UI.NumericText.Root reqResLbl_ = null;
        [SerializeField]
        private global::UI.NumericText.Root haveResLbl_ = null;
        [SerializeField]
        private Handler resIcon_ = null;

        [SerializeField]
        private global::UI.UIButtonEx closeBtn_ = null;
        [SerializeField]
        private global::UI.UIButtonEx submitBtn_ = null;
        /// <summary>
        /// Only the entry whose index equals the target's SubmitIconIdx is shown: 0 for characters,
        /// 1 for weapons and equipment.
        /// </summary>
        [SerializeField]
        private GameObject[] submitIcon_  = null;

        /// <summary>
        /// Update switches these two roots; maxLvRoot_ is active only when the target is already at
        /// MaxLv.
        /// </summary>
        [SerializeField]
        private GameObject maxLvRoot_ = null;
        [SerializeField]
        private GameObject nonMaxLvRoot_ = null;

        /// <summary>
        /// Effect played after a successful level-up; when it is left null, the submit flow goes
        /// straight to the result window.
        /// </summary>
        [SerializeField]
        private Strengthen lvUpPrefab_ = null;

        private ParamView prmView_ = null;

        /// <summary>
        /// Level the player is aiming for; setup starts it at Lv + 1, and the count buttons keep it
        /// between that level and MaxLv.
        /// </summary>
        private int nextLv_ = 0;
        private TgtData tgt_ = null;


        /// <summary>
        /// Lets the window treat characters, weapons and equipment alike: each subclass supplies
        /// the resource it spends, the per-level cost and the enhance request.
        /// </summary>
        abstract class TgtData
        {
            readonly public BaseWithLvData data;
            /// <summary>
            /// Passive skills taken from the last enhance response; forceSetData reads them, so the
            /// response handler in callWebAPI must run first.
            /// </summary>
            protected uint[] resultPsvSkills_ = null;

            public uint Id
            {
                get { return data.Id; }
            }
            public int Lv
            {
                get { return data.LvData.Lv; }
            }
            public long Exp
            {
                get { return data.LvData.Exp; }
            }
            public int MaxLv
            {
                get { return data.LvData.MaxLv; }
            }
            public uint[] PsvSkills
            {
                get { return data.LvData.PsvSkills; }
            }
            /// <summary>
            /// Resource needed to go from the current level and experience to the start of dstLv.
            /// E.g. Lv 3, Exp 40, dstLv 5, with costs of 100 for level 3 and 150 for level 4: -40 +
            /// 100 + 150 = 210.
            /// </summary>
            public long getTotalReqRes(int dstLv)
            {
                // Starts negative so that experience already earned toward the next level is
                // subtracted.
                var total = -Exp;
                // When dstLv <= Lv the loop does not run and the result is -Exp.
                for (int i = 0; i < dstLv - Lv; i++)
                {
                    total += getLvUpCost(Lv + i);
                }
                return total;
            }
            protected TgtData(BaseWithLvData data)
            {
                this.data = data;
            }
            protected UserData.Resource ResSetting
            {
                get { return UserStatus.Instance.resource; }
            }
            public abstract long ResAmount { get; }
            public abstract long ResLimit { get; }
            public abstract long getLvUpCost(int lv);
            public abstract bool forceSetData(int lv, long exp);
            public abstract int SubmitIconIdx { get; }
            public abstract IObservable<BaseWithLvData> callWebAPI(int lv, long exp);
        }
        sealed class ChaData : TgtData
        {
            readonly UserData.Chara data_;
            public ChaData(UserData.Chara data) : base(data) { this.data_ = data; }
            public override long ResAmount
            {
                get { return ResSetting.Energy; }
            }
            public override long ResLimit
            {
                get { return ResSetting.EnergyMax; }
            }
            public override long getLvUpCost(int lv)
            {
                // Cost comes from the experience table for the catalog rarity at level lv;
                // getTotalReqRes calls this once per level crossed.
                var rarity = Singleton<CatalogTableAccessor>.Instance.get(Id).rarity;
                return Singleton<Chara_ExpTableAccessor>.Instance.getExp(rarity, lv);
            }
            public override IObservable<BaseWithLvData> callWebAPI(int lv, long exp)
            {
                var param = new System.Collections.Generic.Dictionary<string, object>();
                param.Add("unit_id", Singleton<Chara_BaseTableAccessor>.Instance.getKeyFromHash(Id));
                // The request carries the total energy to spend; submit passes exp 0, so this
                // equals getTotalReqRes(lv).
                param.Add("energy", getTotalReqRes(lv) + exp);

                return WebApi.Caller.api_unit_enhance(param)
                    .SelectMany((Api_Enhance_Decoder r) =>
                    {
                        UserStatus.Instance.updateUserParams(r.Result.Inventory, r.Result.After.Resource, null);
                        // Keeps the post-enhance passive skills as ids for forceSetData.
                        resultPsvSkills_ = r.Result.After.Unit.PassiveSkills.Select(StrId.cnv).ToArray();
                        return Observable.Return(this.data);
                    });
            }
            public override bool forceSetData(int lv, long exp)
            {
                // Resets the passive skills on the level data to those from the response, then
                // rebuilds the base parameters for lv with the same upgrade count and quality.
                var before = data_.LvData;
                before.resetParam(psvSkill: resultPsvSkills_);
                data_.setBaseParamFromLevel(data_.Id, lv, data_.LvData.UpgCnt, exp, before.PsvSkills, before.Quality);
                return true;
            }
            public override int SubmitIconIdx
            {
                get { return 0; }
            }
        }
        abstract class ArmData : TgtData
        {
            readonly UserData.Arma data_;
            protected ArmData(UserData.Arma data) : base(data) { this.data_ = data; }
            public override long ResAmount
            {
                get { return ResSetting.Gold; }
            }
            public override long ResLimit
            {
                get { return ResSetting.GoldMax; }
            }
            public override IObservable<BaseWithLvData> callWebAPI(int lv, long exp)
            {
                // Emits the target data unchanged; WepData and EquData call this after handling
                // their own response, so their chains pass the same data on.
                return Observable.Return(data);
            }
            public override bool forceSetData(int lv, long exp)
            {
                var before = data_.LvData;
                before.resetParam(psvSkill: resultPsvSkills_);
                data_.setBaseParamFromLevel(data_.Id, lv, data_.LvData.UpgCnt, exp, before.PsvSkills, before.Quality);
                return true;
            }
            public override int SubmitIconIdx
            {
                get { return 1; }
            }
        }
        sealed class WepData : ArmData
        {
            readonly UserData.Wep data_;
            public WepData(UserData.Wep data) : base(data) { this.data_ = data; }
            public override long getLvUpCost(int lv)
            {
                var rarity = Singleton<CatalogTableAccessor>.Instance.get(data_.Id).rarity;
                var enhanceCostScale = Singleton<Weapon_BaseTableAccessor>.Instance.getEnhanceCostScale(this.data.Id);
                // The table cost times the item's cost scale is rounded down: a product of 130 ×
                // 1.25 = 162.5 gives a cost of 162.
                return (long)Math.Floor((double)(Singleton<Weapon_CostTableAccessor>.Instance.getCost(rarity, lv) * enhanceCostScale));
            }
            public override IObservable<BaseWithLvData> callWebAPI(int lv, long exp)
            {
                var param = new System.Collections.Generic.Dictionary<string, object>();
                param.Add("weapon_number", data_.UniqueId);
                // The weapon is identified by its unique instance number rather than Id, and the
                // cost is paid in gold.
                param.Add("gold", getTotalReqRes(lv) + exp);

                return WebApi.Caller.api_armament_enhance(param)
                    .SelectMany((Api_Armament_Decoder r) =>
                    {
                        UserStatus.Instance.updateUserParams(r.Result.Inventory2, r.Result.After.Resource, null);
                        resultPsvSkills_ = r.Result.After.Weapon.PassiveSkills.Select(StrId.cnv).ToArray();
                        return base.callWebAPI(lv, exp);
                    });
            }
        }
        sealed class EquData : ArmData
        {
            readonly UserData.Equip data_;
            public EquData(UserData.Equip data) : base(data) { this.data_ = data; }
            public override long getLvUpCost(int lv)
            {
                var rarity = Singleton<CatalogTableAccessor>.Instance.get(data_.Id).rarity;
                var enhanceCostScale = Singleton<Equipment_BaseTableAccessor>.Instance.getEnhanceCostScale(this.data.Id);
                return (long)Math.Floor((double)(Singleton<Equipment_CostTableAccessor>.Instance.getCost(rarity, lv) * enhanceCostScale));
            }
            public override IObservable<BaseWithLvData> callWebAPI(int lv, long exp)
            {
                var param = new System.Collections.Generic.Dictionary<string, object>();
                // As with weapons, the unique instance number identifies the item and gold is
                // spent.
                param.Add("equipment_number", data_.UniqueId);
                param.Add("gold", getTotalReqRes(lv) + exp);

                return WebApi.Caller.api_armament_enhance(param)
                    .SelectMany((Api_Armament_Decoder r) =>
                    {
                        UserStatus.Instance.updateUserParams(r.Result.Inventory2, r.Result.After.Resource, null);
                        resultPsvSkills_ = r.Result.After.Equipment.PassiveSkills.Select(StrId.cnv).ToArray();
                        return base.callWebAPI(lv, exp);
                    });
            }
        }

        /// <summary>
        /// @brief 表示初期化を行います
        /// </summary>
        /// <param name="texMngr">テクスチャ管理クラス</param>
        /// <param name="data">支援殿対象データ</param>
        /// <param name="onSubmit">レベルアップ後呼ばれる処理</param>
        /// <param name="parent">開放ボタンが押された時の表示位置と親</param>
        public static void create(ManagerRoot texMngr, UserData.Wep data, Action onSubmit, RectTransform parent = null, bool isToRemodel = false, Action toRemodel = null)
        {
            // Each public overload wraps its target in the matching TgtData subclass and shares
            // the private create.
            create(texMngr, new WepData(data), onSubmit, parent, isToRemodel, toRemodel);
        }
        /// <summary>
        /// @brief 表示初期化を行います
        /// </summary>
        /// <param name="texMngr">テクスチャ管理クラス</param>
        /// <param name="data">支援殿対象データ</param>
        /// <param name="onSubmit">レベルアップ後呼ばれる処理</param>
        /// <param name="parent">開放ボタンが押された時の表示位置と親</param>
        public static void create(ManagerRoot texMngr, UserData.Equip data, Action onSubmit, RectTransform parent = null, bool isToRemodel = false, Action toRemodel = null)
        {
            create(texMngr, new EquData(data), onSubmit, parent, isToRemodel, toRemodel);
        }
        /// <summary>
        /// @brief 表示初期化を行います
        /// </summary>
        /// <param name="texMngr">テクスチャ管理クラス</param>
        /// <param name="data">対象データ</param>
        /// <param name="onSubmit">レベルアップ後呼ばれる処理</param>
        public static void create(ManagerRoot texMngr, UserData.Chara data, Action onSubmit, RectTransform parent = null)
        {
            // Characters have no remodel option, so isToRemodel and toRemodel keep their defaults.
            create(texMngr, new ChaData(data), onSubmit, parent);
        }


        /// <summary>
        /// @brief 表示初期化を行います
        /// </summary>
        /// <param name="texMngr">テクスチャ管理クラス</param>
        /// <param name="data">対象データ</param>
        /// <param name="onSubmit">レベルアップ後呼ばれる処理</param>
        /// <param name="parent">開放ボタンが押された時の表示位置と親</param>
        static private void create(ManagerRoot texMngr, TgtData tgtData, Action onSubmit, RectTransform parent = null, bool isToRemodel = false, Action toRemodel = null)
        {
            var sizeDelta = new Vector2(678.3f, 981.6f);
            // Opens under parent, or under the frame page's window root when parent is null. Once
            // the window body exists, the last callback casts it to LvUpWin and runs setup with
            // the same arguments.
            SimpleWindow.create(
                parent ?? global::Pages.FramePageController.WindowRoot,
                "LvUpWindow",
                sizeDelta,
                global::Sub.UI.SimpleWindow.FadingObject.FadeInAnim.ZoomOut1,
                global::Sub.UI.SimpleWindow.FadingObject.FadeOutAnim.ZoomOut1,
                (a) => { a.close(false); }, false, false,
                ret => { ((LvUpWin)ret).setup(texMngr, tgtData, onSubmit, parent, isToRemodel, toRemodel); });
        }
        /// <summary>
        /// @brief 表示初期化を行います
        /// </summary>
        /// <param name="texManager">テキスチャを管理するマネージャー</param>
        /// <param name="tgtData">対象データ</param>
        /// <param name="onSubmit">レベルアップ後呼ばれる処理</param>
        void setup(ManagerRoot texManager, TgtData tgtData, Action onSubmit, RectTransform parent = null, bool isToRemodel = false, Action toRemodel = null)
        {
            var definesTbl = Singleton<DefinesTableAccessor>.Instance;
            var userStatus = UserStatus.Instance;
            var msgTbl = Singleton<MessageTableAccessor>.Instance;

            tgt_ = tgtData;
            // The selector starts one level above the current one, which is the smallest level a
            // submit can reach.
            nextLv_ = tgt_.Lv + 1;

            // A fresh param view is made for each window and placed under prmViewRoot_, keeping
            // its local layout because worldPositionStays is false.
            prmView_ = Instantiate(prmViewPrefab_);
            prmView_.rectTransform.SetParent(prmViewRoot_, false);
            prmView_.setup(texManager, ParamView.ViewType.Delta, false);

            nextLvDBtn_.onProcess = () => { nextLv_ -= 1; };
            nextLvUBtn_.onProcess = () => { nextLv_ += 1; };
            // Down is enabled only while nextLv_ is above Lv + 1, so the selector never drops
            // below one level up.
            nextLvDBtn_.updateIntera = () => { return tgt_.Lv + 1 < nextLv_; };
            // Up is enabled only while nextLv_ is below MaxLv and the next step fits the owned
            // amount that Update last wrote. E.g. Lv 10, MaxLv 12, nextLv_ 11: up needs
            // getTotalReqRes(12) within the owned amount, and once nextLv_ is 12 it turns off.
            nextLvUBtn_.updateIntera = () => { return nextLv_ != tgt_.MaxLv && tgt_.getTotalReqRes(nextLv_ + 1) <= haveResLbl_.Value.Value; };

            nextLvLbl_.setup(tgt_.MaxLv);
            // The resource icon mode follows whether the target is a character.
            resIcon_.reset(tgtData.data is UserData.Chara ? Handler.Mode.LvUp_Chara : Handler.Mode.LvUp_Arm);
                
            closeBtn_.onClick.AddListener(() => { this.close(null, false); });
            for( int i = 0; i < submitIcon_.Length; ++i )
            {
                submitIcon_[i].SetActive( i == tgt_.SubmitIconIdx );
            }
            bool isSubmit = false;
            submitBtn_.onClick.AddListener(() =>
            {
                //素材が0の場合は何もしない（レベルアップしない）
                if (tgt_.ResAmount == 0) {
                    return;
                }

                // レベルアップ実行中に操作できないようにする
                if (isSubmit == true) {
                    return;
                }
                isSubmit = true;

                // Affordability is checked again here against the current amount, separately from
                // the button's interactable state.
                bool isLimit = tgt_.ResAmount < tgt_.getTotalReqRes(nextLv_);
                if (isLimit)
                {
                    return;
                }

                var dstLv = nextLv_;
                // Experience after the level-up is sent as 0, so the amount paid is exactly
                // getTotalReqRes(dstLv).
                long dstExp = 0;

                // The before values are captured ahead of forceSetData overwriting the target, so
                // the result window can show the change.
                long    srcRes          = tgt_.ResAmount;
                int     srcLv           = tgt_.Lv;
                uint[]  srcPsvSkills    = tgt_.PsvSkills;

                IDisposable apiHandle = null;
                Strengthen efc = null;

                // The connecting indicator runs until the server response arrives.
                var handle = LoadingEffect.play(LoadingEffect.Type.Connecting);

                apiHandle = tgt_.callWebAPI(dstLv, dstExp)
                    .SelectMany((UserData.BaseWithLvData _) =>
                    {
                        handle.Dispose();
                        handle = null;

                        // Local data moves to dstLv only after the server call has answered; the
                        // response handler in callWebAPI has already stored resultPsvSkills_.
                        tgt_.forceSetData(dstLv, dstExp);

                        if (lvUpPrefab_ == null)
                        {
                            // Without an effect prefab, a single null is emitted so the subscriber
                            // finishes at once.
                            return Observable.Return<UserData.BaseWithLvData>(null);
                        }
                        // 演出
                        efc = Instantiate<Strengthen>(lvUpPrefab_, parent ?? global::Pages.FramePageController.WindowRoot);
                        if (tgt_.data is UserData.Chara)
                        {
                            global::Sound.Player.playSE("chr_growup_viewing_icons");
                        }
                        else
                        {
                            global::Sound.Player.playSE("gear_growup_viewing_icons");
                        }
                        // Completion now waits on the effect's own observable.
                        return efc.create(texManager, tgt_.data);
                    })
                    .Subscribe((UserData.BaseWithLvData _) =>
                    {
                        // Null-conditional because apiHandle is assigned only when Subscribe
                        // returns, which comes after this runs if the chain emits during
                        // Subscribe.
                        apiHandle?.Dispose();
                        apiHandle = null;

                        // 演出を終了させる
                        Destroy(efc?.gameObject);
                        efc = null;

                        // The caller is notified, this window closes, then the result window opens
                        // with the before values and the target's updated data.
                        onSubmit?.Invoke();
                        close(null, true);
                        LvUpResultWin.create(texManager, tgt_.data, srcRes, srcLv, tgt_.data.LvData.Quality, srcPsvSkills, parent ?? global::Pages.FramePageController.WindowRoot, "LVUPUPG_WIN_MSG_LVUPWIN_RSLT_TTL",
                            null,isToRemodel, toRemodel
                        );
                    }).AddTo(this.gameObject);
            });
        }
        private void Update()
        {
            var definesTbl = Singleton<DefinesTableAccessor>.Instance;
            var deltaT = Timer.Statics.fixedDeltaT(2);

            // The owned amount is written every frame, and the up button's check reads it back.
            haveResLbl_.setValue(tgt_.ResAmount);
            var maxLvFlg = tgt_.Lv == tgt_.MaxLv;
            maxLvRoot_.SetActive(maxLvFlg);
            nonMaxLvRoot_.SetActive(!maxLvFlg);
            // 最大レベルの場合表示を切り替える
            if (maxLvFlg)
            {
                // At max level nothing can be spent, so the requirement shows 0 and submit is
                // disabled.
                reqResLbl_.setValue(0);
                submitBtn_.interactable = false;
                prmView_.refresh(tgt_.data, tgt_.Lv, 0, tgt_.data.LvData.Quality);
            }
            else
            {
                nextLvLbl_.update(deltaT, nextLv_);
                // The preview compares the current level with nextLv_, keeping the same upgrade
                // count and quality on both sides.
                prmView_.refresh(tgt_.data, tgt_.Lv, tgt_.data.LvData.UpgCnt, nextLv_, tgt_.data.LvData.UpgCnt, tgt_.data.LvData.Quality, tgt_.data.LvData.Quality);
                var reqRes = tgt_.getTotalReqRes(nextLv_);
                reqResLbl_.setValue(reqRes);
                // E.g. with 200 owned and reqRes 210, both labels use resColInvalid_ and submit is
                // disabled; at 210 or more, both labels return to resColNormal_.
                reqResLbl_.color = (tgt_.ResAmount >= reqRes) ? resColNormal_ : resColInvalid_;
                haveResLbl_.color = (tgt_.ResAmount >= reqRes) ? resColNormal_ : resColInvalid_;
                submitBtn_.interactable = reqRes <= tgt_.ResAmount;
            }
        }

        private void OnDestroy()
        {
        }
    }
}
}
