/*
 * Full-screen coloured plane used for screen-wide fades. The constructor loads a prefab from
 * resources, instantiates it, and sizes its RawImage to the base screen size at the parent's
 * origin. It then attaches an EffectiveAnimation with the given colour and leaves the image
 * disabled. play, stop and IsPlaying forward to that animation, and Visible toggles the RawImage.
 * If the prefab or RawImage is missing, sprite_ stays null and clear does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using PMath;

using UI;
using Values = System.Collections.Hashtable;
namespace Script
{
    public class EffectivePlane : EffectiveEntity.Interface
    {
        public EffectivePlane( Color color, Transform parent )
        {
            setup( color, parent );
        }

        void    setup( Color color, Transform transform )
        {
            var    go = SceneResources.load<GameObject>( kResource );
            if( null==go ){    return; }
            var    obj = GameObject.Instantiate<GameObject>( go );
            
            sprite_ = obj.GetComponent<RawImage>();
            if( null==sprite_ )
            {
                return;
            }
            //  カラー
            color_ = color;
            //  RawImage用の画面サイズ
            var strScreenSize = Configs.BaseScreenSize;
            //  RawImage の初期化
            var    rt = sprite_.rectTransform;
            rt.sizeDelta = strScreenSize;
            // Passing false keeps the local values, so the screen-sized rect holds under the new
            // parent.
            rt.SetParent(transform, false);
            rt.localPosition = Vector3.zero;
            //  アニメーションによって制御する
            animation_= sprite_.gameObject.AddComponent<EffectiveAnimation>();
            //  サイズと色を教えて、エフェクト中に色味をアニメーションさせる
            animation_.setup( strScreenSize.x, strScreenSize.y, color_ );
            //  描画しないように処理
            sprite_.enabled = false;
        }

        #region IEffectizable
        
        /*
            エフェクトをリリースする
        */
        public void    clear()
        {
            // A plane that failed setup or was already cleared returns here.
            if( null==sprite_ ){    return; }
            
            animation_.stop();
            // animation_ was added to sprite_'s object, so both calls destroy the same GameObject.
            GameObject.Destroy( animation_.gameObject );
            GameObject.Destroy( sprite_.gameObject );
            sprite_ = null;
            animation_ = null;
        }

        /*
            エフェクトを再生する
        */
        public void play(int id, float sec)
        {
            // After clear animation_ is null, so the forwarding members need an uncleared plane.
            animation_.play( id, sec );
        }
    
        /*
            停止する
        */
        public void    stop()
        {
            animation_.stop();
        }
       
        /*
            再生中か
        */
        public bool IsPlaying
        {
            get
            {
                return animation_.IsPlaying;
            }
        }
        
        /*
            可視フラグ
        */
        public bool    Visible
        {
            get
            {
                return sprite_.enabled;
            }
            set
            {
                // Shows or hides the image without stopping a running tween.
                sprite_.enabled = value;
            }
        }

        #endregion

        #region プライベートフィールド

        const string    kResource = "layouterAssets_plane";

        RawImage    sprite_;
        EffectiveAnimation  animation_;
        /// <summary>
        /// Handed to the animation as its starting target colour.
        /// </summary>
        Color   color_ = Color.white;

        #endregion
    };
}
