/*
 * Shows the march's current score and the high score for a level, and hides the object when there
 * is no data.
 */
using System.Linq;
using UI;
using UnityEngine;
using Pages.Frame.QuestTop.SubPages.FrontierMap.March;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.MarchScore {
  public class Body:MonoBehaviourEx {
    public void reset(
         Data data
       , int lv = -1
     ) {

      if( data == null ) {
        gameObject.SetActive( false );
        return;
      }

      // -1 means use the level stored in the data; a level with no HighScores entry shows 0.
      var l = lv == -1
        ? data.Level
        : lv
        ;

      nowScore_.setLabel( "P_QUESTTOP_MSG_MARCH_SCORE_TITLE", data.Score );
      // HighScores must not be null here, because ElementAtOrDefault throws on a null source.
      hiScore_.setLabel( "P_QUESTTOP_MSG_MARCH_HISCORE_TITLE", data.HighScores.ElementAtOrDefault( l ) );
    }

    [SerializeField]
    private Score nowScore_;

    [SerializeField]
    private Score hiScore_;

    [System.Serializable]
    private class Score {
      public UITextEx title;
      public UITextEx num;

      /// <summary>
      /// The title text comes from the message id, and the number is inserted into the score-point
      /// message format.
      /// </summary>
      public void setLabel(
           string id
         , long num
      ) {
        title.text = Configs.getMessageStr( id );
        this.num.text = string.Format(
            Configs.getMessageStr("P_QUESTTOP_MSG_MARCH_SCORE_POINT")
          , num
          );
      }
    }
  }
}
