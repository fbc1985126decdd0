/*
 * Shows one of two objects depending on an on/off state that flips on each button click. The IsOn
 * setter goes through onSwitch, so setting it from code also calls the change callback.
 */
using System;
using UI;
using UnityEngine;
using UnityEngine.Events;

namespace Scenario {
  /// <summary>
  /// ボタンをタップするとON/OFFが区別される。
  /// ONの時はチェックされるようなボタンを表現する。
  /// </summary>
  public class Toggle : MonoBehaviourEx {
    [SerializeField]
    UIButtonEx button_;
    [SerializeField]
    GameObject onObj_;
    [SerializeField]
    GameObject offObj_;

    bool isOn_;

    Action<bool> onChange_;

    public Toggle() {}

    public bool IsOn {
      get { return isOn_; }
      set { onSwitch(value); }
    }

    public bool Enabled {
      get { return button_.enabled; }
      set { button_.enabled = value; }
    }

    /// <summary>isOn_が変更された時の動き</summary>
    public void onValueChange(Action<bool> onChange) {
      onChange_ = onChange;

      // Old click listeners are removed so repeated calls do not stack up extra toggles.
      button_.onClick.RemoveAllListeners();
      button_.onClick.AddListener(delegate {
        onSwitch(!IsOn);
      });
    }

    public void onSwitch(bool isOn) {
      isOn_ = isOn;

      onObj_.SetActive(isOn_);
      offObj_.SetActive(!isOn_);

      // Before onValueChange sets a callback, only the visuals change.
      if(null == onChange_) { return; }
      onChange_(isOn_);
    }
  }
}
