/*
 * Tap-to-start prompt: setup hides it until setActive shows it, and setMsg fills its text from the
 * "tapToStart" message key.
 */
using System;
using UnityEngine;

namespace Scenario.MiniGame.TapAction.Flappy
{
    public class TapToStart : MonoBehaviourEx
    {
        [SerializeField] private UI.UITextEx tapTxt_ = null;

        public void setup()
        {
            setActive(false);
        }

        public void setMsg(Func<string, string> getMsg)
        {
            tapTxt_.text = getMsg("tapToStart");
        }

        public void setActive(bool b)
        {
            gameObject.SetActive(b);
        }
    }
}
