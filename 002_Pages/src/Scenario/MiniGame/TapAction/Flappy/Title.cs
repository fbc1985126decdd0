/*
 * Title screen with an exit button: setup sets the title text, wires the button to the exit
 * callback and hides the screen, setMsg labels the button from the "exit" key, and setTitleWindow
 * shows exactly one of two alternative title objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Scenario.MiniGame.TapAction.Flappy
{
    public class Title : MonoBehaviourEx
    {
        [SerializeField] private UI.UITextEx txt_ = null;
        [SerializeField] private GameObject aprilFools_ = null;
        [SerializeField] private GameObject race_ = null;
        [SerializeField] UI.UIButtonEx exitBtn_ = null;


        public void setup(Action exit)
        {
            txt_.text = "Title";

            exitBtn_.onClick.AddListener(() =>
            {
                exit();
            });

            setActive(false);
        }

        public void setMsg(Func<string, string> getMsg)
        {
            exitBtn_.setLabel(getMsg("exit"));
        }

        public void setTitleWindow(bool isApril)
        {
            aprilFools_.SetActive(isApril);
            race_.SetActive(!isApril);
        }


        public void setActive(bool b)
        {
            gameObject.SetActive(b);
        }


    }
}
