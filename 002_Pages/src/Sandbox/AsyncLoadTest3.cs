/*
 * Test screen that downloads a PNG straight into a texture with AsyncAssetLoader.downloadPNGAsync
 * and shows it in the first RawImage. cancel_ holds the running download, so clear and the cancel
 * button can dispose it. The buttons other than cancel are drawn only while
 * SceneResources.IsLoading is false.
 */
using UnityEngine;
using System;
using UnityEngine.UI;






using UniRx;
using Container;
using IO;



namespace Sandbox
{
    using UnityObject = UnityEngine.Object;

    public class AsyncLoadTest3:MonoBehaviour
    {
        [SerializeField]
        UnityEngine.UI.RawImage[]   imgaes_;
        IDisposable                 cancel_;


        /// <summary>
        /// Calls clear first, so a download already running is disposed before the new one starts.
        /// </summary>
        void loadPNG()
        {
            clear();
            cancel_ =
            // PNG DL
            AsyncAssetLoader.downloadPNGAsync("http://203.0.113.10/download/sandbox/001.png", null, true)
                    .Subscribe(
                        r=>imgaes_[0].texture=r,
                        ()=>
                        { 
                            cancel_ = null; // 読み込み完了していれば、内部で自動解放されるのでnullに戻して
                        }
                        );
        }


        /// <summary>
        /// Unlike the AssetBundle test, this only drops the texture references and never calls
        /// Resources.UnloadAsset.
        /// </summary>
        void clear()
        {
            Array.ForEach(imgaes_, i=>{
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
                    if (GUILayout.Button("PNG直接読み込み", GUILayout.MinHeight(minHeight)))
                    {
                        loadPNG();
                    }
                }
            }
            GUILayout.EndArea();
        }
    }
}
