/*
 * Result panel with restart and exit buttons: setup wires each button to its callback and hides
 * the panel, setMsg labels the buttons from the "restart" and "exit" message keys, and setScore
 * and setActive update it when a round ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Scenario.MiniGame.TapAction.Flappy
{
    public class Result : MonoBehaviourEx
    {
        [SerializeField] private UI.UITextEx resultTxt_ = null;
        [SerializeField] private UI.UITextEx scoreTxt_ = null;
        [SerializeField] private UI.UIButtonEx restartBtn_ = null;
        [SerializeField] private UI.UIButtonEx endBtn_ = null;


        public void setup(Action restart, Action end)
        {
            resultTxt_.text = "Result";
            // Listeners are added on every call, so running setup twice makes one click invoke the
            // callback twice.
            restartBtn_.onClick.AddListener(() => { restart(); });
            endBtn_.onClick.AddListener(() => { end(); });

            setActive(false);
        }

        public void setMsg(Func<string, string> getMsg)
        {
            restartBtn_.setLabel(getMsg("restart"));
            endBtn_.setLabel(getMsg("exit"));
        }
        public void setActive(bool b)
        {
            gameObject.SetActive(b);
        }
        public void setScore(uint score)
        {
            scoreTxt_.text = score.ToString();
        }
    }
}
