/*
 * Plays the show and hide animation of the frontier map root through an Animator. Each direction
 * is exposed as an observable that completes from an animation event. show sets Visible, and
 * optionally Opening, and finishes when _AnimEv_OnBegin fires, or at once if the root is already
 * Controllable. hide clears Visible and finishes on _AnimEv_OnHidden or OnDisable, or at once if
 * the root is already hidden. Each stored callback runs once and is then cleared. A Clear loading
 * effect covers every hide, and covers show when asked.
 */
using System;
using UnityEngine;
using UniRx;
using UniRx = UniRx;
using Error = Diagnostics.Error;
using Common;
using TexClusterForImage;

namespace Pages
{
  namespace Frame
  {
    namespace QuestTop
    {
      namespace SubPages
      {
        namespace FrontierMap
        {
          public sealed class RootAnim : MonoBehaviourEx
          {
            public bool  Controllable { get; private set; }

            /// <summary>
            /// With withAllScBlock, a Clear loading effect starts on subscription and showCore runs
            /// one frame later. The effect is disposed when the show completes, and the same
            /// dispose is handed to RxEx.fookStopStream.
            /// </summary>
            public UniRx::IObservable<UniRx::Unit>  show( bool  withAllScBlock = false, UniRx::IObservable<UniRx::Unit>  openingStrm = null )
            {
              if( withAllScBlock )
              {
                // A SerialDisposable is used because the effect handle is only assigned later,
                // inside Do, yet both dispose paths need to reach it.
                var  ldHdl = new UniRx::SerialDisposable();

                return
                  RxEx.fookStopStream(
                    UniRx::Observable
                    .ReturnUnit()
                    .Do( _=> ldHdl.Disposable = Common.LoadingEffect.play( Common.LoadingEffect.Type.Clear ) )
                    .DelayFrame( 1 )
                    .SelectMany( __=> RxEx.makeFromCB( cb=> showCore( cb, openingStrm ) ).Do( _=> ldHdl.Dispose() ) ),
                    ()=> ldHdl.Dispose() );
              }
              else
              {
                // Without the block, showCore runs directly when the stream is subscribed.
                return  RxEx.makeFromCB( cb=> showCore( cb, openingStrm ) );
              }
            }

            public UniRx::IObservable<UniRx::Unit>  hide()
            {
              var  ldHdl = new UniRx::SerialDisposable();
              // Unlike show, hide starts the loading effect as soon as hide is called, before
              // anyone subscribes.
              ldHdl.Disposable = Common.LoadingEffect.play( Common.LoadingEffect.Type.Clear );

              return
                RxEx.fookStopStream(
                  RxEx.makeFromCB( hideCore )
                  .Do( _=> ldHdl.Dispose() ),
                  ()=> ldHdl.Dispose() );
            }

            public enum CamFxType
            {
              Flash,
            }
            public void  playCamFx( CamFxType  type )
            {
              // Camera effects are ignored while the root is hidden.
              if( isHidden_ )  return;

              // The trigger hash is static and filled lazily, so it must be checked before first
              // use.
              checkANHash();

              switch( type )
              {
              case CamFxType.Flash:
                anim_.SetTrigger( aNHashCamFxFlash_g );  break;

              default:
                Error.warn();  break;
              }
            }

            public void  update()
            {
              fxFadeIn_.update();
            }

            // Animation Event.
            public void  _AnimEv_OnBegin()
            {
              // Controllable is set before the callback runs, so whoever is waiting on show
              // already sees the root as controllable.
              Controllable = true;
              if( onBegin_ != null )  onBegin_();
              onBegin_ = null;
            }
            // Animation Event.
            public void  _AnimEv_OnHidden()
            {
              isHidden_ = true;
              if( onHidden_ != null )  onHidden_();
              onHidden_ = null;
            }

            /// <summary>
            /// Deactivating the object counts as hidden, so a pending hide still completes even if
            /// the hide animation event never fires.
            /// </summary>
            void  OnDisable()
            {
              isHidden_ = true;
              if( onHidden_ != null )  onHidden_();
              onHidden_ = null;
            }

            [SerializeField]
            Animator  anim_;
            [SerializeField]
            Fx.OneShotUI.Handler  fxFadeIn_;

            void  showCore( Action  onBegin = null, UniRx::IObservable<UniRx::Unit>  openingStrm = null )
            {
              isHidden_ = false;
              onBegin_ = onBegin;

              checkANHash();
              anim_.SetBool( Common.AnimNHash.Visible, true );
              // Opening stays true until openingStrm emits its first value, which lets the
              // animator hold an opening state that long.
              anim_.SetBool( aNHashOpening_g, openingStrm != null );
              if( openingStrm != null ) {
                openingStrm.Subscribe( _=> anim_.SetBool( aNHashOpening_g, false ) );
              }

              fxFadeIn_.show();

              // If the root is already controllable, the begin event may not come again, so the
              // callback is called here directly.
              if( Controllable ) {
                if( onBegin != null )  onBegin();
              }
            }
            void  hideCore( Action  onHidden = null )
            {
              // Input control is withdrawn as soon as hiding starts, before the animation
              // finishes.
              Controllable = false;
              onHidden_ = onHidden;

              anim_.SetBool( Common.AnimNHash.Visible, false );

              // When already hidden, no hidden event will come, so the caller is completed
              // immediately.
              if( isHidden_ ) {
                if( onHidden != null )  onHidden();
              }
            }
            static int  aNHashCamFxFlash_g;
            static int  aNHashOpening_g;
            void  checkANHash()
            {
              // A zero hash stands for "not yet computed"; both hashes are filled together on the
              // first call.
              if( aNHashCamFxFlash_g != 0 )  return;

              aNHashCamFxFlash_g = Animator.StringToHash( "CamFx_Flash" );
              aNHashOpening_g = Animator.StringToHash( "Opening" );
            }

            /// <summary>
            /// The root starts hidden, so a hide issued before any show completes straight away.
            /// </summary>
            bool  isHidden_ = true;
            Action  onBegin_;
            Action  onHidden_;
          }
        }
      }
    }
  }
}
