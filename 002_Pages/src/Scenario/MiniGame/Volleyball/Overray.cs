/*
 * The volleyball scenario's text overlay. refreshUI rewrites the score and the unit list. Skill
 * buttons are added one by one, shown under a title, and destroyed on hide.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Scenario.MiniGame.Volleyball
{
    /// <summary>
    /// The overlay over the scenario: score and units, and the skill buttons the player picks from.
    /// SelectedIdx stays -1 from showSelectBtn until a button is clicked, and is kept after hideSelectBtn.
    /// </summary>
    public class Overray : MonoBehaviourEx
    {
        [SerializeField] private Text status_ = null;
        [SerializeField] private Text title_ = null;
        [SerializeField] private GameObject selectRoot_ = null;
        [SerializeField] private Button btnPrefab_ = null;

        private List<Button> btnList_ = new List<Button>();

        public int SelectedIdx { get; private set; }

        public void setup()
        {
            SelectedIdx = -1;
            hideSelectBtn();
        }

        public void refreshUI(GameStatus status, Unit[] units, int currentIdx)
        {
            var sb = new System.Text.StringBuilder();
            // Sets 1-0 and points 12-9 give "SET 1-0  POINT 12-9". Below that, each unit gets a
            // line, the one at currentIdx is marked with ">", and null units are left out.
            sb.AppendFormat("SET {0}-{1}  POINT {2}-{3}\n", status.ScoreSelf.set, status.ScoreOpponent.set, status.ScoreSelf.point, status.ScoreOpponent.point);
            foreach (var unit in units)
            {
                if (null == unit) { continue; }
                sb.AppendFormat("{0}{1} {2} {3}\n", unit.index == currentIdx ? ">" : " ", unit.Name, unit.Pos, unit.Stamina);
            }
            status_.text = sb.ToString();
        }

        public void addSelectBtn(string label, string detail)
        {
            // The index is taken before Add, so buttons are numbered from 0 in the order added,
            // and a click stores that number.
            int idx = btnList_.Count;
            var btn = Instantiate(btnPrefab_, selectRoot_.transform);
            btn.GetComponentInChildren<Text>(true).text = label + "\n" + detail;
            btn.onClick.AddListener(() => SelectedIdx = idx);
            btnList_.Add(btn);
        }

        public void showSelectBtn(string title)
        {
            SelectedIdx = -1;
            title_.text = title;
            selectRoot_.SetActive(true);
        }

        public void hideSelectBtn()
        {
            // The buttons are destroyed, not hidden, so the next choice needs fresh addSelectBtn
            // calls before showSelectBtn.
            foreach (var btn in btnList_)
            {
                Destroy(btn.gameObject);
            }
            btnList_.Clear();
            selectRoot_.SetActive(false);
        }
    }
}
