/*
 * Visual effect components. BlendModeUtils switches a material between opaque, cutout, fade and
 * premultiplied transparent setups; ButtonParticleManager is a scene-wide instance that plays
 * pooled particles at screen positions, keyed by CRC32 hashes of prefab names; CPUBillboard turns
 * a transform to face each rendering camera; CameraShaker sums decaying, sign-flipping offsets and
 * applies them by shifting the camera's viewport rect. ButtonParticleManager must pass Awake
 * (hashes, singleton) and finish its Start loads before its typed play calls show anything.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UniRx;


namespace Fx
{
    public static class BlendModeUtils
    {
        public enum Mode {
            Opaque,
            Cutout,
            Fade,
            Transparent
        }


        /// <summary>
        /// Each case sets the RenderType tag, depth writes, the three alpha keywords and the render
        /// queue together, since changing only some of them leaves the material half in one mode; a
        /// Mode value not listed changes nothing.
        /// </summary>
        public static void setBlendMode (Material material, Mode blendMode)
        {
            switch (blendMode)
            {
            case Mode.Opaque:
                material.SetOverrideTag ("RenderType", "Opaque");

                material.SetInt ("_ZWrite", 1);

                material.DisableKeyword ("_ALPHATEST_ON");
                material.DisableKeyword ("_ALPHABLEND_ON");
                material.DisableKeyword ("_ALPHAPREMULTIPLY_ON");

                material.renderQueue = (int)UnityEngine.Rendering.RenderQueue.Geometry;
                break;


            // Cutout keeps depth writes and enables only alpha testing, drawn in the AlphaTest
            // queue after opaque geometry.
            case Mode.Cutout:
                material.SetOverrideTag ("RenderType", "TransparentCutout");

                material.SetInt ("_ZWrite", 1);
                
                material.EnableKeyword ("_ALPHATEST_ON");
                material.DisableKeyword ("_ALPHABLEND_ON");
                material.DisableKeyword ("_ALPHAPREMULTIPLY_ON");

                material.renderQueue = (int)UnityEngine.Rendering.RenderQueue.AlphaTest;
                break;
                
            // Fade and Transparent both turn depth writes off and use the Transparent queue; they
            // differ only in enabling plain alpha blending versus premultiplied alpha.
            case Mode.Fade:
                material.SetOverrideTag ("RenderType", "Transparent");

                material.SetInt ("_ZWrite", 0);
                
                material.DisableKeyword ("_ALPHATEST_ON");
                material.EnableKeyword ("_ALPHABLEND_ON");
                material.DisableKeyword ("_ALPHAPREMULTIPLY_ON");

                material.renderQueue = (int)UnityEngine.Rendering.RenderQueue.Transparent;
                break;
                
            case Mode.Transparent:
                material.SetOverrideTag ("RenderType", "Transparent");

                material.SetInt ("_ZWrite", 0);
                
                material.DisableKeyword ("_ALPHATEST_ON");
                material.DisableKeyword ("_ALPHABLEND_ON");
                material.EnableKeyword ("_ALPHAPREMULTIPLY_ON");

                material.renderQueue = (int)UnityEngine.Rendering.RenderQueue.Transparent;
                break;
            }
        }
    }


    /// <summary>
    /// ボタンパーティクル
    /// ParticleMng の予約済み ParticleType として利用する他、これ単独で使う意味もある
    /// </summary>
    [RequireComponent(typeof(ParticlePool))]
    public sealed class ButtonParticleManager : MonoBehaviour
    {
        public enum ParticleType {
            Default,
            Back
        }


        /// <summary>
        /// Camera handed to ParticlePool.setup in Start.
        /// </summary>
        [SerializeField] private Camera showCamera_;


        /// <summary>
        /// Set by the latest Awake, so with several managers the last one awakened wins; only that
        /// manager's own OnDestroy clears it.
        /// </summary>
        private static ButtonParticleManager instance_g;
        private ParticlePool particlePool_;
        /// <summary>
        /// Hashes for prefabs played directly by reference, filled lazily by
        /// play(ParticleSystemEx).
        /// </summary>
        private Dictionary<ParticleSystemEx, uint> nameHashCustom_ = new Dictionary<ParticleSystemEx, uint> ();
        private uint nameHashDefault_;
        private uint nameHashBack_;
        /// <summary>
        /// Non-null while prefab loads are running; typed play calls are ignored until it is
        /// cleared.
        /// </summary>
        private IDisposable setupHandle_;

        
        // ================================================================================


        /// <summary>
        /// シングルトンアクセス
        /// </summary>
        public static ButtonParticleManager Instance {
            get {
                // Unity's overloaded == makes a destroyed object's gameObject compare equal to
                // null, so a stale reference is dropped here.
                if (instance_g != null &&
                    instance_g.gameObject == null) {
                    instance_g = null;
                }

                return instance_g;
            }
        }


        /// <summary>
        /// プレイしようとしてみる
        /// </summary>
        public static void tryPlay (ParticleType type, Vector2 scPos)
        {
            // Silent no-op when no manager exists, so callers need no null check.
            if (Instance == null) return;
            Instance.play (type, scPos);
        }

        /// <summary>
        /// プレイしようとしてみる
        /// </summary>
        public static void tryPlay (ParticleSystemEx pSysPrefab, Vector2 scPos)
        {
            if (Instance == null) return;
            Instance.play (pSysPrefab, scPos);
        }


        /// <summary>
        /// パーティクルをプレイする
        /// 指定したボタンの座標にパーティクルを表示させる
        /// </summary>
        public void play (ParticleType type, Vector2 scPos)
        {
            // Returns early while loading, so clicks during setup show nothing.
            if (setupHandle_ != null) return;

            uint nameHash = getNameHash (type);
            // A hash of 0 means the type had no entry in Configs.ButtonParticles.
            if (nameHash != 0) {
                particlePool_.play (nameHash, scPos);
            }
        }


        /// <summary>
        /// パーティクルをプレイする
        /// 指定したボタンの座標にパーティクルを表示させる
        /// </summary>
        public void play (ParticleSystemEx pSysPrefab, Vector2 scPos)
        {
            uint nameHash;
            // First use registers the prefab with the pool (2, as in Start) and hashes its name
            // with the same CRC32 seed as Awake, so a prefab whose name is also configured maps to
            // the same hash; this path does not wait for setupHandle_.
            if (!nameHashCustom_.TryGetValue (pSysPrefab, out nameHash)) {
                particlePool_.register (pSysPrefab, 2);
                nameHash = PMath.CRC32.compute(pSysPrefab.name, uint.MaxValue);
                nameHashCustom_.Add (pSysPrefab, nameHash);
            }

            particlePool_.play (nameHash, scPos);
        }


        // ================================================================================


        /// <summary>
        /// 初期化
        /// </summary>
        void Awake ()
        {
            var sdt = Configs.ButtonParticles;

            Func<ParticleType, uint> fconv = (type) => {
                // Missing types map to 0, which play(ParticleType) treats as nothing to play.
                return sdt.ContainsKey(type) ? PMath.CRC32.compute(sdt[type], uint.MaxValue) : 0;
            };

            this.nameHashDefault_ = fconv(ParticleType.Default);
            this.nameHashBack_ = fconv(ParticleType.Back);

            this.particlePool_ = this.GetComponent<ParticlePool> ();

            instance_g = this;
        }


        /// <summary>
        /// 開始
        /// </summary>
        void Start ()
        {
            // The pool is set up before any prefab is registered into it.
            particlePool_.setup (showCamera_);

            Func<string, UniRx.IObservable<int>> ppSetup = (prefabName) => {
                return SceneResources.loadAsync<GameObject>(prefabName).Select(r => {
                    // Each loaded prefab's ParticleSystemEx is registered with 2; the mapped 0
                    // only signals that this load finished.
                    particlePool_.register (r.GetComponent<ParticleSystemEx> (), 2);

                    return 0;
                });
            };

            // Merge completes once every prefab has loaded, so the gate reopens after the last
            // load; with no configured prefabs it never reopens.
            setupHandle_ = Observable.Merge(
                Configs.ButtonParticles.Values.ToObservable().Select(i => ppSetup(i)))
                .Subscribe(_ => { }, () => {
                    setupHandle_ = null;
                });
        }


        /// <summary>
        /// 終了時処理
        /// </summary>
        void OnDestroy ()
        {
            // Clears the singleton only if it still points here, so destroying an older manager
            // does not unset a newer one.
            if (instance_g == this) {
                instance_g = null;
            }

            if (setupHandle_ != null) {
                // Disposing ends the Merge subscription, so loads that finish later no longer
                // register into this manager's pool.
                setupHandle_.Dispose ();
                setupHandle_ = null;
            }
        }


        // ================================================================================

        uint getNameHash (ParticleType type)
        {
            switch (type) {
            case ParticleType.Default:
                return this.nameHashDefault_;
            case ParticleType.Back:
                return this.nameHashBack_;
            // Any other enum value throws, so a new ParticleType needs a hash field and a case
            // here.
            default: throw new System.SystemException ();
            }
        }
    }


    /// <summary>
    /// カメラ方向 Z 軸回転をさせる（かなりコストが軽い CPU ビルボード）
    /// </summary>
    public class CPUBillboard : MonoBehaviourEx
    {
        /// <summary>
        /// この回転情報を編集して、向きを操作する
        /// </summary>
        [SerializeField] Transform target_;

        /// <summary>
        /// Caches each rendering camera's Transform; entries are never removed.
        /// </summary>
        Dictionary<Camera, Transform> transCache_ = new Dictionary<Camera, Transform>();


        /// <summary>
        /// 回転
        /// </summary>
        void OnWillRenderObject()
        {
            // OnWillRenderObject runs once per camera that renders this object and Camera.current
            // is that camera, so the rotation is redone for each camera.
            var cam = Camera.current;
            Transform camTrans;

            if (!transCache_.TryGetValue(cam, out camTrans)) {
                camTrans = cam.transform;
                transCache_.Add(cam, camTrans);
            }

            var dir = camTrans.position - target_.position;
            // LookRotation points the target's forward axis from itself toward the camera, using
            // the camera's up so the object stays upright on screen.
            target_.rotation = Quaternion.LookRotation(dir, camTrans.up);
        }

        
        // ================================================================================


        void Awake()
        {
            // Defaults to rotating this object itself.
            if (target_ == null) {
                target_ = transform;
            }
        }
    }


    /// <summary>
    /// カメラシェイク
    /// 
    /// 補足:
    /// 「カメラの位置を震わしているのではなく、座標系から覗く画角そのものを動かす」手法
    /// </summary>
    public class CameraShaker : MonoBehaviourEx
    {
        const int MAX_PARAM = 100; // 最大値あれば十分な値です


        /// <summary>
        /// 計算した最終回り込みオフセット
        /// </summary>
        public Vector2 ShakeOffset { get; private set; }

        
        /// <summary>
        /// 回りこませるカメラビューポートを設定
        /// </summary>
        [SerializeField]
        Camera camera_;


        /// <summary>
        /// Unshaken viewport, the full screen (0, 0, 1, 1) once Start has run.
        /// </summary>
        Rect viewportRect_;


        /// <summary>
        /// Param objects are reused from this pool and returned when a shake ends or on clear.
        /// </summary>
        Container.ObjectPool<Param> paramPool_ = new Container.ObjectPool<Param>();
        List<Param> params_ = new List<Param>(MAX_PARAM);
        
        
        class Param {
            public Vector2 offset;
            public float waitTime;
            public float time;
            public float currentTime;
            /// <summary>
            /// Random starting phase for the sign flip, so stacked shakes need not all push the
            /// same way on the same frame.
            /// </summary>
            public bool isOddFrame;


            public void setup (Vector2 offset, float waitTime, float time)
            {
                this.offset = offset;
                this.waitTime = waitTime;
                // time is the fade length; currentTime counts down from it to 0.
                this.time = this.currentTime = time;
                this.isOddFrame = (UnityEngine.Random.Range (0, 2) == 0) ? false : true;
            }
        }

        
        // ================================================================================


        /// <summary>
        /// 初期化
        /// </summary>
        void Awake()
        {
            if (camera_ == null) {
                camera_ = gameObject.GetComponent<Camera>();
            }

            // Prepared with MAX_PARAM as its size and a factory that makes empty Params.
            paramPool_.setup(MAX_PARAM, null, (index) => {
                return new Param();
            });

            // Runs before Start has set viewportRect_, but params_ is empty here, so the camera
            // rect is not touched.
            clear ();
        }


        /// <summary>
        /// 開始
        /// </summary>
        void Start ()
        {
            if (null == camera_) {
                // Falls back to the main camera only if Awake found no Camera on this object.
                camera_ = Camera.main;
            }
            
            viewportRect_ = new Rect(0f, 0f, 1f, 1f);
        }

        
        /// <summary>
        /// 動作
        /// </summary>
        void LateUpdate ()
        {
            // With no active shakes the camera rect is left as it is.
            if (params_.Count == 0) return;

            var shakeOffset = Vector2.zero;
            
            // Walks backwards so the Remove below does not skip the next entry.
            for (int i = params_.Count - 1; 0 <= i; --i) {
                var param = params_ [i];
                if (0f < param.waitTime) {
                    // While waiting, a shake adds nothing; unscaled time keeps shakes running even
                    // when Time.timeScale is 0.
                    param.waitTime = Mathf.Max (0f, param.waitTime - Time.unscaledDeltaTime);
                    continue;
                }
                
                param.currentTime = Mathf.Max (0f, param.currentTime - Time.unscaledDeltaTime);
                param.isOddFrame = !param.isOddFrame;

                // The sign flips every frame and the amplitude scales with the remaining time, so
                // the shake decays linearly; e.g. force (10, 0) with fadeTime 0.5, 0.25 s into the
                // fade interp is 0.5 and the offset is +5 or -5.
                var oddFrameDir = !param.isOddFrame ? 1f : -1f;
                var interp = param.currentTime / param.time;
                var offset = param.offset * interp;
                shakeOffset.x += oddFrameDir * offset.x;
                shakeOffset.y += oddFrameDir * offset.y;
                
                if (param.currentTime <= 0f) {
                    paramPool_.free (param);
                    params_.Remove (param);
                }
            }
            
            ShakeOffset = shakeOffset;
            
            var rect = viewportRect_;
            var oa = ShakeOffset;
            // Converts pixels to a viewport fraction: 5 pixels on a 1000-pixel-wide screen moves
            // the rect by 0.005.
            oa.x /= Screen.width;
            oa.y /= Screen.height;
            rect.x += oa.x;
            // Width changes by the same x amount, and height stays unchanged.
            rect.width += oa.x;
            rect.y += oa.y;
            
            // The final frame of a shake has zero offset; clear() restores the rect itself.
            camera_.rect = rect;
        }

        
        // ================================================================================


        /// <summary>
        /// 揺れ情報の追加
        /// </summary>
        /// <param name="force"> 力ベクトル </param>
        /// <param name="waitTime"> ゼロオフセットで待機させる時間 </param>
        /// <param name="fadeTime"> 指定した時間をかけて、余力を残さずに減衰させる </param>
        public void addForce(Vector2 force, float waitTime, float fadeTime)
        {
            // Shakes stack: every added Param adds to the summed offset each frame until its fade
            // ends.
            var param = paramPool_.alloc();
            param.setup(force, waitTime, fadeTime);
            params_.Add (param);
        }


        /// <summary>
        /// 揺れを解除する
        /// </summary>
        public void clear()
        {
            if (camera_ != null && params_.Count > 0) {
                // Restores the unshaken viewport only when shakes were active, then drops all of
                // them and frees their Params back to the pool.
                camera_.rect = viewportRect_;
            }
            params_.Clear ();
            paramPool_.freeAll ();
            ShakeOffset = Vector2.zero;
        }
    }
}
