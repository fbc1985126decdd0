/*
 * Shows one taken-key notice in a popup list. setup loads the left icon from the key icon path
 * that Frontier_MapTableAccessor gives for the map and key index. It fills the description by
 * formatting a message with the key's name and the amount, and tints the right icon with the
 * colour stored for that index. After that, the owner calls update every frame: it eases the
 * element toward a target y and reports whether the element is still alive.
 */
using UnityEngine;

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
          namespace TakenKeyPopup
          {
            [AddComponentMenu( "Pages/Frame/QuestTop/SubPages/FrontierMap/TakenKeyPopup/Elem" )]
            public sealed class Elem : MonoBehaviourEx
            {
              public void  setup( uint           mapId,
                                  TexClusterForImage.ManagerRoot  texMngr,
                                  byte           index,
                                  long           amount
                                  )
              {
                var  frontierAccessor = Singleton<Frontier_MapTableAccessor>.Instance;

                // The texture manager must be bound before load is called, so this setup comes
                // first.
                lIcon_.setup( texMngr );
                var  lIconPath = frontierAccessor.getKeyIcon( mapId, index );
                lIcon_.load( lIconPath, lIconPath );

                desc_.text = string.Format(
                    Configs.getMessageStr( "P_QUESTTOP_MSG_FRONTIER_POPUP_TAKENKEY" ),
                    Configs.getMessageStr( frontierAccessor.getKeyName( mapId, index ) ),
                    amount
                    );

                // The same byte index picks the icon, the name and this colour, so keyColorList_
                // needs an entry for every key index the map table can return.
                rIcon_.color = keyColorList_[index];
              }

              public bool  update(
                  float  dt,
                  float  tgtPosY
                  )
              {
                {
                  var  cPos = rectTransform.anchoredPosition;
                  // This is exponential easing: each frame moves the y value a fraction `rate` of
                  // the way to the target. For example, a rate of 0.5 with cPos.y at 0 and tgtPosY
                  // at -20 gives -10. The next frame, with the same rate, gives -15.
                  var  rate = PMath.Statics.calcRateByHalfLife( posYFadeHL_, dt );
                  cPos.y = tgtPosY * rate + cPos.y * ( 1.0f - rate );
                  rectTransform.anchoredPosition = cPos;
                }

                // Check to hidden.
                var  anim_state = anim_.GetCurrentAnimatorStateInfo( 0 );
                // The element removes itself once layer 0 of its animator reaches the Hidden
                // state, so the closing animation decides its lifetime.
                if( anim_state.shortNameHash == Common.AnimNHash.Hidden )
                {
                  // The game object is destroyed here, and returning false tells the caller to
                  // drop its reference.
                  Destroy( gameObject );
                  return  false;
                }

                return  true;
              }

              [SerializeField]
              Animator  anim_;
              [SerializeField]
              KeyColorList  keyColorList_;
              [SerializeField]
              TexClusterForImage.ImageWithTexCluster  lIcon_;
              [SerializeField]
              UI.UITextEx  desc_;
              [SerializeField]
              UI.UIImageEx  rIcon_;
              /// <summary>
              /// This is the half-life handed to calcRateByHalfLife together with dt; a smaller
              /// value makes the element settle on its slot faster.
              /// </summary>
              [SerializeField]
              float  posYFadeHL_   = 0.1f;
            }
          }
        }
      }
    }
  }
}
