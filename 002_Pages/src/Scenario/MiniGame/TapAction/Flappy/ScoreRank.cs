/*
 * Shows the running score and race rank on the HUD. Score and rank live in static fields, so the
 * static addScore and setRank work without an instance, while setup, reset and update push them
 * into the texts and graph. setup hides the score, rank and graph parents; reset zeroes only the
 * score and shows rank and graph in mode 1.
 */
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace Scenario.MiniGame.TapAction.Flappy
{
    public class ScoreRank : MonoBehaviourEx
    {
        [SerializeField] private UI.UITextEx scoreTxt_ = null;
        [SerializeField] private UI.UITextEx rankTxt_ = null;
        [SerializeField] private Graph graph_ = null;

        //static
        private static uint score_g;
        /// <summary>
        /// Zero-based rank: the texts show rank_g + 1, so 2 is displayed as 3, and reset does not
        /// clear it.
        /// </summary>
        private static int rank_g;

        private GameObject scoreObj_;
        private GameObject rankObj_;



        //staticsの用意
        public uint Score { get { return score_g; } }
        public int Rank { get { return rank_g; } }


        //##########
        //public functions

        public void setup()
        {
            //スコア関係
            scoreObj_ = scoreTxt_.gameObject.transform.parent.gameObject;
            scoreObj_.SetActive(false);

            //順位関係
            rankObj_ = rankTxt_.gameObject.transform.parent.gameObject;
            rankObj_.SetActive(false);

            //グラフ
            graph_.setActive(false);
        }

        public void reset(int mode)
        {
            scoreObj_.SetActive(true);
            score_g = 0;
            scoreTxt_.text = score_g.ToString();

            rankObj_.SetActive(1 == mode);
            rankTxt_.text = (rank_g + 1).ToString();

            graph_.reset(1 == mode, rank_g);
        }

        public void update()
        {
            scoreTxt_.text = score_g.ToString();

            int rank = rank_g + 1;
            // The rank text and graph refresh only while rank_g is 0 or more; -1 or below leaves
            // them as they were.
            if (0 < rank)
            {
                rankTxt_.text = rank.ToString();
                graph_.update();
            }

        }

        public void setActive(bool b)
        {
            gameObject.SetActive(b);
        }


        public static void addScore(uint add) { score_g += add; }
        public static void setRank(int rank) { rank_g = rank; }






    }
}
