/*
 * Shows or hides itself to follow the battle snap-mode option. It applies the current value once
 * and then tracks changes until destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace BattleUI
{
	public class UISnapModeButton : MonoBehaviourEx {

		//----- MonoBehaviour method -----
		void Awake() {
			var bp = Config.OptionParameters.Instance.IsEnableBtlSnapMode;
			bp.TakeUntilDestroy(gameObject).Subscribe(r => {
				gameObject.SetActive(r);
			});
			gameObject.SetActive(bp.Value);
		}

	}
}
