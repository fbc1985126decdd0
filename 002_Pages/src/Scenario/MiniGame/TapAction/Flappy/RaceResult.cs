/*
 * Race result panel: setParam writes the score and the rank exactly as given, with no offset, then
 * shows or hides it.
 */
using UnityEngine;

namespace Scenario.MiniGame.TapAction.Flappy
{
    public class RaceResult : Result
    {
        [SerializeField] private UI.UITextEx rankTxt_ = null;


        public void setParam(uint score, int rank, bool b)
        {
            setScore(score);
            rankTxt_.text = rank.ToString();
            setActive(b);
        }
    }
}
