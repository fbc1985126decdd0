/*
 * Wraps a button as an on/off toggle. setup stores the state and callback and makes each click
 * flip the state with sound and callback. setVal updates the state, swaps which of the two view
 * roots is active, and optionally plays the matching sound and calls back. setup must run before
 * clicks or interactable work, because the button is fetched only there.
 */
using System;
using UnityEngine;

namespace Common.UI
{
    /// <summary>同じ見た目でON,OFF状態を区別できるボタンUI</summary>
    [RequireComponent(typeof(global::UI.UIButtonEx))]
    public sealed class TwoStateBtn : MonoBehaviourEx
    {
        [SerializeField] string  seOn_ = "button_switch_on";    /*!< ON にする時の SE名文字列 */
        [SerializeField] string seOff_ = "button_switch_off";   /*!< OFF にする際のSE名文字列 */

        [SerializeField] GameObject viewOn_;    /*!< ON状態の描画ルート */
        [SerializeField] GameObject viewOff_;   /*!< OFF状態の描画ルート */

        global::UI.UIButtonEx button_;          /*!< 本体ボタン */
        Action<bool> onChanged_;                /*!< ボタンの On/Off を切り替わった時のコールバック */


        //--------


        /// <summary>現在の状態</summary>
        public bool Current { get; private set; }

        /// <summary>ボタン押下を受け付けるか</summary>
        public bool interactable
        {
            get{  return button_.interactable;  }
            set{  button_.interactable = value;  }
        }


        //--------
        //--------


        /// <summary>初期化</summary>
        public void setup(bool state, Action<bool> onChanged = null)
        {
            Current = state;

            button_ = GetComponent<global::UI.UIButtonEx>();
            onChanged_ = onChanged;

            // Clearing listeners first means a second setup replaces the toggle handler instead of
            // adding another one that would flip the state twice per click.
            button_.onClick.RemoveAllListeners();
            button_.onClick.AddListener(() =>
            {
                setVal(!Current, true, true);
            });

            // setup shows the initial state without playing a sound or calling the callback.
            refreshVis();
        }


        /// <summary>状態をセット</summary>
        /// <param name="callOnChanged">コールバックを呼ぶかどうか</param>
        /// <param name="playSE">再生する</param>
        public void setVal(bool val, bool callOnChanged = true, bool playSE = false)
        {
            // Setting the current value again does nothing: no view refresh, no sound and no
            // callback.
            if(Current == val)  return;

            Current = val;

            refreshVis();

            if(playSE)  Sound.Player.playSE(Current ? seOn_ : seOff_);

            if(!callOnChanged || onChanged_ == null)  return;
            onChanged_(Current);
        }



        void refreshVis()
        {
            viewOn_ .SetActive( Current);
            viewOff_.SetActive(!Current);
        }
    }
}
