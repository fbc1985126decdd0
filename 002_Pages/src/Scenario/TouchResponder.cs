/*
 * Holds an event id set in the Inspector, with a BoxCollider required on the same object, and
 * offers it read-only.
 */
using UnityEngine;

namespace Scenario {
  /// <summary>
  /// タッチしたらイベント番号をどこかに送る
  /// </summary>
  [RequireComponent(typeof(BoxCollider))]
  public class TouchResponder : MonoBehaviourEx {
    [SerializeField]
    private int eventId_;

    public TouchResponder() {
    }

    public int EventId {
      get { return eventId_; }
    }
  }
}
