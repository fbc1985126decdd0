using UnityEngine;
using ElemInfo = Common.Arbeit.Window.SubPages.TaskList.TaskHolder.ElemInfo;

namespace Common.Arbeit.CharaHukidashi
{
    /// <summary>
    /// The balloon over an assigned character of an arbeit task row: up while the row is selected and
    /// the character suits the task.
    /// </summary>
    [AddComponentMenu("Common/Arbeit/CharaHukidashi/Handler")]
    public sealed class Handler : MonoBehaviourEx
    {
        [SerializeField]
        GameObject balloon_;

        public void reset(ElemInfo parentInfo, uint charaId)
        {
            balloon_.SetActive(false);
        }

        public void update(float dt, uint charaId, bool isGoodApt, bool isSelected)
        {
            var show = charaId != 0 && isGoodApt && isSelected;
            if (balloon_.activeSelf != show) balloon_.SetActive(show);
        }
    }
}
