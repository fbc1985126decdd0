/*
 * Test screen for asynchronous AssetBundle loading through AsyncAssetLoader, with one button per
 * loading pattern: bundle only, a single asset, three assets in parallel, three in sequence, a
 * coroutine-driven sequence, and a result handler that fails. Loaded textures are shown in the
 * imgaes_ RawImages. Every pattern first calls clear, which unloads the shown textures and
 * disposes the previous subscription, so only one load is live at a time. The live load's handle
 * is kept in cancel_. The coroutine pattern keeps no handle, so the cancel button also stops
 * coroutines.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;






using UniRx;
using Container;
using IO;



namespace Sandbox
{
    using UnityObject = UnityEngine.Object;

    public class AsyncLoadTest2:MonoBehaviour
    {
        /// <summary>
        /// Display targets; the loaders write to elements 0 to 2, so the array needs at least three
        /// entries.
        /// </summary>
        [SerializeField]
        UnityEngine.UI.RawImage[]   imgaes_;
        IDisposable                 cancel_;


        void loadAB()
        {
            clear();
            // Subscribes with no handlers, so only the bundle is loaded and nothing is shown;
            // keeping the subscription lets clear or cancel release it.
            cancel_ = AsyncAssetLoader.loadAssetBundleAsync("assets/scene/unitAssets.unity3d").Subscribe();
        }
        /// <summary>
        /// Loads every object in the bundle as UnityObject; the per-item handler is empty, so
        /// nothing is displayed.
        /// </summary>
        void loadAll()
        {
            clear();
            // AssetBundleを読み込む
            var ab  = AsyncAssetLoader.loadAssetBundleAsync("assets/scene/unitAssets.unity3d");
            // 内部にあるキャラテクスチャを全部読み込む
            cancel_ =
                ab.loadAllAsync<UnityObject>()
                .Subscribe(r=>Array.ForEach(r, sr=>{}));
        }
        void loadSingle()
        {
            clear();
            // Chains the asset load onto the bundle load; the texture goes to element 0, and the
            // empty error handler absorbs a failure.
            cancel_ =
                AsyncAssetLoader.loadAssetBundleAsync("assets/scene/unitAssets.unity3d")        // AssetBundle読込
                    .loadAsync<Texture2D>("bun0_0_001_1_tex")                                   // 読み込んだAsetBundle対して、ロードしたいアセットを指定
                    .Subscribe(r=>imgaes_[0].texture=r, ex=> { /* 読み込み失敗 */ });
        }
        /// <summary>
        /// Same load as loadSingle, but the result handler writes to imgaes_[100]; the エラー発生 button
        /// calls this.
        /// </summary>
        void loadSingleException()
        {
            clear();
            cancel_ =
                AsyncAssetLoader.loadAssetBundleAsync("assets/scene/unitAssets.unity3d")        // AssetBundle読込
                    .loadAsync<Texture2D>("bun0_0_001_1_tex")                                   // 読み込んだAsetBundle対して、ロードしたいアセットを指定
                    .Subscribe(r=>imgaes_[100].texture=r, ex=> { /* 読み込み失敗 */ });
        }
        /// <summary>
        /// Publish().RefCount() lets the three loadAsync chains share one subscription to the
        /// bundle load, connected by the first subscriber and dropped when the last one ends. Each
        /// Select shows its texture as soon as it arrives, and WhenAll emits only after all three.
        /// </summary>
        void loadPara()
        {
            clear();
            // AssetBundleを読み込む / Publish() + RefCount() で参照カウンタ付きに
            var ab = AsyncAssetLoader.loadAssetBundleAsync("assets/scene/unitAssets.unity3d").Publish().RefCount();
            // 並行で複数アセットを読み込む
            cancel_ = UniRx.Observable.WhenAll(
                ab.loadAsync<Texture2D>("bun0_0_001_1_tex").Select(r=>{imgaes_[0].texture=r; return (Texture)r;}),
                ab.loadAsync<Texture2D>("bun0_1_001_1_tex").Select(r=>{imgaes_[1].texture=r; return (Texture)r;}),
                ab.loadAsync<Texture2D>("bun0_1_002_1_tex").Select(r=>{imgaes_[2].texture=r; return (Texture)r;})
                )
                .Subscribe(_=>{}, ex=>{}/* 読み込み失敗 */);
        }
        /// <summary>
        /// Same parallel load, but nothing is shown until WhenAll has all three results.
        /// </summary>
        void loadParaSync()
        {
            clear();
            // AssetBundleを読み込む / Publish() + RefCount() で参照カウンタ付きに
            var ab = AsyncAssetLoader.loadAssetBundleAsync("assets/scene/unitAssets.unity3d").Publish().RefCount();
            // 並行で複数アセットを読み込む
            cancel_ = UniRx.Observable.WhenAll(
                ab.loadAsync<Texture2D>("bun0_0_001_1_tex"),
                ab.loadAsync<Texture2D>("bun0_1_001_1_tex"),
                ab.loadAsync<Texture2D>("bun0_1_002_1_tex")
                )
                .Subscribe(
                    r=>
                    {
                        // WhenAll keeps argument order, so r[0] is the first loadAsync result and
                        // goes to imgaes_[0].
                        imgaes_[0].texture=r[0];
                        imgaes_[1].texture=r[1];
                        imgaes_[2].texture=r[2];
                    },
                    ex  => { /* 読み込み失敗 */ },
                    ()=>{}
                    );
        }
        void loadSequence()
        {
            clear();
            // 3種類のハンドラを作成
            System.Func<AssetBundleAccessor, IObservable<Texture2D>>[] asyncs =
            {
                r=>r.loadAsync<Texture2D>("bun0_0_001_1_tex", null)  .Do(sr=>imgaes_[0].texture=sr),
                r=>r.loadAsync<Texture2D>("bun0_1_001_1_tex", null)  .Do(sr=>imgaes_[1].texture=sr),
                r=>r.loadAsync<Texture2D>("bun0_1_002_1_tex", null)  .Do(sr=>imgaes_[2].texture=sr)
            };
            // Each handler in asyncs shows its own texture through Do, which is why the onNext
            // below is empty.
            cancel_ =
            AsyncAssetLoader.loadAssetBundleAsync("assets/scene/unitAssets.unity3d")    // AssetBundle読込
                    .loadSequential(asyncs)                                                 // ロード実効
                    .Subscribe(
                        _=>{}, // ハンドラを順番に呼ぶので何もしない
                        ex    =>{}, // 読み込み失敗
                        ()=>{}
                    );
        }
        /// <summary>
        /// Each yield waits for one observable to finish before the next load starts. Nothing is
        /// stored in cancel_, so only StopAllCoroutines stops this sequence.
        /// </summary>
        IEnumerator loadSequenceCoroutine()
        {
            clear();
            // AssetBundleを読み込む
            AssetBundleAccessor ab = null;
            // Do captures the emitted accessor into ab for the loads below; the cast expects the
            // loader to emit an AssetBundleAccessor.
            yield return
            AsyncAssetLoader.loadAssetBundleAsync("assets/scene/unitAssets.unity3d")    // AssetBundle
            .Do(r=>ab=(AssetBundleAccessor)r)                                             // ハンドラ

            .StartAsCoroutine();

            // 一つ目のアセットを読み込み、表示
            {
                
                // Given an error handler, a failed load ends in it and the coroutine moves on to
                // the next asset.
                yield return
                ab
                .loadAsync<Texture2D>("bun0_0_001_1_tex", null)
                .StartAsCoroutine(r=>imgaes_[0].texture=r, ex=>{ /* 読み込み失敗 */ });
            }
            // 二つ目のアセットを読み込み、表示
            {
                yield return
                ab
                .loadAsync<Texture2D>("bun0_1_001_1_tex", null)
                .StartAsCoroutine(r=>imgaes_[1].texture=r, ex=>{ /* 読み込み失敗 */ });
            }
            // 三つ目のアセットを読み込み、表示
            {
                yield return
                ab
                .loadAsync<Texture2D>("bun0_1_002_1_tex", null)
                .StartAsCoroutine(r=>imgaes_[2].texture=r, ex=>{ /* 読み込み失敗 */ });
            }

            // The coroutine disposes the accessor it captured; stopping the coroutine earlier
            // never reaches this line.
            ab.Dispose();
        }


        /// <summary>
        /// Unloads each displayed texture with Resources.UnloadAsset before dropping the reference,
        /// then disposes the running subscription.
        /// </summary>
        void clear()
        {
            Array.ForEach(imgaes_, i=>{
                Resources.UnloadAsset(i.texture);
                i.texture = null;
            });
            if(cancel_!=null){
                cancel_.Dispose();
                cancel_ = null;
            }
        }


        void OnGUI()
        {
            Diagnostics.DefaultGUI.noticeUpdateVariableScreenByOnGUI();

            const float minHeight = 48f;
            GUILayout.BeginArea(new Rect(4,0,256,512));
            {
                // While IsLoading is true, only the status label and the cancel button are drawn,
                // so a new load cannot start over one in flight.
                var isLoading = SceneResources.IsLoading;

                GUILayout.Label("Status:"+(!isLoading?"完了":"読込中") +" frame:"+Time.frameCount);

                if (GUILayout.Button("読み込みキャンセル", GUILayout.MinHeight(minHeight)))
                {
                    if (cancel_ != null){
                        cancel_.Dispose();
                        cancel_ = null;
                    }
                    StopAllCoroutines();
                }

                if (!isLoading)
                {
                    if (GUILayout.Button("消去", GUILayout.MinHeight(minHeight)))
                    {
                        clear();
                    }
                    if (GUILayout.Button("AB読み込みだけ", GUILayout.MinHeight(minHeight)))
                    {
                        loadAB();
                    }
                    if (GUILayout.Button("単一読み込み", GUILayout.MinHeight(minHeight)))
                    {
                        loadSingle();
                    }
                    if (GUILayout.Button("複数読み込み [並行]", GUILayout.MinHeight(minHeight)))
                    {
                        loadPara();
                    }
                    if (GUILayout.Button("複数読み込み [並行] + 結果は[同期]", GUILayout.MinHeight(minHeight)))
                    {
                        loadParaSync();
                    }
                    if (GUILayout.Button("順次読み込み", GUILayout.MinHeight(minHeight)))
                    {
                        loadSequence();
                    }
                    if (GUILayout.Button("コールーチンと組み合わせ", GUILayout.MinHeight(minHeight)))
                    {
                        // Started with StartCoroutine, because the iterator does nothing until it
                        // is run.
                        StartCoroutine(loadSequenceCoroutine());
                    }
                    
                    if (GUILayout.Button("エラー発生", GUILayout.MinHeight(minHeight)))
                    {
                        loadSingleException();
                    }
                }
            }
            GUILayout.EndArea();
        }

    }



}
