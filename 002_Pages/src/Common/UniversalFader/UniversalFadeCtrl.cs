/*
 * Swaps the main, rule and sub textures of a per-object material behind a fade, and exposes each
 * swap as a UniRx observable. Each swap lowers that slot's level property to 0, writes the new
 * texture, runs a callback that sets color, step or sub tiling, and raises the level back to 1.
 * The abstract base owns the cloned material, the shader property IDs, the defaults read from the
 * material by initialize, and a texture cache keyed by CRC32 of a name; textures load from an
 * asset bundle or from scene resources. The two subclasses bind the material to a UI Graphic or to
 * a Renderer and supply the texture write and full-screen sizing. In the usual lifecycle, subclass
 * Awake clones the material and base Start then runs initialize on that clone; most public methods
 * also call initialize lazily, and it does its work once.
 */
using PMath;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using Common.GameScreen;
using static Configs;

namespace Common.UniversalFader
{
    /// <summary>
    /// フェードコントローラ
    /// </summary>
    public abstract class UniversalFadeCtrl : MonoBehaviourEx
    {
        /// <summary>
        /// When set, updateMaterial gives the cloned material overrideRenderQueue_ as its render
        /// queue and carries over the previous material's color.
        /// </summary>
        [SerializeField]
        protected
        bool useOverrideRenderQueue_        = false;

        /// <summary>
        /// The serialized value is what the clone made in Awake receives; initialize later replaces
        /// it with that clone's current renderQueue, so later clones reuse the material's own
        /// queue.
        /// </summary>
        [SerializeField]
        protected
        int  overrideRenderQueue_           = 0;


        /// <summary>
        /// Selects one of the three texture slots; getPropTexHash maps each value to the slot's
        /// texture property ID or to its level property ID.
        /// </summary>
        public
        enum TexType : int {
            Main    = 0,
            Rule    = 1,
            Sub     = 2,
        };

        
        /// <summary>
        /// Per-object material instance that every shader read and write in this class goes
        /// through; it stays null until a subclass updateMaterial succeeds, and the accessors fall
        /// back to defaults meanwhile.
        /// </summary>
        protected
        Material        material_           = null;

        /// <summary>
        /// Step read from the material by initialize and written back by resetup.
        /// </summary>
        protected
        float           defaultStep_        = 0f;


        protected
        const
        string          MAIN_TEX            = "_MainTex";

        protected
        const
        string          RULE_TEX            = "_RuleTex";

        protected
        const
        string          SUB_TEX             = "_SubTex";

        private
        const
        string          TEX_LEVEL           = "Level";

        /// <summary>
        /// Shader property IDs for the three slots, their level properties, cutoff, step and color;
        /// all stay 0 until initialize fills them, so any call made earlier uses ID 0.
        /// </summary>
        protected
        int             propHashMainTex_    = 0;

        protected
        int             propHashRuleTex_    = 0;

        protected
        int             propHashSubTex_     = 0;

        protected
        int             propHashMainTexLevel_   = 0;

        protected
        int             propHashRuleTexLevel_   = 0;

        protected
        int             propHashSubTexLevel_    = 0;

        protected
        int             propHashCutoff_         = 0;

        protected
        int             propHashStep_           = 0;

        protected
        int             propHashColor_          = 0;


        /// <summary>
        /// Texture name each slot held when initialize ran, keyed by texture property ID; a slot
        /// with no texture maps to null, and resetup and resetTexture throw KeyNotFoundException if
        /// createDefault never ran.
        /// </summary>
        protected
        Dictionary<int, string> defaultTexName_ = new Dictionary<int, string>();

        protected
        Color           defaultColor_           = Color.black;

        /// <summary>
        /// Sub texture tiling packed as (scale.x, scale.y, offset.x, offset.y), the same order
        /// setup expects in its subOffset array.
        /// </summary>
        protected
        Vector4         defaultSubOffset_       = Vector4.zero;


        /// <summary>
        /// Keyed by CRC32 of a name: loadTexture uses the requested name, createDefault uses the
        /// texture's own name; a key may map to null.
        /// </summary>
        protected
        Dictionary<uint, Texture2D> texCache_   = new Dictionary<uint, Texture2D>();


        /// <summary>
        /// Set by the first initialize call whether or not a material existed then.
        /// </summary>
        private
        bool init_ = false;


        protected
        UniversalFadeCtrl() {
        }
        /// <summary>
        /// Returns 0 until initialize has run.
        /// </summary>
        public int PropHashMainTex {
            get {
                return propHashMainTex_;
            }
        }
        public int PropHashRuleTex {
            get {
                return propHashRuleTex_;
            }
        }
        public int PropHashSubTex {
            get {
                return propHashSubTex_;
            }
        }


        /// <summary>
        /// 描画キューの上書き指示を設定
        /// </summary>
        /// <param name="use"></param>
        public void setUserOverrideRenderQueue(bool use) {
            // The flag is read only in updateMaterial, so changing it affects the next clone and
            // leaves the current material's render queue as it is.
            useOverrideRenderQueue_ = use;
        }

        /// <summary>
        /// 描画キューの上書き指示を設定
        /// </summary>
        /// <param name="use"></param>
        public void setOverrideRenderQueue(bool use) {
            // Same effect as setUserOverrideRenderQueue.
            useOverrideRenderQueue_ = use;
        }


        /// <summary>
        /// 描画のオンオフ
        /// </summary>
        /// <param name="enabled"></param>
        public abstract void setDrawEnabled(bool enabled);

        /// <summary>
        /// 画面サイズに合わせて拡大
        /// </summary>
        public abstract void setFullScreen();


        /// <summary>
        /// 初期設定
        /// </summary>
        /// <param name="id"></param>
        public
        IObservable<Unit> setup(uint id) {
            initialize();

            // Every value comes from the virtual table getters below, so a subclass can override
            // them to take fade settings from elsewhere.
            string          main        = getMainTexName(id);
            string          rule        = getRuleTexName(id);
            string          sub         = getSubTexName(id);

            uint            mainColor   = getMainColor(id);

            float           ruleStep    = getRuleStep(id);

            float[]         subOffset   = getSubOffset(id);

            // The table stores color as a packed RGBA integer, converted by hex2Color before the
            // string overload does the work.
            return setup(main, rule, sub, hex2Color(mainColor), ruleStep, subOffset);
        }

        /// <summary>
        /// 初期設定
        /// </summary>
        /// <param name="main"></param>
        /// <param name="rule"></param>
        /// <param name="sub"></param>
        /// <param name="color"></param>
        /// <param name="step"></param>
        /// <param name="subOffset"></param>
        /// <returns></returns>
        public
        IObservable<Unit> setup(string main, string rule, string sub, Color color, float step, float[] subOffset) {
            initialize();

            // すべてのフェードが終了した段階で発火
            return Observable.Create<Unit>((obs)=> {
                // ルール画像に対する操作コールバック
                Action<Material>    ruleFunc    = (Material mat) => {
                    // Runs after the rule texture is written and before its level fades back in,
                    // so the new step and the new rule image appear together.
                    Step    = step;
                };

                // メイン画像に対する操作コールバック
                Action<Material>    mainFunc    = (Material mat) => {
                    setColor(color);
                };

                // サブ画像に対する操作コールバック
                Action<Material>    subFunc    = (Material mat) => {
                    // The array is read as scale x, scale y, offset x, offset y; a null or shorter
                    // array leaves the sub tiling unchanged, and a null material (no graphic or
                    // renderer) is skipped.
                    if(null != mat && null != subOffset && 4 <= subOffset.Length) {
                        mat.SetTextureScale(SUB_TEX, new Vector2(subOffset[0], subOffset[1]));
                        mat.SetTextureOffset(SUB_TEX, new Vector2(subOffset[2], subOffset[3]));
                    }
                };

                // The first call has a null name and no fade time, so it clears the rule texture,
                // applies the step and snaps the rule level to 0 then 1. Only after it emits are
                // the three slots faded concurrently (main 0.2 s, rule 0.01 s, sub 0.25 s), and
                // Zip emits one Unit once all three have finished.
                return setTexture(null, TexType.Rule, ruleFunc).SelectMany(
                       Observable.Zip(setTexture(main, TexType.Main, mainFunc, 0.2f),
                                      setTexture(rule, TexType.Rule, ruleFunc, 0.01f),
                                      setTexture(sub, TexType.Sub, subFunc, 0.25f),
                                      (m, r, s)=> {
                                          return Unit.Default;
                                      }
                       )
                ).Subscribe(obs);
            });
        }

        /// <summary>
        /// 初期状態へ戻す
        /// </summary>
        /// <param name="unloadMain"></param>
        /// <param name="unloadRule"></param>
        /// <param name="unloadSub"></param>
        /// <param name="callGC"></param>
        /// <returns></returns>
        public
        IObservable<Unit> resetup(bool unloadMain = false, bool unloadRule = false, bool unloadSub = false, bool callGC = true) {
            initialize();

            // メモリ節約のためにオプションがあった場合は任意で開放する
            if(unloadMain) {
                // Each unload finds the texture now on the slot and removes the cache entry keyed
                // by that texture object's name, clearing the slot and unloading the asset; these
                // run at call time, before the returned observable is subscribed.
                this.removeTexture(getTexture(propHashMainTex_), propHashMainTex_, callGC);
            }

            if(unloadRule) {
                this.removeTexture(getTexture(propHashRuleTex_), propHashRuleTex_, callGC);
            }

            if(unloadSub) {
                this.removeTexture(getTexture(propHashSubTex_), propHashSubTex_, callGC);
            }

            // ルール画像に対する操作コールバック
            Action<Material>    ruleFunc    = (Material mat) => {
                // Restores the step captured by initialize.
                Step    = defaultStep_;
            };

            // メイン画像に対する操作コールバック
            Action<Material>    mainFunc    = (Material mat) => {
                setColor(defaultColor_);
            };

            // サブ画像に対する操作コールバック
            Action<Material>    subFunc    = (Material mat) => {
                // The packed defaults always hold four components, so only the material needs
                // checking.
                if(null != mat) {
                    mat.SetTextureScale(SUB_TEX, new Vector2(defaultSubOffset_.x, defaultSubOffset_.y));
                    mat.SetTextureOffset(SUB_TEX, new Vector2(defaultSubOffset_.z, defaultSubOffset_.w));
                }
            };

            // すべてのフェードが終了した段階で発火
            return Observable.Create<Unit>((obs)=> {
                // Each slot returns to the texture name captured by initialize with a 0.1 s fade
                // out and in; a slot that had no texture gets null, which clears it.
                return Observable.Zip(setTexture(defaultTexName_[propHashMainTex_], TexType.Main, mainFunc, 0.1f),
                              setTexture(defaultTexName_[propHashRuleTex_], TexType.Rule, ruleFunc, 0.1f),
                              setTexture(defaultTexName_[propHashSubTex_], TexType.Sub, subFunc, 0.1f),
                        (m, r, s)=> {
                            return Unit.Default;
                        }
                ).Subscribe(obs);
            });
        }

        /// <summary>
        /// テクスチャのロード
        /// </summary>
        /// <param name="texName"></param>
        /// <returns></returns>
        public
        IObservable<Texture2D> loadTexture(string texName) {
            initialize();

            // A null or empty name gives hash 0, as does any name whose CRC32 is 0; both resolve
            // to a null texture without loading anything.
            uint            hash    = string.IsNullOrEmpty(texName) ? 0 : CRC32.compute(texName);
            if(0 == hash) { // fatal
                return Observable.Return<Texture2D>(null);
            }

            // テクスチャ生存チェック
            if(texCache_.ContainsKey(hash)) {
                return Observable.Return<Texture2D>(texCache_[hash]);
            }

            IObservable<Texture2D>  loadStream  = null;
            // Names accepted by AssetPathConverter.checkAssetPath load through their converted
            // asset bundle path; any other name loads through SceneResources.
            if(AssetPathConverter.checkAssetPath(texName)) {
                loadStream  = IO.AsyncAssetLoader.loadAssetBundleAsync(AssetPathConverter.convertAssetBundlePath(texName), null).loadAsync<Texture2D>(texName);
            }
            else {  // AssetBundle 配下ではなく、直アセットをロードする
                loadStream  = SceneResources.loadAsync<Texture2D>(texName);
            }

            return Observable.Create<Texture2D>((obs)=> {
                return loadStream.Select((Texture2D tex)=> {
                    // Whatever the load yields, null included, is stored under the hash. The key
                    // may already exist because the cache check above happens only when
                    // loadTexture is called, so a second load of the same name can finish first.
                    if(texCache_.ContainsKey(hash)) {
                        texCache_[hash]     = tex;
                    }
                    else {
                        texCache_.Add(hash, tex);
                    }
                    return tex;
                }).Subscribe(obs);
            });
        }

        /// <summary>
        /// テクスチャの取得（状態に依存した取得）
        /// </summary>
        /// <returns></returns>
        public
        Texture2D getTexture(int property) {
            // Returns null without initializing when there is no material; the explicit cast
            // throws InvalidCastException if the slot holds a texture that is not a Texture2D.
            if(null == material_) {
                return null;
            }

            initialize();

            return (Texture2D)material_.GetTexture(property);
        }

        /// <summary>
        /// テクスチャの差し替え
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public
        IObservable<Material> setTexture(string name, TexType texType = TexType.Main, Action<Material> func = null, float fadeSec = 0f) {
initialize();

            // For example, Rule gives the _RuleTex ID as property and the _RuleTexLevel ID as
            // level.
            int property    = getPropTexHash(texType);
            int level       = getPropTexHash(texType, true);

            // 表示状態に依存した取得
            return Observable.Create<Material>((obs)=> {
                // Per subscription: load the texture or take it from the cache, fade the level
                // from 1 to 0 over fadeSec, write the texture, run func on the material returned
                // by updateTexture, then fade the level from 0 to 1 and emit that material. With
                // fadeSec 0 each fade writes its end value at once.
                return loadTexture(name).SelectMany((Texture2D tex)=> {
                    return Observable.ToObservable(fadeTexture(level, 1f, 0f, fadeSec))
                    .Select((Unit _)=> {
                        return tex;
                    });
                })
                .Select((Texture2D tex)=> {
                    return updateTexture(tex, property);
                })
                .Select((Material mat)=> {
                    // func may receive null when the subclass has no graphic or renderer.
                    if(null != func) {
                        func(mat);
                    }
                    return mat;
                })
                .SelectMany((Material mat)=> {
                    return Observable.ToObservable(fadeTexture(level, 0f, 1f, fadeSec))
                    .Select((Unit _)=> {
                        return mat;
                    });
                }).Subscribe(obs);
            });
        }

        /// <summary>
        /// テクスチャを初期状態に戻す
        /// </summary>
        /// <param name="texType"></param>
        /// <param name="func"></param>
        public
        IObservable<Material> resetTexture(TexType texType = TexType.Main, Action<Material> func = null) {
            initialize();

            int property = getPropTexHash(texType);
            // fadeSec keeps its default of 0, so the texture captured by initialize is restored
            // without a visible fade.
            return setTexture(defaultTexName_[property], texType, func);
        }


        /// <summary>
        /// テクスチャを開放する
        /// </summary>
        /// <param name="tex"></param>
        /// <param name="property"></param>
        /// <param name="callGC"></param>
        public
        void removeTexture(Texture tex, int property, bool callGC = true) {
            initialize();

            // The key is CRC32 of the texture object's name. It matches entries added by
            // createDefault, and matches entries from loadTexture only when the requested name
            // equals the asset name.
            if(null != tex) {
                this.removeTexture(PMath.CRC32.compute(tex.name), property, callGC);
            }
        }

        /// <summary>
        /// テクスチャを開放する
        /// </summary>
        /// <param name="name"></param>
        /// <param name="property"></param>
        /// <param name="callGC"></param>
        public
        void removeTexture(string name, int property, bool callGC = true) {
            initialize();

            // Hashes the name the same way loadTexture does, so it must be the name originally
            // requested.
            this.removeTexture(PMath.CRC32.compute(name), property, callGC);
        }

        /// <summary>
        /// テクスチャを開放する
        /// </summary>
        /// <param name="hash"></param>
        /// <param name="property"></param>
        /// <param name="callGC"></param>
        public
        void removeTexture(uint hash, int property, bool callGC = true) {
            initialize();

            // An unknown hash does nothing, not even the optional collection.
            if(texCache_.ContainsKey(hash)) {
                if(null != texCache_[hash]) {
                    // The given slot is cleared on the material before Resources.UnloadAsset
                    // releases the cached texture.
                    updateTexture(null, property);
                    Resources.UnloadAsset(texCache_[hash]);
                }
                texCache_[hash]     = null;
                texCache_.Remove(hash);

                if(callGC) {
                    // Runs only when an entry was removed, and passes an empty completion
                    // callback.
                    RegularGarbageCollector.unloadResources(()=> {});
                }
            }
        }


        /// <summary>
        /// キャッシュを全開放
        /// </summary>
        public
        void cacheClear() {
            if(null == texCache_) {
                return;
            }

            // Drops the dictionary references only: no texture is unloaded and the material's
            // slots keep what they show.
            texCache_.Clear();
        }


        /// <summary>
        /// マテリアルカラーの設定
        /// </summary>
        /// <param name="r"></param>
        /// <param name="g"></param>
        /// <param name="b"></param>
        /// <param name="a"></param>
        public virtual void setColor(float r, float g, float b, float a = 1f) {
            // Dispatch is virtual: the Graphic subclass overrides this and the Color overload, so
            // there the color goes to the Graphic rather than the material.
            setColor(new Color(r, g, b, a));
        }

        public virtual void setColor(uint hex) {
            // Example: 0xFF000080 gives r 1, g 0, b 0, a about 0.502; under the Graphic subclass
            // the Color overload reached here is the override.
            setColor(hex2Color(hex));
        }

        public virtual void setColor(Color color) {
            // Does nothing when there is no material or its shader lacks the _Color property.
            if(null != material_ && material_.HasProperty(propHashColor_)) {
                material_.SetColor(propHashColor_, color);
            }
        }

        /// <summary>
        /// マテリアルカラーの取得
        /// </summary>
        /// <returns></returns>
        public virtual Color getColor() {
            if(null != material_ && material_.HasProperty(propHashColor_)) {
                return material_.GetColor(propHashColor_);
            }
            // Black is the fallback whenever the color cannot be read from the material.
            return Color.black;
        }

        /// <summary>
        /// 初期状態に戻す
        /// </summary>
        public
        void resetColor() {
            initialize();

            // defaultColor_ comes from the material in initialize, but the Graphic subclass
            // replaces it with the Graphic's color in its Start.
            setColor(defaultColor_);
        }

        /// <summary>
        /// カットオフ値
        /// </summary>
        public
        float Cutoff {
            get {
                if(null != material_ && material_.HasProperty(propHashCutoff_)) {
                    return material_.GetFloat(propHashCutoff_);
                }
                // Falls back to 1 when the value cannot be read; the setter does nothing in the
                // same cases.
                return 1f;
            }

            set {
                if(null != material_ && material_.HasProperty(propHashCutoff_)) {
                    material_.SetFloat(propHashCutoff_, value);
                }
            }
        }

        /// <summary>
        /// フェードステップ値
        /// </summary>
        public
        float Step {
            get {
                if(null != material_ && material_.HasProperty(propHashStep_)) {
                    return material_.GetFloat(propHashStep_);
                }
                // Same fallback of 1 as Cutoff; the setter likewise does nothing without a
                // material or property.
                return 1f;
            }

            set {
                if(null != material_ && material_.HasProperty(propHashStep_)) {
                    material_.SetFloat(propHashStep_, value);
                }
            }
        }


        /// <summary>
        /// Use this for initialization
        /// </summary>
        protected virtual void Awake() {
        }

        /// <summary>
        /// Use this for initialization
        /// </summary>
        protected virtual void Start() {
            // Initialization waits for a material so that initialize can capture defaults from it;
            // without one, it is left to the first lazy call.
            if(null != material_) {
                initialize();
            }
        }


        /// <summary>
        /// 初期化処理
        /// </summary>
        protected 
        void initialize() {
            // Runs once. If the first call happens while material_ is null, init_ is still set, no
            // defaults are recorded, and later calls never retry.
            if(init_) {
                return;
            }

            propHashMainTex_    = Shader.PropertyToID(MAIN_TEX);
            propHashRuleTex_    = Shader.PropertyToID(RULE_TEX);
            propHashSubTex_     = Shader.PropertyToID(SUB_TEX);

            propHashMainTexLevel_   = Shader.PropertyToID("_MainTexLevel");
            propHashRuleTexLevel_   = Shader.PropertyToID("_RuleTexLevel");
            propHashSubTexLevel_    = Shader.PropertyToID("_SubTexLevel");

            propHashCutoff_     = Shader.PropertyToID("_Cutoff");

            propHashStep_       = Shader.PropertyToID("_Step");

            propHashColor_      = Shader.PropertyToID("_Color");

            // 初期情報取得
            if(null != material_) {
                // Records each slot's current texture name and seeds the cache with it, so resetup
                // and resetTexture can return to these textures without loading.
                createDefault(propHashMainTex_, material_.GetTexture(propHashMainTex_));
                createDefault(propHashRuleTex_, material_.GetTexture(propHashRuleTex_));
                createDefault(propHashSubTex_, material_.GetTexture(propHashSubTex_));

                // The serialized override value is replaced by the queue the material has now.
                overrideRenderQueue_    = material_.renderQueue;

                defaultColor_           = material_.color;

                defaultStep_            = Step;
                // Despite the names, subOffset holds the tiling scale and subTile holds the
                // offset; they pack scale first to match the order setup and resetup use.
                Vector2 subOffset       = material_.GetTextureScale(SUB_TEX);
                Vector2 subTile         = material_.GetTextureOffset(SUB_TEX);
                defaultSubOffset_       = new Vector4(subOffset.x, subOffset.y, subTile.x, subTile.y);
            }

            init_ = true;
        }


        /// <summary>
        /// 初期状態を処理する
        /// </summary>
        /// <param name="property"></param>
        /// <param name="tex"></param>
        private 
        void createDefault(int property, Texture tex) {
            // An empty slot is still recorded as null so resetup and resetTexture find a key; only
            // existing textures enter the cache, keyed by their own name.
            if(null == tex) {
                defaultTexName_[property]   = null;
            }
            else {
                defaultTexName_[property]   = tex.name;

                uint    hash    = CRC32.compute(tex.name);

                // The explicit cast throws InvalidCastException for a slot texture that is not a
                // Texture2D.
                texCache_[hash] = (Texture2D)tex;
            }
        }

        /// <summary>
        /// メイン画像名を取得する
        /// </summary>
        /// <param name="id"></param>
        protected
        virtual string getMainTexName(uint id) {
            // Each getter here reads the fade table singleton by id; subclasses can override any
            // of them.
            Universal_FadeTableAccessor fade    = Universal_FadeTableAccessor.Instance;
            return fade.getMainTexName(id);
        }

        /// <summary>
        /// ルール画像名を取得する
        /// </summary>
        /// <param name="id"></param>
        protected
        virtual string getRuleTexName(uint id) {
            Universal_FadeTableAccessor fade    = Universal_FadeTableAccessor.Instance;
            return fade.getRuleTexName(id);
        }

        /// <summary>
        /// サブ画像名を取得する
        /// </summary>
        /// <param name="id"></param>
        protected
        virtual string getSubTexName(uint id) {
            Universal_FadeTableAccessor fade    = Universal_FadeTableAccessor.Instance;
            return fade.getSubTexName(id);
        }

        /// <summary>
        /// メイン画像のカラーを取得する
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        protected
        virtual uint getMainColor(uint id) {
            Universal_FadeTableAccessor fade    = Universal_FadeTableAccessor.Instance;
            return fade.getMainColor(id);
        }

        /// <summary>
        /// ルール画像のステップを取得する
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        protected
        virtual float getRuleStep(uint id) {
            Universal_FadeTableAccessor fade    = Universal_FadeTableAccessor.Instance;
            return fade.getRuleStep(id);
        }

        /// <summary>
        /// サブ画像のオフセット、タイルを取得する
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        protected
        virtual float[] getSubOffset(uint id) {
            Universal_FadeTableAccessor fade    = Universal_FadeTableAccessor.Instance;
            // setup applies the converted array only when it holds at least four values.
            return fade.getSubOffset(id).toArray();
        }

        /// <summary>
        /// マテリアルの情報更新
        /// </summary>
        /// <param name="origin"></param>
        protected abstract void updateMaterial(Material origin);

        /// <summary>
        /// マテリアルのテクスチャ情報更新
        /// </summary>
        /// <param name="tex"></param>
        /// <param name="property"></param>
        protected abstract Material updateTexture(Texture2D tex, int property);


        /// <summary>
        /// プロパティIDを取得する
        /// </summary>
        /// <returns></returns>
        protected
        int getPropTexHash(TexType type, bool level = false) {
            // Returns the level ID when level is true, otherwise the texture ID; a value outside
            // the enum returns 0, and before initialize every ID here is 0.
            switch(type) {
            case TexType.Main:  return level ? propHashMainTexLevel_ : propHashMainTex_;
            case TexType.Rule:  return level ? propHashRuleTexLevel_ : propHashRuleTex_;
            case TexType.Sub:   return level ? propHashSubTexLevel_ : propHashSubTex_;
            }
            return 0;
        }



        /// <summary>
        /// フェードさせる
        /// 
        /// ※ if(0 == sec) { yield break; }  はしてはならない
        /// 引数で設定された情報を "必ず" シェーダーに通知すること（テクスチャとの組が不整合になる）
        /// </summary>
        /// <param name="property"></param>
        /// <param name="srcLevel"></param>
        /// <param name="desLevel"></param>
        /// <param name="sec"></param>
        /// <returns></returns>
        private 
        IEnumerator fadeTexture(int property, float srcLevel, float desLevel, float sec) {
            // With no material nothing is written and the coroutine ends at once.
            if(null == material_) {
              yield break;
            }

            srcLevel    = Mathf.Clamp01(srcLevel);
            desLevel    = Mathf.Clamp01(desLevel);

            float   t       = 0;
            float   rate    = 0;
            // A sec of 0 or below skips the loop and leaves only the final write. Example: with
            // sec 0.2 and 0.05 added per frame, rate rises by about 0.25 per frame, so a 1-to-0
            // fade writes roughly 0.75, 0.5, 0.25 and 0 before the break.
            while(0f < sec) {
                t   += Timer.Statics.fixedDeltaT();
                rate    = t/sec;
                material_.SetFloat(property, Mathf.Lerp(srcLevel, desLevel, Mathf.Clamp01(rate)));

                if(1f <= rate) {
                    break;
                }

                // Through Observable.ToObservable, each yield waits one frame before the next
                // step.
                yield return null;
            }
            // Writes the exact end level even when the loop never ran, so the level always ends
            // where the texture swap expects it.
            material_.SetFloat(property, desLevel);
        }
        

        /// <summary>
        /// HEXを変換する
        /// 
        /// "0xFFFFFFFF" のような場合に使用ください
        /// </summary>
        /// <param name="hex"></param>
        /// <returns></returns>
        protected
        Color hex2Color(uint hex) {
            // Reads the value as RGBA, one byte per channel from the highest byte down, each
            // divided by 255; e.g. 0x00FF00FF gives r 0, g 1, b 0, a 1.
            Color   color   = Color.clear;
            color.r = (float)((hex >> 24) & 0xff) / 255;
            color.g = (float)((hex >> 16) & 0xff) / 255;
            color.b = (float)((hex >> 8) & 0xff) / 255;
            color.a = (float)(hex & 0xff) / 255;

            return color;
        }
    }


    /// <summary>
    /// フェードコントローラ
    /// </summary>
    public class UniversalFadeGraphicCtrl : UniversalFadeCtrl
    {
        /// <summary>
        /// Awake uses the Graphic on this GameObject when none is assigned.
        /// </summary>
        [SerializeField]
        protected
        UnityEngine.UI.Graphic  graphic_            = null;

        /// <summary>
        /// When set, updateTexture resizes a RawImage to its texture's native size after each main
        /// texture swap.
        /// </summary>
        [SerializeField]
        protected
        bool            isNativeSize_       = false;

        /// <summary>
        /// Sets the sync direction in Awake and Update: true pushes cutoff_ and step_ into the
        /// material, false copies the material's values back into them.
        /// </summary>
        [SerializeField]
        protected
        bool            isOperationInspector_  = false;

        [SerializeField]
        [Range(0f, 1f)]
        protected
        float           cutoff_             = 0;

        [SerializeField]
        [Range(0f, 1f)]
        protected
        float           step_               = 0;


        /// <summary>
        /// Guards setupDefaultTransform so anchors and size are captured on the first setFullScreen
        /// only.
        /// </summary>
        private
        bool            isDefaultSetting_       = false;

        private Vector2 defaultAnchorMin_       = Vector2.zero;

        private Vector2 defaultAnchorMax_       = Vector2.zero;

        private Vector2 defaultSizeDelta_       = Vector2.zero;


        public
        UniversalFadeGraphicCtrl() {
        }

        /// <summary>
        /// 描画のオンオフ
        /// </summary>
        /// <param name="enabled"></param>
        public override void setDrawEnabled(bool enabled) {
            // Toggling Graphic.enabled hides or shows it without touching the material.
            if(null != graphic_) {
                graphic_.enabled    = enabled;
            }
        }

        /// <summary>
        /// 画面サイズに合わせて拡大
        /// </summary>
        public override void setFullScreen() {
            // The first call captures the current anchors and rect size; later calls reuse them,
            // so resizing done in between does not change the defaults.
            setupDefaultTransform();

            // ここに来る時点で Canvas の解像度は標準なので、Anchorまわりの設定で拡縮が出来るはず

            if(AspectChecker.isStandardScreen()) {  // standard ... アンカー設定で修正できる
                // A standard screen restores the captured anchors and assigns the captured rect
                // size to sizeDelta.
                graphic_.rectTransform.anchorMin    = defaultAnchorMin_;
                graphic_.rectTransform.anchorMax    = defaultAnchorMax_;

                graphic_.rectTransform.sizeDelta    = defaultSizeDelta_;
            }
            else {  // フルスクリーン・縦横比が異なる ... 解像度オーバー値を起こしておく
                // Reads the parent's rect, so the graphic must have a parent transform.
                RectTransform   parent  = transform.parent.GetComponent<RectTransform>();
                if(null != parent) {
                    float   height  = 0;
                    float   width   = 0 ;
                    // Example: a captured size of 1136 x 640 under a 1000 x 1500 parent takes this
                    // branch, giving height 1502 and width 1500 / 640 * 1136 = 2662.5, so the
                    // captured aspect ratio is kept and the parent is covered with 2 units to
                    // spare.
                    if(parent.rect.width <= parent.rect.height) {    // 縦長基準
                        height   = parent.rect.height + 2f;
                        width    = parent.rect.height/defaultSizeDelta_.y*defaultSizeDelta_.x;
                    }
                    else {  // 横長基準
                        // Landscape parent: the width is the parent width plus 2 and the height
                        // scales by the captured aspect ratio.
                        height   = parent.rect.width/defaultSizeDelta_.x*defaultSizeDelta_.y;
                        width    = parent.rect.width + 2f;
                    }

                    graphic_.rectTransform.anchorMin    = defaultAnchorMin_;
                    graphic_.rectTransform.anchorMax    = defaultAnchorMax_;

                    graphic_.rectTransform.sizeDelta    = new Vector2(width, height);
                }
                else {  // fatal
                    // Anchors stretch across the anchor rect, and a sizeDelta of 4 then adds 4
                    // units to each axis beyond it.
                    graphic_.rectTransform.anchorMin    = Vector2.zero;
                    graphic_.rectTransform.anchorMax    = Vector2.one;

                    graphic_.rectTransform.sizeDelta    = new Vector2(4, 4);
                }
            }
        }


        /// <summary>
        /// マテリアルカラーの設定
        /// </summary>
        /// <param name="r"></param>
        /// <param name="g"></param>
        /// <param name="b"></param>
        /// <param name="a"></param>
        public override void setColor(float r, float g, float b, float a = 1f) {
            if(null != graphic_) {
                // Writes the Graphic color rather than the material; Update then copies it into
                // the material's _Color.
                graphic_.color  = new Color(r, g, b, a);
            }
        }

        public override void setColor(Color color) {
            if(null != graphic_) {
                graphic_.color  = color;
            }
        }

        /// <summary>
        /// マテリアルカラーの取得
        /// </summary>
        /// <returns></returns>
        public override Color getColor() {
            if(null != graphic_) {
                // Reads the Graphic color, not the material's.
                return graphic_.color;
            }
            return Color.black;
        }


        /// <summary>
        /// マテリアルの情報を更新する
        /// </summary>
        /// <param name="origin"></param>
        protected 
        override void updateMaterial(Material origin) {
            if(
                (null == graphic_) ||
                (null == graphic_.material)
            ) {
                return;
            }

            // Comparing with material_ stops a repeated call on the current instance from cloning
            // it again.
            if(material_ == origin) { // 変化なし
                return;
            }

            // Color of the material being replaced; it is carried over only under the render queue
            // override.
            Color   color   = graphic_.material.color;
            // The clone gives this object its own material, so property writes here do not reach
            // the material asset it was copied from.
            graphic_.material   = new Material(origin);

            if(useOverrideRenderQueue_) {
                graphic_.material.renderQueue   = overrideRenderQueue_;
                graphic_.material.color         = color;
            }

            // Read back from the Graphic so material_ refers to the instance the Graphic actually
            // uses.
            material_       = graphic_.material;
        }

        /// <summary>
        /// テクスチャの差し替え
        /// </summary>
        /// <param name="tex"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        protected
        override Material updateTexture(Texture2D tex, int property) {
            if(
                (null == graphic_) ||
                (null == graphic_.material)
            ) {
                return null;
            }
            
            // A RawImage displays RawImage.texture, so the main texture goes there and also to the
            // material's main texture.
            UnityEngine.UI.RawImage raw = graphic_.GetComponent<UnityEngine.UI.RawImage>();
            if((propHashMainTex_ == property) && (null != raw) ) {
                raw.texture = tex;
                if(isNativeSize_) {
                    raw.SetNativeSize();
                }

                graphic_.material.mainTexture   = tex;
            }
            else {  // main_ と sub_ は画像を別にするため、共有しない
                // Rule and sub textures, and the main texture when there is no RawImage, go to the
                // material under the given property ID.
                graphic_.material.SetTexture(property, tex);
            }

            // The returned material is what setTexture passes to its callback.
            return graphic_.material;
        }


        /// <summary>
        /// Use this for initialization
        /// </summary>
        protected override void Awake() {
            base.Awake();

            // Falls back to the Graphic on the same object; the lines after this assume one
            // exists.
            if(null == graphic_) {
                graphic_    = gameObject.GetComponent<UnityEngine.UI.Graphic>();
            }


            // Material Instance
            updateMaterial(graphic_.material);

            // Awake applies the chosen direction once; Update then keeps it in sync every frame.
            if(isOperationInspector_) {
                Cutoff  = cutoff_;
                Step    = step_;
            }
            else {
                cutoff_ = Cutoff;
                step_   = Step;
            }
        }

        /// <summary>
        /// Use this for initialization
        /// </summary>
        protected override void Start() {
            base.Start();

            if(null != graphic_) {
                // Replaces the material color captured by initialize in base.Start, so resetColor
                // returns to the Graphic's own color.
                defaultColor_   = graphic_.color;
            }
        }

        /// <summary>
        /// Update is called once per frame
        /// </summary>
        protected void Update() {
            // Each frame with a material: copy the Graphic color into the material's _Color
            // through the base setter when they differ, then sync cutoff and step in the direction
            // isOperationInspector_ selects.
            if(null != material_) {
                if(
                   (null != graphic_) &&
                   graphic_.color != base.getColor()
                ) {
                    base.setColor(graphic_.color);
                }
            
                if(isOperationInspector_) {
                    if(Cutoff != cutoff_) {
                        Cutoff  = cutoff_;
                    }

                    if(Step != step_) {
                        Step    = step_;
                    }
                }
                else {
                    if(cutoff_ != Cutoff) {
                        cutoff_ = Cutoff;
                    }

                    if(step_ != Step) {
                        step_   = Step;
                    }
                }
            }
        }

        /// <summary>
        /// デフォルトの情報を格納する
        /// </summary>
        private void setupDefaultTransform() {
            if(isDefaultSetting_) {
                return;
            }
            isDefaultSetting_   = true;

            defaultAnchorMin_   = graphic_.rectTransform.anchorMin;
            defaultAnchorMax_   = graphic_.rectTransform.anchorMax;

            // Stores rect.size, the actual laid-out size, which setFullScreen later assigns to
            // sizeDelta.
            defaultSizeDelta_   = graphic_.rectTransform.rect.size;
        }
    }


    /// <summary>
    /// フェードコントローラ
    /// </summary>
    public class UniversalFadeRendererCtrl : UniversalFadeCtrl
    {
        /// <summary>
        /// Awake uses the Renderer on this GameObject when none is assigned.
        /// </summary>
        [SerializeField]
        private 
        Renderer    render_             = null;

        private
        bool        isDefaultSetting_   = false;

        /// <summary>
        /// Set in Awake and again in Start; the first setFullScreen call then records the current
        /// scale, and later calls restore it.
        /// </summary>
        private
        Vector3     defaultScale_       = Vector3.zero;


        public
        UniversalFadeRendererCtrl() {
        }

        /// <summary>
        /// 描画のオンオフ
        /// </summary>
        /// <param name="enabled"></param>
        public override void setDrawEnabled(bool enabled) {
            render_.enabled = enabled;
        }

        /// <summary>
        /// 画面サイズに合わせて拡大
        /// </summary>
        public override void setFullScreen() {
            setupDefaultTransform();

            // The first call records the current scale and reapplies it unchanged; later calls
            // return the object to that recorded scale.
            render_.transform.localScale    = defaultScale_;
        }

        /// <summary>
        /// マテリアルの情報を更新する
        /// </summary>
        /// <param name="origin"></param>
        protected 
        override void updateMaterial(Material origin) {
            if(
                (null == render_) ||
                (null == render_.material)
            ) {
                return;
            }

            // Comparing with material_ stops a repeated call on the current instance from cloning
            // it again.
            if(material_ == origin) { // 変化なし
                return;
            }

            // Color of the material being replaced; it is carried over only under the render queue
            // override.
            Color   color   = render_.material.color;
            render_.material    = new Material(origin);

            if(useOverrideRenderQueue_) {
                render_.material.renderQueue    = overrideRenderQueue_;
                render_.material.color          = color;
            }

            material_       = render_.material;
        }

        /// <summary>
        /// テクスチャの差し替え
        /// </summary>
        /// <param name="tex"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        protected
        override Material updateTexture(Texture2D tex, int property) {
            if(
                (null == render_) ||
                (null == render_.material)
            ) {
                return null;
            }

            if(propHashMainTex_ == property) {
                // The main slot goes through Material.mainTexture; rule and sub use the given
                // property ID.
                render_.material.mainTexture   = tex;
            }
            else {  // main_ と sub_ は画像を別にするため、共有しない
                render_.material.SetTexture(property, tex);
            }

            return render_.material;
        }


        /// <summary>
        /// Use this for initialization
        /// </summary>
        protected 
        override void Awake() {
            base.Awake();
            
            if(null == render_) {
                render_ = gameObject.GetComponent<Renderer>();
            }

            // Captured before the material swap; Start captures it again after all Awake calls.
            defaultScale_           = render_.transform.localScale;

            // Material Instance
            updateMaterial(render_.material);
        }

        /// <summary>
        /// Use this for initialization
        /// </summary>
        protected override void Start() {
            base.Start();

            if(null != render_) {
                defaultScale_       = render_.transform.localScale;
            }
        }

        /// <summary>
        /// デフォルトの情報を格納する
        /// </summary>
        private void setupDefaultTransform() {
            if(isDefaultSetting_) {
                return;
            }
            isDefaultSetting_   = true;

            // Recorded once, so later scale changes are undone by each setFullScreen call.
            defaultScale_       = render_.transform.localScale;
        }
    }
}
