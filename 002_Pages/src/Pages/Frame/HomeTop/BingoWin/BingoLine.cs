/*
 * Places and orients a bingo line over the grid element at a given position, adds random jitter
 * for the left and right directions, and exposes the current animation length.
 */
using System.Linq;
using Pages.Frame.HomeTop.BingoWin.Holder;
using UnityEngine;

namespace Pages.Frame.HomeTop.BingoWin
{
  [AddComponentMenu("Pages/Frame/HomeTop/BingoWin/BingoLine")]
  public class BingoLine : MonoBehaviourEx
  {
    [SerializeField]
    private Animator anim_;

    public float GetAnimLen {
      get {
        return anim_.GetCurrentAnimatorStateInfo (0).length;
      }
    }

    public void setup( int row,int pos, Body.SearchMode mode )
    {
      // Pivot x is 1/(2*row); for row 3 that is about 0.167.
      rectTransform.pivot = new Vector2(1.0f / row/2, 0.5f);
      // Takes the first Elem under the same parent whose Info.position matches pos. If none
      // matches, elem is null and the next line throws.
      var elem = rectTransform.parent.GetComponentsInChildren<Pages.Frame.HomeTop.BingoWin.Holder.Elem>().FirstOrDefault (x => x.Info.position == pos);
      transform.position = elem.rectTransform.position;

      // After snapping to the element, the line is shifted 60 local units to the left.
      rectTransform.localPosition -= new Vector3(60.0f,0.0f,0.0f);

      if (mode == Body.SearchMode.Right) {
        rectTransform.localPosition -= new Vector3 (UnityEngine.Random.Range (-20.0f, 20.0f), UnityEngine.Random.Range (-10.0f, 10.0f), 0.0f);
        transform.Rotate( new Vector3 (0.0f, 0.0f, UnityEngine.Random.Range (-1.0f, 8.0f)));
      }
      else if( mode == Body.SearchMode.Left){
        rectTransform.localPosition -= new Vector3 (UnityEngine.Random.Range (-5f, 15.0f), UnityEngine.Random.Range (-15.0f, 0.0f), 0.0f);
        transform.Rotate( new Vector3 (0.0f, 0.0f, -90.0f + UnityEngine.Random.Range (-1.0f, 8.0f)));
      }
      else if( mode == Body.SearchMode.RightDown){
        // Diagonal modes use fixed angles and stretch x by 1.4, with no random offset.
        transform.Rotate( new Vector3 (0.0f, 0.0f, -42.0f));
        transform.localScale = new Vector3 (1.4f, 1.0f, 1.0f);
      }
      else if( mode == Body.SearchMode.LeftDown){
        transform.Rotate (new Vector3(0.0f, 0.0f, -132.0f));
        transform.localScale = new Vector3 (1.4f, 1.0f, 1.0f);
      }
    }
  }
}
