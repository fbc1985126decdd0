/*
 * Runs the title screen: setup starts the title music and resets TitleUI, and update, called by
 * its owner each frame, refreshes the UI and returns true only on a short tap while the object is
 * active in the hierarchy.
 */
using System;
using UnityEngine;

namespace Defense
{
    public class Title : MonoBehaviourEx
    {
		[SerializeField]
		private	TitleUI	ui_;

		private Action onTapStart_ = null;
				
		// Use this for initialization
		public void setup(Action onTapStart = null) {
			// ストップするかもしれないのでタイミングはここ
			Defense.playBGM(Defense.Instance.assetData.bgmInfo.titleBgm);
			onTapStart_ = onTapStart;
			ui_.init();
		}
        
        // Update is called once per frame
		public bool update (float dt, InputSystem.FingerInput fInput) {
			if (!gameObject.activeInHierarchy) return false;

			ui_.updateDisp();
			
			if (fInput.IsLastTapped)
			{
				if (fInput.LastTappedParam.isShortTap)
				{
					return true;
				}
			}

			return false;
		}
    }
}
