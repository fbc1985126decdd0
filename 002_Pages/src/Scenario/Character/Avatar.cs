/*
 * Main scenario character whose model an AvatarBuilder builds from a character base ID, a costume,
 * attachment hashes and a set of animation states. Callers fill the animation-state and attachment
 * sets, plus the tops and bottoms IDs for custom home modes, before create, since create reads
 * them when it builds the load. The stream create returns places the model under the given node
 * for each loaded value, and addAnimStateLoading later loads states added afterwards. deactivate,
 * release and destroy tear down progressively more: load handles only, then the model as well,
 * then the builder and the collected sets.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

using Common.Avatar;
using AvatarBuilder = Common.Avatar.AvatarBuilder;

using UniRx;

namespace Scenario.Character
{
    // メインキャラ
    public class Avatar : Base
    {
        /// <summary>
        /// 生成フラグ
        /// </summary>
        [Flags]
        public enum Attribute
        {
            /// <summary>
            /// Flags combine with bitwise OR; None (0) means no flag is set.
            /// </summary>
            None                          = 0,
            // スキップしても消えないアバター
            NoSkip                        = 1 << 0,
        }

        private string topsId_;         // 上衣装
        private string btmsId_;         // 下衣装
        /// <summary>
        /// A set, so adding a state twice keeps one copy; the order AnimState returns follows the
        /// set's enumeration.
        /// </summary>
        private HashSet<string> animState_ = new HashSet<string>();
        private List<uint> attachmentList_ = new List<uint>();

        /// <summary>
        /// メインキャラ種別属性
        /// </summary>
        private Attribute attribute_;

        /// <summary>
        /// キャラベースID
        /// </summary>
        public uint CharaBaseId { get; private set; }

        /// <summary>
        /// 衣装ID
        /// </summary>
        public uint CostumeId { get; private set; }

        /// <summary>
        /// 読み込まれてるビルダー
        /// </summary>
        public AvatarBuilder AvatarBuilder { get; private set; }

        /// <summary>
        /// セットアップされているか
        /// </summary>
        public bool IsSetuped { get { return null != AvatarBuilder; } }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="charaBaseId"></param>
        /// <param name="costumeId"></param>
        /// <param name="nodeId"></param>
        /// <param name="defaultActive">初期表示状態</param>
        /// <param name="defaultAlpha">初期表示アルファ</param>
        /// <returns></returns>
        public IObservable<Unit> create(uint charaBaseId, uint costumeId, uint nodeId, GameObject node, bool defaultActive = true, float defaultAlpha = 1.0f,
            AliceAvatar.ModelMode modelMode = AliceAvatar.ModelMode.Home, bool addPhysCol = false)
        {
            // ビルダーがない場合は生成する
            if ( !IsSetuped )
            {
                // An existing builder is kept, so a later create loads into the same builder.
                AvatarBuilder = new AvatarBuilder();
            }

            // キャラベース衣装設定
            CharaBaseId = charaBaseId;

            // 衣装
            CostumeId = costumeId;

            // ノードと位置
            NodeId = nodeId;

            // 読み込み
            int _costumeNum = Costume_BaseTableAccessor.Instance.getCostumeNumber(costumeId);
            var acsTbl = Accessory_BaseTableAccessor.Instance;

            // DLC(アクトレス)
            var key = ActressTableAccessor.Instance.getKeyFromHash(Chara_BaseTableAccessor.Instance.getActressId(charaBaseId));
            // Built for every mode, but in the custom home modes the stream below takes its place
            // and this one is not the one returned.
            var loadStrm = AvatarBuilder.load(
                key,
                charaBaseId,
                _costumeNum,
                AttachmentList.Select( a => acsTbl.getKeyFromHash(a)).ToArray(),
                AnimState,
                 addPhysCol, true);

            // 逆輸入
            if (isCustomHome(modelMode))
            {
                // Uses the stored tops and bottoms IDs, which are null unless setEquipmentTops and
                // setEquipmentBtms ran first.
                loadStrm = AvatarBuilder.load(charaBaseId,
                    Costume_BaseTableAccessor.Instance.getId(costumeId),
                    topsId_,
                    btmsId_,
                    AttachmentList.Select(a => acsTbl.getKeyFromHash(a)).ToArray(),
                    modelMode,
                    AnimState,
                    addPhysCol);
            }
            // Loading starts on each subscription; the stream sends one value per loaded model and
            // completes when the load does (the players wait for that).
            return Observable.Create<Unit>( (IObserver<Unit> obs) => {

                // 配置とレイヤーを設定
                return loadStrm.Subscribe( (GameObject loadObj) => {

                    // 設定
                    AvatarBuilder.AvatarProvider.transform.localPosition = Vector3.zero;
                    AvatarBuilder.AvatarProvider.transform.localRotation = Quaternion.identity;
                    // Starts the first collected state; which one that is follows the HashSet's
                    // enumeration order.
                    AvatarBuilder.AvatarProvider.playAnimation(AnimState.FirstOrDefault());
                    // The local pose is zeroed first, and SetParent with false keeps that zeroed
                    // local pose under the node.
                    AvatarBuilder.AvatarProvider.transform.SetParent(node.transform, false);
                    global::Util.ChangeLayer( AvatarBuilder.AvatarProvider.gameObject, node.layer );

                    // 輪郭線
                    AvatarBuilder.AvatarProvider.setOutLineWidth(1.2f);
                    // Outline colour from 0 to 255 components divided by 255: 54/255 ≈ 0.212,
                    // 36/255 ≈ 0.141, 28/255 ≈ 0.110.
                    AvatarBuilder.AvatarProvider.setLineColor(new Color(54.0f / 255.0f, 36.0f / 255.0f, 28.0f / 255.0f));

                    // 透明度を設定
                    AvatarBuilder.AvatarProvider.setAvatarAlpha( defaultAlpha );
                    AvatarBuilder.setVisible( defaultActive, true, true );

                    // アクティブ設定
                    IsActive = true;
                    // Emits once per loaded object, and errors and completion pass straight
                    // through to the subscriber.
                    obs.OnNext(Unit.Default);
                }, obs.OnError, obs.OnCompleted );
            } );
        }

        /// <summary>
        /// アニメーションステートを追加で読み込む
        /// </summary>
        public void addAnimStateLoading()
        {
            // With no builder nothing has been loaded, so there is nothing to add states to.
            if (AvatarBuilder == null)
            {
                return;
            }
            // A previous additional load that is still running is disposed first, so addAnimDisp
            // only ever holds the latest one.
            addAnimDisp?.Dispose();
            addAnimDisp = null;
            // 親入れ子構造
            SingleAssignmentDisposable dispoise = new SingleAssignmentDisposable();
            addAnimDisp = dispoise;

            // The composite holds the load subscription, the outer disposable itself and a
            // callback clearing addAnimDisp; disposing the outer one, on completion or from
            // outside, disposes all three.
            dispoise.Disposable = new CompositeDisposable(
                AvatarBuilder.addNewAnimation(AnimState).Subscribe(_ => {}, () => {
                    dispoise.Dispose();
                }),
                dispoise,
                Disposable.Create(() => {
                    // When a newer call disposes this load, this runs before the new handle is
                    // stored, so it does not clear the new one.
                    addAnimDisp = null;
                })
                );
        }
        public IDisposable addAnimDisp { get; private set; }

        /// <summary>
        /// すでに装着しているかの確認
        /// </summary>
        /// <param name="charaBaseId"></param>
        /// <param name="costumeId"></param>
        /// <param name="attachment"></param>
        /// <returns></returns>
        public bool isSameness(uint charaBaseId, uint costumeId, uint[] attachment)
        {
            // AttachmentList returns a copy, so sorting it leaves attachmentList_ in its order,
            // while the caller's attachment array is sorted in place.
            var attList = AttachmentList;

            // Arrays match as multisets: {3,1} equals {1,3} after sorting, {1,1} does not equal
            // {1,3}, and a null attachment array throws here.
            bool isSameAttachment = (attList.Length == attachment.Length);
            if (isSameAttachment)
            {
                Array.Sort(attList);
                Array.Sort(attachment);

                isSameAttachment = attList.SequenceEqual(attachment);
            }

            if (CharaBaseId == charaBaseId &&
                CostumeId == costumeId )
            {
                // True only when character, costume and attachments all match.
                if( isSameAttachment ) return true;
            }

            return false;
        }

        /// <summary>
        /// アニメーションステートを追加
        /// </summary>
        /// <param name="animState"></param>
        public void addAnimState(string animState)
        {
            animState_.Add(animState);
        }

        /// <summary>
        /// アニメステートをクリア
        /// </summary>
        public void clearAnimState()
        {
            animState_.Clear();
        }

        public string[] AnimState
        {
            get
            {
                // Each read builds a new array, so callers cannot change the stored set through
                // it.
                return animState_.ToArray();
            }
        }

        /// <summary>
        /// 付帯リストを追加
        /// </summary>
        /// <param name="attachment"></param>
        public void addAttachmentList(uint attachment)
        {
            attachmentList_.Add(attachment);
        }

        /// <summary>
        /// 付帯リストをクリア
        /// </summary>
        public void clearAttachmentList()
        {
            attachmentList_.Clear();
        }

        public uint[] AttachmentList
        {
            get
            {
                // Each read returns a new copy of the list.
                return attachmentList_.ToArray();
            }
        }

        /// <summary>
        /// 上衣装を設定
        /// </summary>
        /// <param name="id"></param>
        public void setEquipmentTops(string id)
        {
            topsId_ = id;
        }

        /// <summary>
        /// 下衣装を設定
        /// </summary>
        /// <param name="id"></param>
        public void setEquipmentBtms(string id)
        {
            btmsId_ = id;
        }

        /// <summary>
        /// 解放
        /// </summary>
        public void releaseAvatar()
        {
            IsActive = false;
            // The builder object is kept, so IsSetuped stays true and a later create reuses it.
            AvatarBuilder?.releaseAvatar();
        }

        //----------------------------------------------------------------

        /// <summary>
        /// 管理から外れるときに呼ばれる
        /// 
        /// 読み込み系の破棄処理だけ呼ぶ
        /// </summary>
        public void deactivate()
        {
            // The model and builder stay in place; only the load handles are disposed and set to
            // null.
            IsActive = false;
            addAnimDisp?.Dispose();
            addAnimDisp = null;
            dispose?.Dispose();
            dispose = null;
        }

        /// <summary>
        /// アバターと読み込みを解放
        /// </summary>
        public void release()
        {
            // Unlike deactivate, the disposed handles are left in their properties rather than set
            // to null.
            addAnimDisp?.Dispose();
            releaseAvatar();
            dispose?.Dispose();
        }

        /// <summary>
        /// 完全に解放する
        /// </summary>
        public void destroy()
        {
            IsActive = false;
			animState_.Clear();
            attachmentList_.Clear();
            addAnimDisp?.Dispose();
            addAnimDisp = null;
            dispose?.Dispose();
            dispose = null;
            // The builder property is not cleared, so IsSetuped still reports true after destroy.
            AvatarBuilder?.Dispose();
        }

        /// <summary>
        /// モード設定
        /// </summary>
        /// <param name="attribute"></param>
        /// <param name="enabled"></param>
        public void setAttribute(Attribute attribute, bool enabled)
        {
            if (enabled)
            {
                attribute_ |= attribute;
            }
            else
            {
                // AND with the complement clears only the given bits and leaves the other flags as
                // they were.
                attribute_ &= ~attribute;
            }
        }

        /// <summary>
        /// モードチェック
        /// </summary>
        /// <param name="attribute"></param>
        /// <returns></returns>
        public bool isAttribute(Attribute attribute)
        {
            // With no flags stored the answer is false for any query, including None.
            if (attribute_ == 0)
            {
                return false;
            }

            // True when the stored flags add no bit beyond the query: stored NoSkip with query
            // NoSkip gives NoSkip == NoSkip, true; query None gives None == NoSkip, false.
            return attribute == (attribute_ | attribute);
        }

        /// <summary>
        /// 装飾品設定
        /// </summary>
        public void setDynamicAccessory(Scenario.DynamicAccessory.Root root)
        {
            // These accessory calls use null-conditional access, so before a model is loaded they
            // do nothing.
            AvatarBuilder?.AvatarProvider?.setDynamicAccessory(root);
        }

        /// <summary>
        /// 装飾品を装着させる
        /// </summary>
        /// <param name="idx"></param>
        public void attachDynamicAccessory(Int32 idx, String dynamicAccessoryId )
        {
            AvatarBuilder?.AvatarProvider?.DynamicAccessoryCtrl?.setAttachment(idx, dynamicAccessoryId);
        }

        /// <summary>
        /// 装飾品を外す
        /// </summary>
        public void removeDynamicAccessory()
        {
            AvatarBuilder?.AvatarProvider?.DynamicAccessoryCtrl?.resetAttachment();
        }

        /// <summary>
        /// 装飾品をアポートさせる
        /// </summary>
        /// <param name="idx"></param>
        public void aportDynamicAccessory( Int32 idx )
        {
            AvatarBuilder?.AvatarProvider?.DynamicAccessoryCtrl?.apport(idx);
        }

        /// <summary>
        /// 装飾品をアスポートさせる
        /// </summary>
        /// <param name="idx"></param>
        public void asportDynamicAccessory(Int32 idx)
        {
            AvatarBuilder?.AvatarProvider?.DynamicAccessoryCtrl?.asport(idx);
        }

        /// <summary>
        /// 装飾品に指定されたアクションを行わせる
        /// </summary>
        /// <param name="action"></param>
        public void actionDynamicAccessory(Int32 idx, Int32 action)
        {
            AvatarBuilder?.AvatarProvider?.DynamicAccessoryCtrl?.action(idx, action);
        }

        private bool isCustomHome(AliceAvatar.ModelMode modelMode)
        {
            // Only these four custom home modes take the tops-and-bottoms load path in create.
            switch (modelMode)
            {
                case AliceAvatar.ModelMode.Custom_Home1:
                case AliceAvatar.ModelMode.Custom_Home2:
                case AliceAvatar.ModelMode.Custom_Home3:
                case AliceAvatar.ModelMode.Custom_Home4:
                    return true;
                default:
                    return false;
            }
        }
    }
}
