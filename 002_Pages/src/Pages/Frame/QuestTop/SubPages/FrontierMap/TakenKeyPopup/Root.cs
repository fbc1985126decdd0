/*
 * Stacks taken-key notices vertically. setup must run before show or update, because it stores the
 * texture manager and creates the list they both use. show spawns an Elem under this transform,
 * places it below the ones already there and appends it. update walks the list in order and gives
 * each live element a target y from the number of live elements before it, so later ones move up
 * as earlier ones finish.
 */
using System.Collections.Generic;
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
            [AddComponentMenu( "Pages/Frame/QuestTop/SubPages/FrontierMap/TakenKeyPopup/Root" )]
            public sealed class Root : MonoBehaviourEx
            {
              public void  setup( TexClusterForImage.ManagerRoot  texMngr )
              {
                texMngr_ = texMngr;
                elemList_ = new LinkedList<Elem>();
              }

              public void  show(
                  uint  mapId,
                  byte  index,
                  long  amount
                  )
              {
                var  elem = Instantiate( elemPrefab_, rectTransform, false );
                elem.setup( mapId, texMngr_, index, amount );
                // For example, with two elements already listed, elemWidth_ 20 and fstElemPosYOfs_
                // 20, the new one spawns at y = -60. update then targets -40 for it, so it slides
                // up by fstElemPosYOfs_.
                elem.rectTransform.anchoredPosition
                  = new Vector2( 0, -elemList_.Count * elemWidth_ - fstElemPosYOfs_ );
                elemList_.AddLast( elem );
              }

              public void  update( float  dt )
              {
                // ofsY only grows for elements that are still alive, so removed ones leave no gap.
                var  ofsY = 0.0f;
                var  node = elemList_.First;
                while( node != null )
                {
                  // Each element receives its target as a negative y, one elemWidth_ step per live
                  // element above it.
                  if( node.Value.update( dt, -ofsY ) )
                  {
                    ofsY += elemWidth_;
                    node = node.Next;
                  }
                  else
                  {
                    // The next node is saved before Remove, because a LinkedListNode removed from
                    // its list no longer links to its neighbour.
                    var  destroyNode = node;
                    node = node.Next;
                    elemList_.Remove( destroyNode );
                  }
                }
              }

              [SerializeField]
              Elem  elemPrefab_;
              [SerializeField]
              float  elemWidth_ = 20.0f;
              [SerializeField]
              float  fstElemPosYOfs_ = 20.0f;

              TexClusterForImage.ManagerRoot  texMngr_;
              LinkedList<Elem>  elemList_;
            }
          }
        }
      }
    }
  }
}
