/*
 * Demonstrates several ways of loading three named textures through SceneResources.loadAsync into
 * RawImage slots: a single load, a single load with an error handler, sequential loading with
 * Concat, parallel loading with Merge, WhenAll, a coroutine, and nested callbacks. cancel_ holds
 * the handle of the current load, and every pattern starts with clear, which blanks all images and
 * disposes that handle. OnGUI shows the loading status and a cancel button, and shows the load
 * buttons only while SceneResources.IsLoading is false.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Sandbox
{
    /// <summary>
    /// Async load test.
    /// </summary>
    public class AsyncLoadTest : MonoBehaviour
    {
        /// <summary>
        /// Positions match imgaes_ slots 0 to 2 in the patterns that index directly.
        /// </summary>
        private static readonly string[] assetNames_g = new string[]
        {
            "font_ise_01_00",
            "font_ise_02_00",
            "font_ise_03_00",
        };

        /// <summary>
        /// The index-based patterns use slots 0 to 2, so at least three images are needed.
        /// </summary>
        [SerializeField]
        private RawImage[] imgaes_;

        /// <summary>
        /// Completion callbacks set this to null, so clear and the cancel button skip a load that
        /// has already finished.
        /// </summary>
        private IDisposable cancel_;

        /// <summary>
        /// 単一の非同期リソースの読込
        /// </summary>
        private void loadAsyncRxSingle()
        {
            clear();
            // OnNext puts the texture into slot 0; OnCompleted releases the handle.
            cancel_ = SceneResources.loadAsync<Texture2D>(assetNames_g[0])
                .Subscribe(r => { imgaes_[0].texture = r; }
                           , ()
                           => {
                                  // complete時に行うこと:渡した回数だけ呼ばれる
                                  cancel_ = null;
                              });
        }

        /// <summary>
        /// 単一の非同期リソースの例外有無発生
        /// </summary>
        private void loadAsyncRxSingleException()
        {
            clear();
            // The value handler writes to slot 10 instead of slot 0, and the onError handler is
            // empty, so errors that reach it are swallowed.
            cancel_ = SceneResources.loadAsync<Texture2D>(assetNames_g[0])
                .Subscribe(r => { imgaes_[10].texture = r; }
                       , ex
                       => {
                          }
                       , ()
                           => {
                                  // complete時に行うこと:渡した回数だけ呼ばれる
                                  cancel_ = null;
                              });
        }

        /// <summary>
        /// 複数の非同期リソースの逐次読込
        /// </summary>
        private void loadsAsyncRxSeq()
        {
            clear();
            // Concat subscribes to each load only after the previous one completes, so textures
            // arrive in name order; Zip pairs the nth texture with the nth image, and each paired
            // emission sets cancel_ to null.
            cancel_ = assetNames_g.ToObservable()
                .Select(n => SceneResources.loadAsync<Texture2D>(n))
                .Concat()
                .Zip(imgaes_.ToObservable().Select(x => x), (tex, img) => img.texture = tex)
                .Subscribe(_ => cancel_ = null);
        }

        /// <summary>
        /// 複数の非同期リソースの並行読込
        /// </summary>
        private void loadsAsyncRxPara()
        {
            clear();
            // Merge subscribes to all loads at once, so textures arrive in completion order and
            // Zip fills slots by arrival: if the third font finishes first, it lands in slot 0.
            cancel_ = assetNames_g.ToObservable()
                .Select(n => SceneResources.loadAsync<Texture2D>(n))
                .Merge() // Merge.
                .Zip(imgaes_.ToObservable().Select(x => x), (tex, img) => img.texture = tex)
                .Subscribe(_ => cancel_ = null);
        }

        /// <summary>
        /// 複数の非同期リソースの並行読込および同期
        /// </summary>
        private void loadsAsyncRxParaSync()
        {
            clear();
            // WhenAll emits once, after all three have finished, with results in argument order,
            // so r[i] matches assetNames_g[i] whatever order they finish in.
            cancel_ = Observable.WhenAll(
                    SceneResources.loadAsync<Texture2D>(assetNames_g[0]),
                    SceneResources.loadAsync<Texture2D>(assetNames_g[1]),
                    SceneResources.loadAsync<Texture2D>(assetNames_g[2]))
                .Subscribe(r => {
                    imgaes_[0].texture = r[0];
                    imgaes_[1].texture = r[1];
                    imgaes_[2].texture = r[2];
                });
        }

        /// <summary>
        /// コルーチン内からの利用
        /// </summary>
        /// <returns>The async rx coroutine.</returns>
        private System.Collections.IEnumerator loadsAsyncRxCoroutine()
        {
            clear();
            // Pairs each name with its target image, so each iteration's callback writes to its
            // own slot.
            var ary = new []
            {
                new KeyValuePair<string, RawImage>(assetNames_g[0], imgaes_[0]),
                new KeyValuePair<string, RawImage>(assetNames_g[1], imgaes_[1]),
                new KeyValuePair<string, RawImage>(assetNames_g[2], imgaes_[2]),
            };
            foreach (var it in ary)
            {
                // Waits for each load before starting the next; this handle is not kept in
                // cancel_, so only StopAllCoroutines ends it.
                yield return SceneResources.loadAsync<Texture2D>(it.Key)
                    .StartAsCoroutine(r => { it.Value.texture = r; });
            }
        }

        /// <summary>
        /// マルチスレッドファクトリによる面倒なコールバック記述
        /// </summary>
        private void loadsAsync()
        {
            clear();
            // Each callback starts the next load and replaces cancel_ with that load's handle, so
            // cancelling always disposes the load in flight; the last callback clears it.
            cancel_ = SceneResources.loadAsync<Texture2D>(assetNames_g[0], r0
                                                          => {
                                                              imgaes_[0].texture = r0;
                                                              cancel_ = SceneResources.loadAsync<Texture2D>(assetNames_g[1], r1
                                                                                                            => {
                                                                                                                   imgaes_[1].texture = r1;
                                                                                                                   cancel_ = SceneResources.loadAsync<Texture2D>(assetNames_g[2], r2
                                                                                                                       => {
                                                                                                                              imgaes_[2].texture = r2;
                                                                                                                              cancel_ = null;
                                                                                                                          });
                                                                                                               });
                                                          });
        }

        /// <summary>
        /// 消去
        /// </summary>
        private void clear()
        {
            // Every slot is blanked, including any that a cancelled load had already filled.
            Array.ForEach(imgaes_, i => { i.texture = null; });
            if (cancel_ != null)
            {
                cancel_.Dispose();
                cancel_ = null;
            }
        }

        /// <summary>
        /// GUI
        /// </summary>
        private void OnGUI()
        {
            // ノーチス
            Diagnostics.DefaultGUI.noticeUpdateVariableScreenByOnGUI();

            // Minimum height given to every button below.
            float height = 48;

            // 適当なクリアエリア
            GUILayout.BeginArea(new Rect(4, 0, 256, 512));

            // Read once per OnGUI pass, so the status label and the visible buttons agree.
            bool state = SceneResources.IsLoading;
            {
                GUILayout.Label(string.Format("Status:{0} frame:{1}", !state ? "完了" : "読込中", Time.frameCount));
                if (GUILayout.Button("読み込みキャンセル", GUILayout.MinHeight(height)))
                {
                    if (cancel_ != null)
                    {
                        cancel_.Dispose();
                        cancel_ = null;
                    }
                    // Also stops loadsAsyncRxCoroutine, which cancel_ does not track.
                    this.StopAllCoroutines();
                }

                // Load buttons are shown only when nothing is loading, so a new request cannot be
                // started on top of a running one.
                if (!state)
                {
                    if (GUILayout.Button("消去", GUILayout.MinHeight(height)))
                    {
                        clear();
                    }

                    if (GUILayout.Button("単一読み込み", GUILayout.MinHeight(height)))
                    {
                        loadAsyncRxSingle();
                    }

                    if (GUILayout.Button("複数読み込み[逐次]", GUILayout.MinHeight(height)))
                    {
                        loadsAsyncRxSeq();
                    }

                    if (GUILayout.Button("複数読み込み[並行]", GUILayout.MinHeight(height)))
                    {
                        loadsAsyncRxPara();
                    }

                    if (GUILayout.Button("複数読み込み[並行]+[同期]", GUILayout.MinHeight(height)))
                    {
                        loadsAsyncRxParaSync();
                    }

                    if (GUILayout.Button("コールーチンと組み合わせ", GUILayout.MinHeight(height)))
                    {
                        StartCoroutine(loadsAsyncRxCoroutine());
                    }

                    if (GUILayout.Button("複数読み込み[逐次] callback型", GUILayout.MinHeight(height)))
                    {
                        loadsAsync();
                    }

                    if (GUILayout.Button("エラー発生", GUILayout.MinHeight(height)))
                    {
                        loadAsyncRxSingleException();
                    }
                }
            }
            GUILayout.EndArea();
        }
    }
}
