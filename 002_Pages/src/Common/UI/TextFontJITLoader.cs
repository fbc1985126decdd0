/*
 * Loads a font by name through SceneResources and assigns it to the target text when the component
 * is enabled in play mode. A font that is already loaded is reapplied at once. Otherwise a load
 * starts, either asynchronously with the result applied on arrival, or synchronously and applied
 * immediately.
 */
using System;
using UnityEngine;
using UniRx;
using UI;

namespace Common.UI
{
    /// <summary>フォントをジャストインタイムで取得してテキストにセットする</summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(UITextEx))]
    public class TextFontJITLoader : MonoBehaviourEx
    {
        //--------


        [SerializeField] UITextEx targetText_ = null;   /*!< uGUI_text */
        [SerializeField] string fontFileName_ = null;   /*!< SceneResources.load用 */
        [SerializeField] bool withAsyncLoad_ = true;    /*!< 非同期で読み込むかどうか */

        Font font_;             /*!< フォント本体 */
        IDisposable ldHdl_;     /*!< 読み込みハンドル */


        //--------
        //--------


        void OnEnable()
        {
            // With ExecuteInEditMode this also runs in the editor, where loading is skipped.
            if(!Application.isPlaying)  return;


            //--------
            // フォントデータが存在（読み込み済み）なら変更して終わり
            if(font_ != null)
            {
                setFont();
                return;
            }


            //--------
            // 読み込み予約済みのとき
            if(ldHdl_ != null)  return;


            //--------
            // 無効な名前
            if(string.IsNullOrEmpty(fontFileName_))  return;


            //--------
            // 読み込み予約を行う
            if(withAsyncLoad_)
            {
                // ldHdl_ stays non-null while this load is pending, which stops re-enabling from
                // starting a second load. The handle is cleared on error or completion. After a
                // failed load font_ is still null, so the next OnEnable tries again.
                // TakeUntilDestroy ties the load to the game object's lifetime.
                ldHdl_ = SceneResources.loadAsync<Font>(fontFileName_)
                    .Do(r =>
                    {
                        font_ = r;
                        setFont();
                    })
                    .TakeUntilDestroy(gameObject)
                    .Subscribe(
                        _ => {},
                        e => ldHdl_ = null,
                        () => ldHdl_ = null
                        );
            }
            else
            {
                font_ = SceneResources.load<Font>(fontFileName_);
                setFont();
            }
        }


        void setFont()
        {
            if(font_ == null)           return;
            if(targetText_ == null)     return;

            targetText_.font = font_;
        }
    }
}
