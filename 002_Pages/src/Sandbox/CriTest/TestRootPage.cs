/*
 * Shows an on-screen picker of sound effects once the sound player reports setup done, and plays
 * the picked one. OnGUI handles selection and the play button, setting a flag. The next Update
 * plays the effect named by the enum member and clears the flag, so each press plays once.
 */
using System;
using UnityEngine;

namespace Sandbox.CriTest
{
	public class TestRootPage : MonoBehaviour
	{
		// Use this for initialization
		void Start ()
		{
            // Fixes the frame rate to 60.
            Application.targetFrameRate = 60;

            // The callback sets isBegan_; until it fires, OnGUI draws nothing and nothing can be
            // played.
            Sound.Player.setup(() => {
                isBegan_ = true;
            });

		}

		// Update is called once per frame
		void Update ()
		{
            if (!isReady_) {
                return;
            }

            // The enum member's name, such as "se_0001", is passed as the sound name.
            Sound.Player.playSE(currentSe_.ToString());
            isReady_ = false;
		}

        private void OnGUI() {
            if (!isBegan_) {
                return;
            }

            // Draws a title label and one button per enum member, stacked 21 px apart from y 31,
            // in column x (110 px wide). It returns the clicked member, or the current one if none
            // was clicked.
            Func<int, object, object> seSel = (x, e) => {
                GUI.Label(new Rect(10 + x * 110, 10, 100, 20), e.ToString());
                object selItem = e;
                int costY = 10;
                foreach (var item in Enum.GetValues(e.GetType())) {
                    costY += 21;
                    if (GUI.Button(new Rect(10 + x * 110, costY, 100, 20), item.ToString())) {
                        selItem = item;
                    }
                }
                return selItem;
            };

            currentSe_ = (SeList)seSel(0, currentSe_);

            if (GUI.Button(new Rect(230, 10, 100, 20), "play")) {
                isReady_ = true;
            }
        }

        /// <summary>
        /// Member names double as the sound names sent to the player.
        /// </summary>
        private enum SeList {
            se_0001,
            se_0021,
            se_0023,
            se_0025,
            se_0032,
            se_0034,
            jingle_0003
        }
        private SeList currentSe_;
        private bool isBegan_;

        private bool isReady_;


	}
}
