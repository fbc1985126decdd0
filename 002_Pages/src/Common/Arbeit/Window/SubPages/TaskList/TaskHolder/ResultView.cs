/*
 * Shows the expected or final result grade of a task by switching on exactly one of three groups
 * of objects, or none of them.
 */
using UI;
using UnityEngine;
using STATE = UserData.ArbeitData.TaskData.StatusType;
using RESULT = UserData.ArbeitData.TaskData.ResultType;

namespace Common.Arbeit.Window.SubPages.TaskList.TaskHolder
{
    [AddComponentMenu("Common/Arbeit/Window/SubPages/TaskList/TaskHolder/ResultView")]
    public sealed class ResultView : MonoBehaviourEx
    {
        [SerializeField]
        GameObject[] result0Roots_;
        [SerializeField]
        GameObject[] result1Roots_;
        [SerializeField]
        GameObject[] result2Roots_;

        //========================================

        public void update(ElemInfo info)
        {
            // -1 hides all three groups.
            int iconD = -1;
            switch (info.data.Status)
            {
                case STATE.Ready:
                case STATE.Ongoing:
                {
                    // Slots are packed from the front, so an empty first slot means no character
                    // is assigned.
                    if (info.assignedChara[0] == 0)
                    {
                        iconD = -1;
                    }
                    else if (info.AptScore < info.goodScoreBorder) {
                        iconD = 0;
                    } else if (info.AptScore < info.vGoodScoreBorder) {
                        iconD = 1;
                    } else {
                        iconD = 2;
                    }
                }
                break;
                case STATE.Finished:
                {
                    // A finished task shows its stored result, cast to the group index.
                    iconD = (int)info.data.Result;
                }
                break;
                default:
                {
                    // Any other status warns and shows nothing.
                    Diagnostics.Error.warn(string.Empty);
                }
                break;
            }

            foreach (var x in result0Roots_) {
                x.SetActive (iconD == 0);
            }
            foreach (var x in result1Roots_) {
                x.SetActive (iconD == 1);
            }
            foreach (var x in result2Roots_) {
                x.SetActive (iconD == 2);
            }
        }
    }
}
