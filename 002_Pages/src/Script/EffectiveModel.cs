/*
 * Wraps an instantiated 3D model so EffectiveEntity can show and animate it. The constructor
 * parents the model, zeroes its local y and z, and takes a size from its MeshRenderer bounds. It
 * then creates a separate modifier object; if the modifier cannot set up the model, a legacy
 * Animation clip becomes the fallback. It records each child MeshRenderer's enabled state, hides
 * the model and adds an EffectiveAnimation, to which play, stop and most of IsPlaying forward.
 * Making the model visible enables the modifier and briefly toggles its renderers through
 * onFrameSkip.
 */
using PMath;
using System.Collections;
using UI;
using UnityEngine;
using Values = System.Collections.Hashtable;
namespace Script
{
    public class EffectiveModel : EffectiveEntity.Interface
    {
        public EffectiveModel( GameObject model, Transform parent )
        {
            setup( model, parent );
        }

        void setup( GameObject model, Transform parent )
        {
            model_=model;
            //  親を設定
            model_.transform.SetParent( parent, false );            
            // Local x is kept while y and z are zeroed, so the model sits on the parent's
            // horizontal axis.
            var    pos = model_.transform.localPosition;
            pos.y = 0;
            pos.z = 0;
            model_.transform.localPosition = pos;
            //  データからサイズを得る

            float   width = 512;
            // Both stay 512 when the root has no MeshRenderer. Otherwise the world-space maximum
            // corner of its bounds supplies width and height.
            float   height = 512;
            
            var    meshRenderer = model_.GetComponent<MeshRenderer>();
            if( null!=meshRenderer )
            {
                width = meshRenderer.bounds.max.x;
                height = meshRenderer.bounds.max.y;
            }
            
            //  エフェクターを追加する
            effector_ = new GameObject( "modifier" ).AddComponent<ModelEffectModifier>();
            // The modifier lives on its own object under the same parent, not under the model.
            var    modTransform = effector_.transform;
            modTransform.SetParent( parent, false );
            modTransform.localPosition = Vector3.zero;

            //  エフェクトを行うようにセットアップしてから無効にしておく
            effector_.isSequentialAnimationPlay = true;
            // A false result means no effect is available for this model, so a legacy Animation
            // with a clip is used instead.
            if( !effector_.setup( model ) )
            {
                effector_.enabled = false;
                
                //  エフェクトがない場合はアニメーションを探す
                motion_ = model.GetComponent<Animation>();
                if( null!=motion_ && null!=motion_.clip )
                {
                    // The clip is stopped and autoplay turned off, so it starts only when Visible
                    // is set to true.
                    motion_.Stop();
                    motion_.playAutomatically = false;
                }
                else
                {
                    motion_ = null;
                }
            }
            
            // Enabled states are captured now, so onFrameSkip can restore each renderer to its own
            // state instead of enabling all of them.
            renderers_ = model_.gameObject.GetComponentsInChildren<MeshRenderer>();
            isRenderFlags_ = new bool[ renderers_.Length ];
            for( int i=0; i<renderers_.Length; ++i )
            {
                isRenderFlags_[i] = renderers_[ i ].enabled;
            }

            //  受入範囲を含めてモデルを作り、とりあえず非表示にしておく
            model_.SetActive( false );
            // The modifier is disabled here whatever setup returned. It is enabled on the first
            // change from hidden to visible.
            effector_.enabled = false;
            //  エフェクトを再生するアニメーターを作る
            animation_ = model_.gameObject.AddComponent<EffectiveAnimation>();
            //  サイズと色を教えて、エフェクト中に色味をアニメーションさせる
            animation_.setup( width, height, Color.white );
        }
        
        /*
            Rendererを一度無効にし、半フレーム後に再度有効化
            モデルのマテリアルに設定する Shader 値の反映が1フレーム遅れるため、
            レンダリングタイミングによってシェーダ値が取得できないときがあったりするため、
            このタイミングで対処しています。
        */
        IEnumerator    onFrameSkip()
        {
            for( int i=0; i<renderers_.Length; ++i )
            {
                renderers_[ i ].enabled = false;
            }
            yield return new WaitForEndOfFrame();
            for( int i=0; i<renderers_.Length; ++i )
            {
                // Each renderer gets back the state saved at construction, so renderers that were
                // off stay off.
                renderers_[ i ].enabled = isRenderFlags_[ i ];
            }
        }

        #region IEffectizable

        /*
            エフェクトをリリースする
        */
        public void    clear()
        {
            if( null==model_ ){    return; }
            
            // animation_ lives on model_'s GameObject, so both Destroy calls target the same
            // object. The null check on model_ makes a second clear a no-op.
            animation_.stop();
            GameObject.Destroy( animation_.gameObject );
            GameObject.Destroy( model_.gameObject );
            model_ = null;
            animation_ = null;
        }

        /*
            エフェクトを再生する
        */
        public void play(int id, float sec)
        {
            // animation_ is null after clear, so play, stop and IsPlaying need an uncleared model.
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
                if( null!=motion_ )
                {
                    // A looping clip never stops on its own, so only the EffectiveAnimation tweens
                    // count. A non-looping clip counts until it ends.
                    if( motion_.wrapMode == WrapMode.Loop )
                    {
                        return ( animation_.IsPlaying );
                    }
                    else
                    {
                        return ( motion_.isPlaying || animation_.IsPlaying );
                    }
                }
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
                // This reads activeInHierarchy, so it is false while any parent is inactive, even
                // after Visible was set true.
                return model_.activeInHierarchy;
            }
            set
            {
                var    isPrevVisible = Visible;
                model_.gameObject.SetActive( value );
                // Each time the model is shown and the clip is idle, the clip restarts from its
                // first frame.
                if( value && 
                    null!=motion_ && 
                    !motion_.isPlaying )
                {
                    //  アニメの先頭を再生させる
                    motion_.Play( motion_.clip.name );
                }
                // Runs only on a change from hidden to visible. It enables the modifier and runs
                // onFrameSkip on it, with the modifier hosting the coroutine.
                if( value && ( isPrevVisible != value ) )
                {
                    effector_.enabled = value;
                    effector_.StartCoroutine( onFrameSkip() );
                }
            }
        }

        #endregion

        #region プライベートメソッド

        #endregion

        #region プライベートフィールド

        GameObject          model_;//    保持されているモデル
        EffectiveAnimation  animation_;//    エフェクトのインスタンス
        Animation           motion_;//   再生用のモーションデータ
        ModelEffectModifier effector_;           //  エフェクト制御モディファイア
        MeshRenderer[]      renderers_;          //  画像の表示
        bool[]              isRenderFlags_;      //  描画状態を保存

        #endregion
    }
}
