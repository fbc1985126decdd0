/*
 * Animates a UI object's anchored position, material alpha and material colour. setup must run
 * first: it records the resting position, the size used for off-screen offsets, the RawImage whose
 * material is changed, and a target colour. Each animation wraps the stepEasing coroutine in a
 * UniRx observable that emits a 0-to-1 ratio per frame, which subscribers ease with easeInOutQuad.
 * Position, alpha and colour each keep their own subscription handle. One of each kind can run at
 * once, and a new one disposes the previous one of its kind. A handle returns to null on
 * completion, which is what IsPlaying reads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PMath;
using System;
using System.Collections;
using UniRx;

using UI;
using Values = System.Collections.Hashtable;
namespace Script
{
    [RequireComponent(typeof(RectTransform))]
    public class EffectiveAnimation : MonoBehaviourEx
    {
        /// <summary>
        /// play receives these values as ints. The Minokiti entries and Shake have no case there,
        /// so those values, like any out-of-range int, change nothing.
        /// </summary>
        public enum EffectType
        {
            SlideInL = 0,
            SlideInR,
            SlideOutL,
            SlideOutR,
            SlideInY,
            SlideOutY,
            SlideInMinokiti,
            SlideOutMinokiti,
            IdleMinokiti,
            FadeIn,
            FadeOut,
            FadeGrayIn,
            FadeGrayOut,
            FadeBlackIn,
            FadeBlackOut,            // Transition
            Transition1,
            Transition2,
            Transition3,
            Transition4,
            Transition5,
            Transition6,
            Transition7,
            Transition8,
            Transition9,
            Transition10,
            Shake,
        }
    
        /*
            セットアップ
        */
        public void setup(float width, float height, Color color)
        {
            // 幅と高さ
            width_=width;
            height_=height;
            //  基準位置を覚えておく
            orignalPosition_=targetPosition_=rectTransform.anchoredPosition;
            // playFadeIn and playFadeOut return early when this is null. The colour-fade updates
            // also write through this reference.
            rawImage_ = gameObject.GetComponent<RawImage>();
            //  描画先の色
            targetColor_=color;
        }

        /*
            環境へバインドする（デバッグ用）
        */
        public static void    bind( Environment env )
        {
            // Exposes the enum values as named integers in the environment's variables, so script
            // code can pass them to play. The Minokiti entries and Shake are not bound.
            var    v = env.Variable;
            v[ "SlideInL" ] = (int)EffectType.SlideInL;
            v[ "SlideInR" ] = (int)EffectType.SlideInR;
            v[ "SlideOutL" ] = (int)EffectType.SlideOutL;
            v[ "SlideOutR" ] = (int)EffectType.SlideOutR;
            v[ "SlideInY" ] = (int)EffectType.SlideInY;
            v[ "SlideOutY" ] = (int)EffectType.SlideOutY;
            v[ "FadeIn" ] = (int)EffectType.FadeIn;
            v[ "FadeOut" ] = (int)EffectType.FadeOut;
            v[ "FadeGrayIn" ] = (int)EffectType.FadeGrayIn;
            v[ "FadeGrayOut" ] = (int)EffectType.FadeGrayOut;
            v[ "FadeBlackIn" ] = (int)EffectType.FadeBlackIn;
            v[ "FadeBlackOut" ] = (int)EffectType.FadeBlackOut;
            v[ "Transition1" ] = (int)EffectType.Transition1;
            v[ "Transition2" ] = (int)EffectType.Transition2;
            v[ "Transition3" ] = (int)EffectType.Transition3;
            v[ "Transition4" ] = (int)EffectType.Transition4;
            v[ "Transition5" ] = (int)EffectType.Transition5;
            v[ "Transition6" ] = (int)EffectType.Transition6;
            v[ "Transition7" ] = (int)EffectType.Transition7;
            v[ "Transition8" ] = (int)EffectType.Transition8;
            v[ "Transition9" ] = (int)EffectType.Transition9;
            v[ "Transition10" ] = (int)EffectType.Transition10;
        }
        
        /*
            エフェクトを再生
        */
        public void    play( int id, float sec )
        {
            switch( (EffectType)id )
            {
            case EffectType.SlideInL:
                {
                playSlideIn( sec, true );
                }
                break;
            case EffectType.SlideInR:
                {
                playSlideIn( sec, false );
                }
                break;
            case EffectType.SlideOutL:
                {
                playSlideOut( sec, true );
                }
                break;
            case EffectType.SlideOutR:  
                {
                playSlideOut( sec, false );
                }
                break;
            case EffectType.SlideInY:
                {
                playSlideInY( sec );
                }
                break;
            case EffectType.SlideOutY:
                {
                playSlideOutY( sec );
                }
                break;
            case EffectType.FadeIn:
                {
                playFadeIn( sec );
                }
                break;
            case EffectType.FadeOut:
                {
                playFadeOut( sec );
                }
                break;
            case EffectType.FadeGrayIn:
                {
                playGrayFadeIn( sec );
                }
                break;
            case EffectType.FadeGrayOut:
                {
                playGrayFadeOut( sec );
                }
                break;
            case EffectType.FadeBlackIn:
                {
                playBlackFadeIn( sec );
                }
                break;
            case EffectType.FadeBlackOut:
                {
                playBlackFadeOut( sec );
                }
                break;
            // Transition1 to Transition10 become patterns 0 to 9 for playTransition.
            case EffectType.Transition1:
                {
                playTransition( 0, sec );
                }
                break;
            case EffectType.Transition2:
                {
                playTransition( 1, sec );
                }
                break;
            case EffectType.Transition3:
                {
                playTransition( 2, sec );
                }
                break;
            case EffectType.Transition4:
                {
                playTransition( 3, sec );
                }
                break;
            case EffectType.Transition5:
                {
                playTransition( 4, sec );
                }
                break;
            case EffectType.Transition6:
                {
                playTransition( 5, sec );
                }
                break;
            case EffectType.Transition7:
                {
                playTransition( 6, sec );
                }
                break;
            case EffectType.Transition8:
                {
                playTransition( 7, sec );
                }
                break;
            case EffectType.Transition9:
                {
                playTransition( 8, sec );
                }
                break;
            case EffectType.Transition10:
                {
                playTransition( 9, sec );
                }
                break;
            }
        }
        /*
            スライドインを行う
        */
        public void playSlideIn( float sec, bool left )
        {
            // div is -1 for left and +1 for right. The start lies half the object's width plus
            // half the base screen width from centre, just past that screen edge. For example,
            // width 400 on a 1280-wide base screen sliding in from the left gives x = -200 - 640 =
            // -840. y comes from targetPosition_, the goal of the latest slide.
            var    div =( left ? -1 : 1 );
            var    orgSize = Configs.BaseScreenSize;
            var    start = new Vector2( div * width_/2 + div * orgSize.x/2, targetPosition_.y );
            playSlide( start, orignalPosition_, sec );
        }
        /*
            スライドアウト
        */
        public void playSlideOut( float sec, bool left )
        {
            var    div =( left ? -1 : 1 );
            var    orgSize = Configs.BaseScreenSize;
            // Uses the same offset as playSlideIn but as the goal, so sliding out to one side
            // mirrors sliding in from it.
            var    goal = new Vector2( div * width_/2 + div * orgSize.x/2, targetPosition_.y );
            playSlide( orignalPosition_, goal, sec );
        }
        
        /*
            上部からスライドイン
        */
        public void playSlideInY( float sec )
        {
            // The start is height_ lower in anchored y than the current target. The slide ends at
            // the resting position.
            var    start = new Vector2( targetPosition_.x, -height_ + targetPosition_.y );
            playSlide( start, orignalPosition_, sec );
        }
        
        /*
            上部へスライドアウト
        */
        public void playSlideOutY( float sec )
        {
            var    goal = new Vector2( targetPosition_.x, -height_ + targetPosition_.y );
            playSlide( orignalPosition_, goal, sec );
        }
        
        /*
            スライドを再生
        */
        void    playSlide( Vector2 start, Vector2 goal, float sec )
        {
            // Disposing the earlier subscription stops its updates, so two slides never write the
            // position in the same frame.
            if( null!=positionTweenHandle_ )
            {
                positionTweenHandle_.Dispose();
                positionTweenHandle_=null;
            }

            //  ターゲット位置を保存しておく
            targetPosition_=goal;
            
            // Each subscription starts its own stepEasing run, so every call gets a fresh timeline
            // starting at ratio 0.
            var    observable = Observable.FromCoroutine<float>(
                                            (observer)  =>  {  return  stepEasing( observer, sec );    }
                                         );
            // The argument types select the Vector2 overload of onUpdate here.
            positionTweenHandle_ = observable.Subscribe( 
                                    (t)     =>  {   onUpdate( start, goal, t );  },
                                    ()      =>  {   onComplitePosition();   }
                                 );
        }

        //  スライド中
        void    onUpdate( Vector2 start, Vector2 goal, float t )
        {
            rectTransform.anchoredPosition 
                = new Vector2(
                    NTweener.easeInOutQuad( start.x, goal.x, t ),
                    NTweener.easeInOutQuad( start.y, goal.y, t ) );
        }

        //  スライド完了
        void    onComplitePosition()
        {
            // Snaps to the exact goal, so the slide ends on targetPosition_ whatever ratio the
            // last update used.
            rectTransform.anchoredPosition = targetPosition_;
            // Clearing the handle is what makes IsPlaying report the slide as finished.
            positionTweenHandle_=null;
        }

        /*
            てんびんステップ値を生成する
            全動作共通で利用できるように処理。動作側は受け取ったスライス値だけをよみとって
            設定してやれば良い
            Observer observer   得られた値の受け取りオブザーバ
            float sec   完了までの時間（秒）
        */
        IEnumerator stepEasing( IObserver<float> observer, float sec )
        {
            if( 0.0f < sec )
            {
                float   ratio=1f;
                float   time=0;
                do
                {
                    ratio = Mathf.Clamp( time / sec, 0, 1.0f );
                    observer.OnNext( ratio );
                    // Time advances by one target-rate frame per yield, not by measured time, so
                    // the duration is counted in frames. With sec 0.5 at a rate of 60, the ratio
                    // steps by 1/30 and reaches 1 on the 31st emission. A slower real frame rate
                    // stretches the wall-clock duration.
                    time += (1f / Configs.TargetFrameRate );
                    yield return null;
                }
                while( ratio < 1.0f );
                // The loop has already emitted 1 on its last pass, so 1 arrives twice. The second
                // update writes the same end value again.
                observer.OnNext( 1f );
            }
            else
            {
                // A zero or negative duration emits a single 1 and then completes, so the effect
                // jumps straight to its end.
                observer.OnNext( 1f );
            }
            observer.OnCompleted();
        }

        /*
            トランジションを行う
        */
        public void    playTransition( int pattern, float sec )
        {
            // Works only on an object that has a MeshRenderer using the transition shader named
            // below and a RawImage; otherwise the call does nothing.
            MeshRenderer    r = gameObject.GetComponent<MeshRenderer>();
            if( null==r )
            {
                return;
            }

            //  シェーダが違ったら返す
            if( r.sharedMaterial.shader.name != "Almetix/transition" )
            {
                return;
            }
            RawImage    image = gameObject.GetComponent<RawImage>();
            if( null==image )
            {
                return;
            }
            
            //  パターンに応じてテクスチャを変動させる
            string[]    maskImages=
            {
                "test_wipe01",
                "test_wipe01_2",
                "test_wipe01_4",
            };
            var    material = r.sharedMaterial;
            // pattern % 3 picks one of three masks, so patterns 0, 3, 6 and 9 share the first.
            // Transition5 is pattern 4 and uses the second.
            var    maskTexture = SceneResources.load<Texture2D>( maskImages[ pattern % 3 ]  );
            // The mask is set on sharedMaterial, so every renderer using that material gets it.
            material.SetTexture( "_MaskTex", maskTexture );
            //  ターゲット色のアルファ値を 0 にして完全透過に向かうようにしておく
            targetColor_.a = 0;

            // Renderer.material gives this renderer its own material instance, so the 0.5 alpha
            // applies only here. No tween is started, so IsPlaying is unaffected.
            var    c = r.material.color;
            c.a = 0.5f;
            r.material.color = c;
        }

        #region フェード

        /*
            フェードアウト
        */
        public void    playFadeOut( float sec )
        {
            if( null==rawImage_ )
            {
                return;
            }
            //  透明度を現在の半透明度に合わせる
            var    c = rawImage_.material.color;
            // Alpha is forced to 1 first, so the fade always runs from fully opaque regardless of
            // the current alpha.
            c.a = 1;
            targetColor_.a = 0;
            //  ターゲット色をこの色にする（半透明で終える）
            rawImage_.material.color = c;
            playFadeAlpha( 1, 0, sec );
        }

        /*
            フェードイン
        */
        public void    playFadeIn( float sec )
        {
            if( null==rawImage_ )
            {
                return;
            }
            //  透明度を現在の半透明度に合わせる
            var    c = rawImage_.material.color;
            // Alpha is forced to 0 first, so the fade always runs from fully transparent.
            c.a = 0;
            
            targetColor_.a = 1;
            rawImage_.material.color = c;
            
            playFadeAlpha( 0, 1, sec );
        }
        
        /*
            透明度を指定範囲でアニメーションさせる
        */
        void    playFadeAlpha( float start, float goal, float sec )
        {
            // Replaces only a running alpha tween; position and colour tweens keep going.
            if( null!=alphaTweenHandle_ )
            {
                alphaTweenHandle_.Dispose();
                alphaTweenHandle_=null;
            }
            var    observable = Observable.FromCoroutine<float>(
                                            (observer)  =>  {  return  stepEasing( observer, sec );    }
                                         );
            alphaTweenHandle_ = observable.Subscribe( 
                                    (t)     =>  {   onUpdate( start, goal, t );  },
                                    ()      =>  {   onCompliteAlpha();   }
                                 );
        }
        
        //  フェード中
        void    onUpdate( float start, float goal, float t )
        {
            var    c = rawImage_.material.color;
            // Only alpha changes and rgb is kept, so a colour fade can run at the same time.
            c.a =NTweener.easeInOutQuad( start, goal, t );
            rawImage_.material.color = c;
        }
        //  フェード完了
        void    onCompliteAlpha()
        {
            alphaTweenHandle_ = null;
        }
        
        /*
            フェードアウトを行う
        */
        public void    playGrayFadeOut( float sec )
        {
            var    image = gameObject.GetComponent<RawImage>();
            if( null==image )
            {
                return;
            }
            //  描画色をモノクロにする
            targetColor_.r
            = targetColor_.g
            = targetColor_.b
            = 0.375f;

            // The start is forced to white and the goal set above is 0.375 gray on each channel.
            // Alpha is left alone.
            var    c = image.material.color;
            c.r = 
            c.g = 
            c.b = 1f;
            image.material.color =  c;

            playFadeColor( c, targetColor_, sec );
        }

        /*
            フェードインを行う
        */
        public void    playGrayFadeIn( float sec )
        {
            var    image = gameObject.GetComponent<RawImage>();
            if( null==image )
            {
                return;
            }
            //  描画色をモノクロにする
            targetColor_.r
            = targetColor_.g
            = targetColor_.b
            = 1f;
            // Reverses playGrayFadeOut: from 0.375 gray to white.
            var    c = image.material.color;
            c.r = 
            c.g = 
            c.b = 0.375f;
            image.material.color =  c;

            playFadeColor( c, targetColor_, sec );
        }
        
        /*
            黒フェードアウト
        */
        public void    playBlackFadeOut( float sec )
        {
            var    image = gameObject.GetComponent<RawImage>();
            if( null==image )
            {
                return;
            }
            //  描画色をモノクロにする
            targetColor_.r
            = targetColor_.g
            = targetColor_.b
            = 0;

            // From white to black, with alpha unchanged.
            var    c = image.material.color;
            c.r = 
            c.g = 
            c.b = 1f;
            image.material.color =  c;

            playFadeColor( c, targetColor_, sec );
        }
        
        /*
            黒フェードインを行う
        */
        public void    playBlackFadeIn( float sec )
        {
            var    image = gameObject.GetComponent<RawImage>();
            if( null==image )
            {
                return;
            }
            //  描画色をモノクロにする
            targetColor_.r
            = targetColor_.g
            = targetColor_.b
            = 1f;
            // From black to white, with alpha unchanged.
            var    c = image.material.color;
            c.r = 
            c.g = 
            c.b = 0f;
            image.material.color =  c;

            playFadeColor( c, targetColor_, sec );
        }
        
        /*
            色をフェードさせる
        */
        void    playFadeColor( Color start, Color goal, float sec )
        {
            // Same replacement rule as the other tweens, applied to the colour handle only.
            if( null!=colorTweenHandle_ )
            {
                colorTweenHandle_.Dispose();
                colorTweenHandle_=null;
            }
            var    observable = Observable.FromCoroutine<float>(
                                            (observer)  =>  {  return  stepEasing( observer, sec );    }
                                         );
            colorTweenHandle_ = observable.Subscribe( 
                                    (t)     =>  {   onUpdate( start, goal, t );  },
                                    ()      =>  {   onCompliteColor();   }
                                 );
        }
        
        //  フェード中
        void    onUpdate( Color start, Color goal, float t )
        {
            // The current alpha is kept, so an alpha tween and a colour tween running together do
            // not overwrite each other.
            var    c = rawImage_.material.color;
            rawImage_.material.color 
                = new Color(
                        NTweener.easeInOutQuad( start.r, goal.r, t ),
                        NTweener.easeInOutQuad( start.g, goal.g, t ),
                        NTweener.easeInOutQuad( start.b, goal.b, t ),
                        c.a );
        }
        //  フェード完了
        void    onCompliteColor()
        {
            colorTweenHandle_ = null;
        }
        
        #endregion
        
        /*
            停止する
        */
        public void    stop()
        {
            // Disposing ends each tween without its completion callback. A slide therefore stops
            // where it is instead of snapping to targetPosition_, and colours keep their last
            // value.
            if( null!= colorTweenHandle_ )
            {
                colorTweenHandle_.Dispose();
                colorTweenHandle_=null;
            }
            if( null!=alphaTweenHandle_ )
            {
                alphaTweenHandle_.Dispose();
                alphaTweenHandle_=null;
            }
            if( null!=positionTweenHandle_ )
            {
                positionTweenHandle_.Dispose();
                positionTweenHandle_=null;
            }
        }
        
        /*
            再生中であるか
        */
        public bool IsPlaying
        {
            get
            {
                return (null!=positionTweenHandle_) 
                        || (null!=alphaTweenHandle_) 
                        || (null!=colorTweenHandle_)
                        ;
            }
        }
        

        #region プライベートフィールド

        /// <summary>
        /// Slide-ins end at this resting position and slide-outs start from it.
        /// </summary>
        Vector2     orignalPosition_;   //  元の位置
        /// <summary>
        /// Besides being the latest slide's goal, this supplies the fixed axis of later off-screen
        /// positions.
        /// </summary>
        Vector2     targetPosition_;    //  ターゲットの位置
        /// <summary>
        /// Goal colour for the colour fades. The gray and black fades overwrite its rgb, and the
        /// fades and transitions write its alpha.
        /// </summary>
        Color       targetColor_;       //  ターゲットの色
        /// <summary>
        /// Used only to compute off-screen slide offsets.
        /// </summary>
        float   width_, height_;        //  カラー用、幅と高さ
        RawImage    rawImage_;

        /// <summary>
        /// Each handle is non-null while a tween of its kind is running.
        /// </summary>
        IDisposable   positionTweenHandle_ = null;
        IDisposable   alphaTweenHandle_ = null;
        IDisposable   colorTweenHandle_ = null;

        #endregion
    }
}
