namespace Common.Avatar
{
    using System.Collections.Generic;
    using UniRx;
    using UniRx.Triggers;
    using UnityEngine;

    /// <summary>
    /// The root of a character model: its animator, its face (wink, face override, lip sync), its
    /// home movement, where it looks, and the named nodes that effects and cameras attach to.
    /// </summary>
    public class AliceAvatar : MonoBehaviour
    {
        public enum ModelMode
        {
            Invalid = -1,
            Battle,
            Home,
            Organization,
            NoAlpha_Home,
            Custom_Home1,
            Custom_Home2,
            Custom_Home3,
            Custom_Home4,
        }

        /// <summary>On low-memory devices the mesh data of what battle mode hides is dropped.</summary>
        public static bool IsUnloadBattleModeDisableObjectMeshData { get; set; }

        /// <summary>A mode whose setting animates the model as at home (custom homes included).</summary>
        public static bool checkHomeMode(ModelMode mode)
        {
            var animMode = AvatarSetting.create(mode).AnimMode;
            return animMode == AvatarSetting.AnimationMode.Home || animMode == AvatarSetting.AnimationMode.Custom_Home;
        }

        private const string NOBI_STATE = "nobi";
        private const string NOBI_VALUE = "value";
        private const int NOBI_LAYER = 1;

        [SerializeField]
        private SkinnedMeshRenderer face_ = null;

        [SerializeField]
        private List<SkinnedMeshRenderer> skinList_ = new List<SkinnedMeshRenderer>();

        private Animator anim_;
        private FaceAnimationManager faceAnim_;
        private HomeMoveAnimationController moveCtrl_;
        private AvatarWriteDefaultResetter writeDefaultResetter_;
        private Dictionary<string, Transform> nodes_;

        private bool isLookAt_;
        private GameObject lookAtTarget_;
        private bool isLookAtMinY_;
        private float lookAtMinY_;
        private float lookAtWeight_;
        private float weightHead_ = 1f;
        private SerialDisposable lookAtWeightDisp_ = new SerialDisposable();

        public AvatarSetting Setting { get; set; }

        public Animator Anim { get { return anim_ ?? (anim_ = GetComponentInChildren<Animator>()); } }

        public IEnumerable<SkinnedMeshRenderer> SkinList { get { return skinList_; } }

        public IEnumerable<ObservableStateMachineTrigger> StateMachineTrigger
        {
            get { return null == Anim ? null : Anim.GetBehaviours<ObservableStateMachineTrigger>(); }
        }

        public HomeMoveAnimationController MoveCtrl { get { return moveCtrl_ ?? (moveCtrl_ = new HomeMoveAnimationController(this)); } }

        public Vector3 RootScale { get { return transform.localScale; } }

        public Vector3 FaceScale { get { return null != face_ ? face_.transform.localScale : Vector3.one; } }

        public bool IsInMotion { get { return FaceAnim.IsInMotion; } }

        public bool EnableWink { get { return FaceAnim.EnableWink; } set { FaceAnim.EnableWink = value; } }

        public float AutoWinkSpeed { get { return FaceAnim.WinkSpeed; } set { FaceAnim.WinkSpeed = value; } }

        private FaceAnimationManager FaceAnim { get { return faceAnim_ ?? (faceAnim_ = new FaceAnimationManager(this, face_)); } }

        /// <summary>The base face animation of a state, with the winks that go with it.</summary>
        public void requestAutoWink(string state)
        {
            FaceAnim.playBase(state);
        }

        public void requestAutoWinkOverride(string state, float delay)
        {
            FaceAnim.playFaceOverride(state, delay);
        }

        public void disableOverrideAutoWinl(float delay)
        {
            FaceAnim.disableFaceOverride(delay);
        }

        /// <summary>Moves the mouth with the voice that plays; the message picks the first mouth shape.</summary>
        public IObservable<Unit> playLipSync(string msg)
        {
            return FaceAnim.LipSyncPlayer.play(lipSyncHash(msg));
        }

        public IObservable<Unit> playLipSyncTimer(string msg, float duration)
        {
            return FaceAnim.LipSyncPlayer.play(lipSyncHash(msg), duration);
        }

        public IObservable<Unit> playLipSyncProgress(string msg, float speed)
        {
            return FaceAnim.LipSyncPlayer.play(msg, speed);
        }

        /// <summary>A descendant by name; null when the model has none.</summary>
        public Transform getNode(string name)
        {
            if (null == nodes_)
            {
                nodes_ = new Dictionary<string, Transform>();
                foreach (var t in GetComponentsInChildren<Transform>(true))
                {
                    if (!nodes_.ContainsKey(t.name)) nodes_.Add(t.name, t);
                }
            }
            Transform node;
            nodes_.TryGetValue(name, out node);
            return node;
        }

        public Transform getCollectNode(string name)
        {
            return getNode(name);
        }

        /// <summary>Puts the bones back where the model's setting had them before any animation wrote them.</summary>
        public void resetWriteDefault()
        {
            if (null == writeDefaultResetter_)
            {
                writeDefaultResetter_ = new AvatarWriteDefaultResetter();
                writeDefaultResetter_.setup(this);
            }
            writeDefaultResetter_.reset();
        }

        /// <summary>Looks at target, or straight ahead when there is none.</summary>
        public void setIkLookAt(bool flag, GameObject target = null)
        {
            isLookAt_ = flag;
            lookAtTarget_ = target;
        }

        public bool IsIkLookAt { get { return isLookAt_; } }

        public GameObject LookAtObj { get { return lookAtTarget_; } }

        /// <summary>The stretch ("nobi") state of layer 1, held at normalized time power (0..1), as the test scene drives it.</summary>
        public void setupNobiParam()
        {
            if (null == Anim) return;
            Anim.SetLayerWeight(NOBI_LAYER, 1f);
            setNobiPower(0f);
        }

        public void setNobiPower(float power)
        {
            if (null == Anim) return;
            Anim.Play(NOBI_STATE, NOBI_LAYER, power);
            Anim.SetFloat(NOBI_VALUE, power);
        }

        /// <summary>Eases the look-at weight to ratio over sec seconds.</summary>
        public void setIkLookAtWeight(float ratio, float sec)
        {
            if (sec <= 0f)
            {
                lookAtWeightDisp_.Disposable = null;
                lookAtWeight_ = ratio;
                return;
            }
            float from = lookAtWeight_;
            lookAtWeightDisp_.Disposable = PMath.NTween.tweenAsObservable(sec, from, ratio, PMath.NTweener.linear)
                .Subscribe(w => lookAtWeight_ = w);
        }

        /// <summary>How far the head turns toward the look-at point (0..1).</summary>
        public float WeightHead { get { return weightHead_; } }

        public void setWeightHead(float weight)
        {
            weightHead_ = weight;
        }

        /// <summary>Keeps the look-at point at least limit high.</summary>
        public void setIkLookAtMinY(bool flag, float limit)
        {
            isLookAtMinY_ = flag;
            lookAtMinY_ = limit;
        }

        void Update()
        {
            FaceAnim.update();
        }

        void OnAnimatorIK(int layerIndex)
        {
            if (null == Anim) return;
            Anim.SetLookAtWeight(isLookAt_ ? lookAtWeight_ : 0f, 0f, weightHead_);
            if (!isLookAt_) return;
            var pos = null != lookAtTarget_ ? lookAtTarget_.transform.position : transform.position + transform.forward;
            if (isLookAtMinY_ && pos.y < lookAtMinY_) pos.y = lookAtMinY_;
            Anim.SetLookAtPosition(pos);
        }

        void OnDestroy()
        {
            lookAtWeightDisp_.Dispose();
        }

        private static int lipSyncHash(string msg)
        {
            return string.IsNullOrEmpty(msg) ? 0 : (int)(PMath.CRC32.compute(msg, uint.MaxValue) & 0x7fffffff);
        }
    }
}
