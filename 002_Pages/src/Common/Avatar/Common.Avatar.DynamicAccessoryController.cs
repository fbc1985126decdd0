/*
 * Manages accessories that can be spawned at numbered slots on an avatar. setAttachment records
 * which accessory belongs to each slot as a CRC32 hash of its ID. apport allocates a body instance
 * from the root at a child transform named by the accessory table, asport frees it, and action
 * forwards an action index to it. Animation clip events reach the controller by function name:
 * callAnimEvent hashes the name, looks it up among the handlers registered in setup, and passes on
 * a colon-separated integer parameter. setup must run before the other methods do anything, and
 * setRoot before apport or asport. Alpha and ambient colour are remembered and applied to every
 * instance spawned later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace Common.Avatar
{
    public class DynamicAccessoryController : MonoBehaviourEx
    {
        AliceAvatar avatar_;
        Scenario.DynamicAccessory.Root root_;
        /// <summary>
        /// Slot index to the CRC32 hash of the accessory ID; 0 marks a slot that was explicitly set
        /// to nothing.
        /// </summary>
        Dictionary<int, uint> attachList_;
        /// <summary>
        /// Slot index to the body instance currently allocated from root_ for that slot; only
        /// apport adds entries.
        /// </summary>
        Dictionary<int, Scenario.DynamicAccessory.BodyBase> useBodyList_;
        /// <summary>
        /// CRC32 hash of an animation event function name to its handler; events whose names hash
        /// to no key here are ignored by callAnimEvent.
        /// </summary>
        Dictionary<uint, Action<string>> requiredEventList_;
        float alpha_ = 1; // 透過率.
        UnityEngine.Color ambientColor_ = UnityEngine.Color.white;  // 環境光の色.

        public Dictionary<int, uint> AttachList { get { return attachList_; } }
        /// <summary>
        /// Builds a new dictionary on every read, passing each nonzero hash to the table accessor's
        /// getId and mapping empty slots to null.
        /// </summary>
        public Dictionary<int, string> AttachStrList { get { return attachList_.ToDictionary(a => a.Key, a => a.Value == 0 ? null : Singleton<Dynamic_AccessoryTableAccessor>.Instance.getId(a.Value)); } }

        /// <summary>
        /// Replaces all three collections with new empty ones; most public methods return early
        /// while these are still null.
        /// </summary>
        public void setup(AliceAvatar avatar)
        {
            avatar_ = avatar;
            attachList_ = new Dictionary<int, uint>();
            requiredEventList_ = new Dictionary<uint, Action<string>>();
            useBodyList_ = new Dictionary<int, Scenario.DynamicAccessory.BodyBase>();

            //アニメーションイベントにから強制実行したいイベントを登録.
            requiredEventList_[PMath.CRC32.compute
            (
                "onDynamicAccessoryForceApport"
            )] = onDynamicAccessoryForceApport;
            requiredEventList_[PMath.CRC32.compute
            (
                "onDynamicAccessoryForceAsport"
            )] = onDynamicAccessoryForceAsport;
            requiredEventList_[PMath.CRC32.compute
            (
                "onDynamicAccessoryForceAction"
            )] = onDynamicAccessoryForceAction;
        }

        /// <summary>
        /// Returns each live instance to root_ under its accessory hash, then drops every
        /// reference, so setup and setRoot are needed again before reuse.
        /// </summary>
        public void clear()
        {
            if (null != root_ && null != useBodyList_) {
                var enumerator = useBodyList_.GetEnumerator();
                while (enumerator.MoveNext()) {
                    root_.free(enumerator.Current.Value.DynamicAccessoryId, useBodyList_[enumerator.Current.Key]);
                }
            }

            avatar_ = null;
            attachList_ = null;
            requiredEventList_ = null;
            useBodyList_ = null;
            root_ = null;
        }

        /// <summary>
        /// Frees instances like clear but keeps the controller usable; attachList_ is cleared
        /// without a null check, so setup must have run.
        /// </summary>
        public void removeAll()
        {
            if (null != root_ && null != useBodyList_) {
                var enumerator = useBodyList_.GetEnumerator();
                while (enumerator.MoveNext()) {
                    root_.free(enumerator.Current.Value.DynamicAccessoryId, useBodyList_[enumerator.Current.Key]);
                }
            }
            // requiredEventList_ is kept, so later animation events still spawn and act on
            // accessories.
            attachList_.Clear();
            useBodyList_.Clear();
        }

        public void setRoot(Scenario.DynamicAccessory.Root root)
        {
            root_ = root;
        }

        /// <summary>
        /// 動的アクセサリ情報紐付
        /// </summary>
        public void setAttachment(int idx, string dynamicAccessoryId)
        {
            // Negative slots and calls made before setup are ignored. A null or empty ID stores 0,
            // which apport treats as a request to remove that slot's accessory.
            if (idx < 0)
            {
                return;
            }
            if (null == attachList_)
            {
                return;
            }
            if (string.IsNullOrEmpty(dynamicAccessoryId))
            {
                attachList_[idx] = 0;
                return;
            }
            // Only the hash is kept, and apport compares it directly with an instance's
            // DynamicAccessoryId.
            attachList_[idx] = PMath.CRC32.compute(dynamicAccessoryId);
        }
        public void resetAttachment()
        {
            if (null == attachList_)
            {
                return;
            }

            // Clears the mapping only; instances already spawned remain in useBodyList_ until
            // asport, removeAll or clear.
            attachList_.Clear();
        }

        /// <summary>
        /// アバターのアルファを設定.
        /// </summary>
        public void setAlpha(float alpha)
        {
            // Stored so that instances spawned later by apport, or touched by action, get the same
            // alpha.
            alpha_ = alpha;
            var enumerator = useBodyList_.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Value.setAlpha(alpha);
            }
        }

        /// <summary>
        /// アバターの環境光のカラーを設定.
        /// </summary>
        public void setAmbientColor(UnityEngine.Color ambientColor)
        {
            // Stored for the same reason as alpha_, then pushed to every live instance.
            ambientColor_ = ambientColor;
            var enumerator = useBodyList_.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Value.setAmbientColor(ambientColor);
            }
        }

        /// <summary>
        /// アニメーション終了時のアニメーションイベントを呼ぶ
        /// </summary>
        public void tryCallAnimEventOut(float transitionDuration = 0.0f)
        {
            // Fires events that lie after the point the animation has reached, so leaving a state
            // early still runs them. With a 2 s clip, normalized time 0.25 and a
            // transitionDuration of 0.25, the scaled time is 1.0 s: an event at 1.5 s fires after
            // a 0.5 s delay, while one at 0.8 s is skipped.
            if (null == avatar_) { return; }

            bool isHardChange = transitionDuration <= 0.0f;

            var nowInfo = avatar_.Anim.GetCurrentAnimatorStateInfo(0);
            var nextInfo = avatar_.Anim.GetNextAnimatorStateInfo(0);

            var nowStateTime = nowInfo.normalizedTime;
            // A nonzero hash means a transition is in progress, and the destination state's time
            // is used instead.
            if (nextInfo.shortNameHash != 0)
            {
                nowStateTime = nextInfo.normalizedTime;
            }

            nowStateTime += transitionDuration;

            var clipInfoArray = avatar_.Anim.GetCurrentAnimatorClipInfo(0);
            var nextClipInfoArray = avatar_.Anim.GetNextAnimatorClipInfo(0);
            // Clip lists also prefer the destination state, and only the first clip is examined.
            if (0 < nextClipInfoArray.Length)
            {
                clipInfoArray = nextClipInfoArray;
            }
            if (null == clipInfoArray || 0 == (clipInfoArray?.Length ?? 0))
            {
                return;
            }
            var animClip = clipInfoArray[0].clip;

            //0..1はloopの場合ほぼ無限.

            //1.0を越えた所でアニメーション終了とする.
            var nowStateTimeScaled = animClip.length * nowStateTime;
            // When the normalized time is above 1, the scaled time passes every event time and
            // nothing fires.
            foreach (var animEvent in animClip.events)
            {
                //+ハード
                if (nowStateTimeScaled < animEvent.time)
                {
                    callAnimEvent(
                        isHardChange ? 0.0f : animClip.length * transitionDuration,
                        animEvent.functionName,
                        animEvent.stringParameter);
                }
            }
        }
        /// <summary>
        /// アニメーション開始時のアニメーションイベント呼ぶ
        /// </summary>
        public void tryCallAnimEventIn(float normalizedTime)
        {
            // Fires, without delay, each registered event lying before the given point, so a state
            // started partway through still gets its earlier events. A 2 s clip at normalizedTime
            // 0.5 gives 1.0 s, which runs an event at 0.3 s. A time of 0 or below fires nothing.
            if (null == avatar_) { return; }

            if (normalizedTime <= 0.0f)
            {
                return;
            }

            var clipInfoArray = avatar_.Anim.GetCurrentAnimatorClipInfo(0);
            var nextClipInfoArray = avatar_.Anim.GetNextAnimatorClipInfo(0);
            if (0 < nextClipInfoArray.Length)
            {
                clipInfoArray = nextClipInfoArray;
            }
            if (null == clipInfoArray || 0 == (clipInfoArray?.Length ?? 0))
            {
                return;
            }
            var animClip = clipInfoArray[0].clip;


            //0..1はloopの場合ほぼ無限.

            //1.0を越えた所でアニメーション終了とする.
            var nowStateTimeScaled = animClip.length * normalizedTime;
            foreach (var animEvent in animClip.events)
            {
                //+ハード
                if (animEvent.time < nowStateTimeScaled)
                {
                    callAnimEvent(
                        0.0f,
                        animEvent.functionName,
                        animEvent.stringParameter);
                }
            }
        }

        /// <summary>
        /// 動的アクセサリのスポーン.
        /// </summary>
        public void apport(int attachIdx)
        {
            // Needs setRoot and setup to have run; negative slots are ignored.
            if (null == root_)
            {
                return;
            }
            if (null == avatar_)
            {
                return;
            }
            if (null == useBodyList_)
            {
                return;
            }

            if (attachIdx < 0)
            {
                return;
            }

            // getAttachId yields 0 for both unmapped and emptied slots, and in either case the
            // slot is despawned instead.
            var attachId = getAttachId(attachIdx);
            if (0 == attachId)
            {
                asport(attachIdx);
                return;
            }

            // An instance with the same hash stays as it is, so a repeated apport for a slot
            // changes nothing.
            if (useBodyList_.TryGetValue(attachIdx, out Scenario.DynamicAccessory.BodyBase instance))
            {
                if (instance.DynamicAccessoryId == attachId)
                {
                    //同一ならそのままにしておく.
                    return;
                }

                //異なるならアセット削除.
                asport(attachIdx);
            }

            var tableAccessor = Singleton<Dynamic_AccessoryTableAccessor>.Instance;

            // alloc receives the hash and the avatar's child transform named by the table. A null
            // result leaves the slot empty, and a differing earlier accessory has already been
            // freed above.
            var newInstance = root_.alloc(attachId, Util.FindChildTrans(avatar_.transform, tableAccessor.getAttachNodeName(attachId)));
            if (null == newInstance)
            {
                return;
            }
            //アセットを保存しておく.
            newInstance.setAlpha(alpha_);
            newInstance.setAmbientColor(ambientColor_);
            // Add cannot collide, because any earlier entry for this slot was removed by asport
            // above.
            useBodyList_.Add(attachIdx, newInstance);
        }

        /// <summary>
        /// 動的アクセサリのデスポーン.
        /// </summary>
        public void asport(int attachIdx)
        {
            // Frees only what useBodyList_ holds for the slot; attachList_ is left untouched, so a
            // later apport can spawn the accessory again.
            if (null == root_)
            {
                return;
            }
            if (null == avatar_)
            {
                return;
            }
            if (null == useBodyList_)
            {
                return;
            }
            if (attachIdx < 0)
            {
                return;
            }

            //既にアクセサリが紐付けられている場合.
            if (useBodyList_.TryGetValue(attachIdx, out Scenario.DynamicAccessory.BodyBase instance))
            {
                //現在ついているのをアセット削除しておく.
                root_.free(instance.DynamicAccessoryId, instance);
                useBodyList_.Remove(attachIdx);
            }
        }

        /// <summary>
        /// 動的アクセサリアクション呼び出し.
        /// </summary>
        public void action(int attachIdx, int actionIdx)
        {
            // Missing state, negative indices or a slot with nothing spawned all return silently.
            if (null == root_)
            {
                return;
            }
            if (null == avatar_)
            {
                return;
            }
            if (null == useBodyList_)
            {
                return;
            }
            if (attachIdx < 0)
            {
                return;
            }
            if (actionIdx < 0)
            {
                return;
            }

            //違うものに着け替えられている.
            if (!useBodyList_.TryGetValue(attachIdx, out Scenario.DynamicAccessory.BodyBase instance))
            {
                return;
            }
            // Alpha and ambient colour are applied again after the action, keeping the instance in
            // line with the controller's current settings whatever the action changed.
            instance.action(actionIdx);
            instance.setAlpha(alpha_);
            instance.setAmbientColor(ambientColor_);
        }

        /// <summary>
        /// Frees all spawned instances together with the component.
        /// </summary>
        void OnDestroy()
        {
            clear();
        }

        uint getAttachId(int idx)
        {
            uint id = 0;
            // On a miss TryGetValue leaves id at 0, the same value as an explicitly empty slot.
            attachList_.TryGetValue(idx, out id);
            return id;
        }

        /// <summary>
        /// アニメーションイベント呼び出し.
        /// </summary>
        void callAnimEvent(float delay, string funcName, string parameter)
        {
            Action<string> func;
            // An unregistered name does nothing. A negative delay is treated as zero and runs the
            // handler immediately. A positive delay runs it from a UniRx timer that stops if the
            // avatar's GameObject is destroyed first, so the handler sees the slot mapping as it
            // is at that later moment.
            if (requiredEventList_.TryGetValue(PMath.CRC32.compute(funcName), out func))
            {
                if (delay < 0.0f)
                {
                    delay = 0.0f;
                }

                if (delay <= 0.0f)
                {
                    func(parameter);
                    return;
                }

                //遅延して処理する.
                UniRx.Observable.Timer(TimeSpan.FromSeconds(delay)).TakeUntilDestroy(avatar_.gameObject).Subscribe(_ =>
                {
                    func(parameter);
                });
            }
        }

        /// <summary>
        /// アニメーションイベントから呼ぶ用.
        /// パラメータに文字列渡せなさそうなので繋げて文字列化して渡す.
        /// プラマイの場合もあるので int[].
        /// </summary>
        int[] convAnimParam2Int(string prm)
        {
            // Splits on ':' and parses each piece as an integer; a single piece that fails,
            // including an empty one, makes the whole result null. For example "2:-1" gives [2,
            // -1], while "2:x" gives null.
            var prmStrs = prm.Split(":");
            var prmInts = new int[prmStrs.Length];
            for (var i = 0; i < prmStrs.Length; ++i)
            {
                if (!Int32.TryParse(prmStrs[i], out prmInts[i]))
                {
                    return null;
                }
            }
            return prmInts;
        }

        void onDynamicAccessoryApport(string attachKey)
        {
            var args = convAnimParam2Int(attachKey);
            // Only the first number is used, and a failed parse becomes -1, which apport rejects.
            apport(args?.FirstOrDefault() ?? -1);
        }
        void onDynamicAccessoryAsport(string attachKey)
        {
            var args = convAnimParam2Int(attachKey);
            asport(args?.FirstOrDefault() ?? -1);
        }
        void onDynamicAccessoryAction(string actionKey)
        {
            var args = convAnimParam2Int(actionKey);
            if (null == args)
            {
                return;
            }
            if (args.Length < 2)
            {
                return;
            }
            // The first number is the slot and the second the action, so "1:3" runs action 3 on
            // slot 1; extra numbers are ignored.
            action(args[0], args[1]);
        }

        /// <summary>
        /// The three Force handlers are the names registered in setup and pass the parameter
        /// through unchanged.
        /// </summary>
        void onDynamicAccessoryForceApport(string attachKey)
        {
            onDynamicAccessoryApport(attachKey);
        }
        void onDynamicAccessoryForceAsport(string attachKey)
        {
            onDynamicAccessoryAsport(attachKey);
        }
        void onDynamicAccessoryForceAction(string actionKey)
        {
            onDynamicAccessoryAction(actionKey);
        }
    }
}
