/*
 * Builds one option row whose buttons each pick a setting from elemInfo.setting. reset shows one
 * button per setting, hides the rest and wires each click to elemInfo.onChange. The choice is
 * applied only when onChange calls back: onSelect records the index and disables that button, and
 * the returned value goes into elemInfo.id. The button at UNIQUE_IDX also gets a formatted label
 * and still answers taps while disabled.
 */
namespace Common.OptionWin
{
    using UnityEngine;
    using global::UI;

    public class BattleUICustom : Label
    {
        [SerializeField]
        private UIButtonEx[] button_;
        /// <summary>
        /// Index of the button whose label is a format string and which stays tappable while
        /// selected.
        /// </summary>
        private const int UNIQUE_IDX = 4;

        public int ChoiceId { get; private set; }

        public override void reset(ScrollHolder.Elem elem, ScrollHolder.ElemInfo elemInfo)
        {
            base.reset(elem, elemInfo);

            this.ChoiceId = elemInfo.id;

            var OptParams = Config.OptionParameters.Instance;

            for (int i = 0; i < button_.Length; ++i)
            {
                // A copy of the loop index, so each lambda captures its own value instead of the
                // single shared loop variable.
                int ii = i;

                if (i < elemInfo.setting.Length)
                {
                    int id = elemInfo.setting[i].id;
                    button_[i].gameObject.SetActive(true);
                    button_[i].setLabel(elemInfo.setting[i].label);
                    // Clearing first keeps a repeated reset on the same element from stacking
                    // listeners.
                    button_[i].onClick.RemoveAllListeners();
                    button_[i].onClick.AddListener(() =>
                    {
                        elemInfo.onChange(id, (r) =>
                        {
                            onSelect(ii);
                            elemInfo.id = r;
                        });
                    });

                    if (i == UNIQUE_IDX)
                    {
                        // With BattleUIArrangeIdx.Value 0, the label's {0} shows 1.
                        button_[UNIQUE_IDX].setLabel(string.Format(elemInfo.setting[i].label, OptParams.BattleUIArrangeIdx.Value + 1));
                        button_[UNIQUE_IDX].OnClickDisabled.RemoveAllListeners();
                        // onSelect makes the chosen button non-interactable, so this handler lets
                        // the selected unique button be tapped again; its sound is played here by
                        // hand.
                        button_[UNIQUE_IDX].OnClickDisabled.AddListener(() =>
                        {
                            if(!string.IsNullOrEmpty(button_[UNIQUE_IDX].TappedSE))
                                Sound.Player.playSE(button_[UNIQUE_IDX].TappedSE);

                            elemInfo.onChange(id, (r) =>
                            {
                                onSelect(ii);
                                elemInfo.id = r;
                            });
                        });
                    }
                }
                else
                    button_[i].gameObject.SetActive(false);
            }
			
            // ChoiceId holds the button index of the current choice, as onSelect expects.
            onSelect(ChoiceId);
        }

		/// <summary>
		/// Every button is shown but left non-interactive until reset assigns settings and a
		/// choice.
		/// </summary>
		public override void setup(TexClusterForImage.ManagerRoot texClusterManager, float indent)
		{
			base.setup(texClusterManager, indent);

			for (int i = 0; i < button_.Length; ++i)
			{
				button_[i].gameObject.SetActive(true);
				button_[i].interactable = false;
			}
		}

		public override Vector2 elemSize()
        {
            return rectTransform.sizeDelta;
        }

        protected override void onResetDrag()
        {
            base.onResetDrag();
            foreach (var b in button_)
                b.pressReset();
        }

        /// <summary>
        /// With idx 2 and five buttons, 0, 1, 3 and 4 become interactable and 2 does not; an idx
        /// outside the array leaves all of them interactable.
        /// </summary>
        private void onSelect(int idx)
        {
            ChoiceId = idx;
            for (int i = 0; i < button_.Length; ++i)
                button_[i].interactable = i != idx;
        }
    }
}
