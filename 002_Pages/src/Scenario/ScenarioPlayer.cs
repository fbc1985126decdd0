/*
 * Holds the state a scenario playback works on: the layout and message windows, the theater stage,
 * avatar and other models, sound, movie and texture load handles, and a map from name hashes to
 * GameObjects. Nodes are found by hash through findNode, which checks three places in turn: the
 * layout's message windows, then the parent of the current request, then the local map. addNode
 * and remNode fill and empty that map, either from a NodeManager or from single objects. pause and
 * resume call the base class and also switch avatar animation off and on. findRootSystem finds a
 * root object by its name.
 */
namespace Scenario
{
    using BestHTTP;
    using Common;
    using Common.Avatar;
    using Common.KiteScript;
    using Ionic.Zlib;
    using PageCommon;
    using PMath;
    using Sound;
    using Scenario.Character;
    using Scenario.DynamicAccessory;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;

    public partial class ScenarioPlayer : ScenarioPlayerBase
    {
        private UserDataBinder udBinder_;
        private DateTimeBinder dtBinder_;
        private ComponentRawCtrlBinder crcBinder_;
        protected Common.LoadingEffect.Handle loadHdl_;
        protected Layout layout_;
        protected MessageWindow curMsgWindow_;
        protected Script.CommandSelector commandSelector_;
        protected Theater theater_;
        protected ScenarioLog log_;
        protected Dictionary<uint, PMath.NTweener.TweenerFunc> nTweenerList_;
        protected IDisposable postEffectDisp_;
        protected bool isSkip_;
        private bool tapSkipEnabled_;
        protected bool returnAHVis_;
        protected bool return9x16_;
        private int cutoffHash_;
        protected const float AUTO_PLAY_MIN_SEC = 1.3f;
        protected int fastPlayFrameCount_;
        protected Scenario.DynamicAccessory.Root dynamicAccessory_;
        /// <summary>
        /// Lower and upper bounds, kept as constant pairs, for the downsample, blur size and blur
        /// iteration values.
        /// </summary>
        private const int DOWNSAMPLE_MIN = 0;
        private const int DOWNSAMPLE_MAX = 2;
        private const float BLURSIZE_MIN = 0f;
        private const float BLURSIZE_MAX = 10f;
        private const int BLURITERATIONS_MIN = 1;
        private const int BLURITERATIONS_MAX = 4;
        protected MessageSetting messageSetting_ = new MessageSetting();
        protected List<LogData> logList_ = new List<LogData>();
        protected Common.Avatar.AliceAvatar.ModelMode avatarMode_ = Common.Avatar.AliceAvatar.ModelMode.Home;
        protected Dictionary<uint, Scenario.Character.Avatar> avatarModels_ = new Dictionary<uint, Scenario.Character.Avatar>();
        protected Dictionary<uint, Scenario.Character.AnyObject> otherModels_ = new Dictionary<uint, Scenario.Character.AnyObject>();
        private Emotion emotion_ = new Emotion();
        /// <summary>
        /// Keys are CRC32 hashes of node names when one object is added, or the NodeManager's own
        /// keys when a whole manager is added.
        /// </summary>
        protected Dictionary<uint, GameObject> nodeMap_ = new Dictionary<uint, GameObject>();
        private Dictionary<uint, List<Vector3>> variationList_ = new Dictionary<uint, List<Vector3>>();
        private Dictionary<uint, NTOperator> nodeNTFuncList_ = new Dictionary<uint, NTOperator>();
        private List<NTFunc> ntFuncList_ = new List<NTFunc>();
        protected List<int> voiceHashList_ = new List<int>();
        /// <summary>
        /// With UniRx SerialDisposable, assigning a new Disposable disposes the one held before, so
        /// each key keeps at most one live lipsync subscription.
        /// </summary>
        protected Dictionary<uint, SerialDisposable> lipsyncDisp_ = new Dictionary<uint, SerialDisposable>();
        protected Dictionary<uint, SerialDisposable> voiceLoadHandle_ = new Dictionary<uint, SerialDisposable>();
        protected List<int> seHashList_ = new List<int>();
        protected List<int> seIgnoreHashList_ = new List<int>();
        protected SerialDisposable movieDisp_ = new SerialDisposable();
        /// <summary>
        /// One slot per handle; a new load assigned to a slot disposes the load it replaces.
        /// </summary>
        protected Dictionary<uint, SerialDisposable> texLoadHandle_ = new Dictionary<uint, SerialDisposable>();
        protected List<string> loadBGMList_ = new List<string>();
        protected SerialDisposable loadBGMDisp_ = new SerialDisposable();
        protected string returnBgm_ = string.Empty;
        private ScriptTmpInfo tmpInfo_ = new ScriptTmpInfo();
        protected InputSystem.FingerInput fingerInput_ = new InputSystem.FingerInput(false);
        protected InputChecker inputChecker_ = new InputChecker();
        protected SerialDisposable loadDynamicAccessoryDisp_ = new SerialDisposable();

        public ScenarioPlayer()
        {
        }

        protected virtual int FastPlayWaitFrame
        {
            get
            {
                return 4;
            }
        }

        public InputSystem.FingerInput FingerInput
        {
            get
            {
                return this.fingerInput_;
            }
        }

        /// <summary>
        /// Returns false rather than null by default; because the type is nullable, an override can
        /// return null instead.
        /// </summary>
        protected virtual Nullable<bool> AegisHeaderVisOverride
        {
            get
            {
                return false;
            }
        }

        protected virtual Sound.AliceVoicePlayer.AssetType VoiceAssetType
        {
            get
            {
                return Sound.AliceVoicePlayer.AssetType.Scenario;
            }
        }

        protected virtual bool ReopenMessage
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Null by default; derived players may override it to supply a parent transform.
        /// </summary>
        protected virtual Transform StageParent
        {
            get
            {
                return null;
            }
        }

        public AliceLayoutComponents Layouter
        {
            get
            {
                return this.layout_.cmpt;
            }
        }

        public PageCommon.TheaterStage TheaterStage
        {
            get
            {
                return this.theater_.stage;
            }
        }

        /// <summary>
        /// Each read builds a new delegate bound to renderMessage.
        /// </summary>
        protected override AliceKitePlayer.MessageCallback RenderMessage
        {
            get
            {
                return new AliceKitePlayer.MessageCallback(this.renderMessage);
            }
        }

        /// <summary>
        /// Each read builds a new delegate bound to bind.
        /// </summary>
        protected override ScenarioPlayerBase.Binder FuncBind
        {
            get
            {
                return new ScenarioPlayerBase.Binder(this.bind);
            }
        }

        public MessageSetting MessageSetting
        {
            get
            {
                return this.messageSetting_;
            }
        }

        /// <summary>
        /// Clears the handle's texture load slot only while it still holds this load, so a newer
        /// load put there since is kept.
        /// </summary>
        protected void clearTexLoadHandle(uint handle, IDisposable load)
        {
            // The indexer throws if no slot was ever created for this handle. The == on
            // IDisposable compares references, so only the same load object clears the slot.
            if (texLoadHandle_[handle].Disposable == load) { texLoadHandle_[handle].Disposable = null; }
        }

        public GameObject findNode(uint hash)
        {
            GameObject node = null;
            MessageWindow window;
            // Message windows come first, so a window whose key matches wins over any mapped node
            // with the same hash. The null check on cmpt covers a layout that has no components
            // yet.
            if ((null != this.layout_.cmpt) && this.layout_.cmpt.MessageWindows.TryGetValue(hash, out window))
            {
                return window.gameObject;
            }
            // When the current request has a parent, the parent's lookup is tried next, and a hit
            // there hides a local node with the same hash.
            if (((null != this.request_) ? this.request_.parent : null) != null)
            {
                node = this.request_.parent.findNode(hash);
                if (null != node)
                {
                    return node;
                }
            }
            // The local map is the last place searched. If none of the three has the hash, the
            // method returns null.
            if ((null != this.nodeMap_) && this.nodeMap_.TryGetValue(hash, out node))
            {
                return node;
            }
            return null;
        }

        /// <summary>
        /// Writes through the indexer, so an entry already stored under the same key is replaced
        /// and the manager's node wins.
        /// </summary>
        public void addNode(PageCommon.NodeManager nodeManager)
        {
            foreach (KeyValuePair<uint, GameObject> pair in nodeManager.NodeMap)
            {
                this.nodeMap_[pair.Key] = pair.Value;
            }
        }

        public void addNode(GameObject node)
        {
            if (null == node)
            {
                return;
            }
            // The CRC32 of the object's name is computed with uint.MaxValue passed as the starting
            // value.
            uint nodeHash = PMath.CRC32.compute(node.name, uint.MaxValue);
            // Unlike the NodeManager overload, this one never overwrites an existing entry: if two
            // objects have the same name, the first one added is kept.
            if (!this.nodeMap_.ContainsKey(nodeHash))
            {
                this.nodeMap_[nodeHash] = node;
            }
        }

        /// <summary>
        /// Removes entries by key only, so an entry stored under one of the manager's keys is
        /// removed even if some other source added it.
        /// </summary>
        public void remNode(PageCommon.NodeManager nodeManager)
        {
            foreach (KeyValuePair<uint, GameObject> pair in nodeManager.NodeMap)
            {
                this.nodeMap_.Remove(pair.Key);
            }
        }

        public void remNode(uint nodeHash)
        {
            // A hash of 0 is ignored and leaves the map unchanged.
            if (nodeHash != 0)
            {
                if (this.nodeMap_.ContainsKey(nodeHash))
                {
                    this.nodeMap_.Remove(nodeHash);
                }
            }
        }

        public override void pause()
        {
            base.pause();
            // Animation is turned off on every avatar model in avatarModels_. Objects in
            // otherModels_ are left as they are.
            foreach (KeyValuePair<uint, Scenario.Character.Avatar> pair in this.avatarModels_)
            {
                pair.Value.AvatarBuilder.AvatarProvider.setAnimationEnable(false);
            }
        }

        public override void resume()
        {
            base.resume();
            foreach (KeyValuePair<uint, Scenario.Character.Avatar> pair in this.avatarModels_)
            {
                // Turns animation back on for every avatar model, matching pause.
                pair.Value.AvatarBuilder.AvatarProvider.setAnimationEnable(true);
            }
        }

        public void skip()
        {
            // The flag is set only after stop returns, so anything stop runs still sees the
            // earlier value of isSkip_.
            this.stop(false);
            this.isSkip_ = true;
        }

        public GameObject findRootSystem(string name)
        {
            // A null or empty name matches nothing and returns null.
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            // Unity appends "(Clone)" to the names of instantiated copies, so each check accepts
            // both "Layout" and "Layout(Clone)".
            string str = name + "(Clone)";
            // Matching the layout object, its IgnoreSafeAreaRoot, or that root's parent all return
            // the IgnoreSafeAreaRoot object. The method falls back to the layout object itself
            // when that root is missing.
            if ((name == this.layout_.cmpt?.gameObject?.name) || (str == this.layout_.cmpt?.gameObject?.name))
            {
                return this.layout_.cmpt.IgnoreSafeAreaRoot?.gameObject ?? this.layout_.cmpt.gameObject;
            }
            if ((name == this.layout_.cmpt?.IgnoreSafeAreaRoot?.name) || (str == this.layout_.cmpt?.IgnoreSafeAreaRoot?.name))
            {
                return this.layout_.cmpt.IgnoreSafeAreaRoot?.gameObject ?? this.layout_.cmpt.gameObject;
            }
            if ((name == this.layout_.cmpt?.IgnoreSafeAreaRoot?.parent?.name) || (str == this.layout_.cmpt?.IgnoreSafeAreaRoot?.parent?.name))
            {
                return this.layout_.cmpt.IgnoreSafeAreaRoot?.gameObject ?? this.layout_.cmpt.gameObject;
            }
            // A match on InSafeAreaRoot returns that root, or the layout object when the root is
            // missing.
            if ((name == this.layout_.cmpt?.InSafeAreaRoot?.name) || (str == this.layout_.cmpt?.InSafeAreaRoot?.name))
            {
                return this.layout_.cmpt.InSafeAreaRoot?.gameObject ?? this.layout_.cmpt.gameObject;
            }
            if ((name == this.theater_.stage?.gameObject?.name) || (str == this.theater_.stage?.gameObject?.name))
            {
                return this.theater_.stage.gameObject;
            }
            // Only models of type MiniGame are candidates. They are checked in the dictionary's
            // enumeration order, so when two have the same name the first one found is returned.
            GameObject[] gameObjectArray = (from a in this.otherModels_
                where a.Value.Type == AnyObject.ObjType.MiniGame
                select a.Value.Obj).ToArray<GameObject>();
            for (int i = 0; i < gameObjectArray.Length; i++)
            {
                if ((name == gameObjectArray[i]?.name) || (str == gameObjectArray[i]?.name))
                {
                    return gameObjectArray[i];
                }
            }
            // Returns null when the name matches no layout root, no theater stage and no mini-game
            // object.
            return null;
        }
    }
}
