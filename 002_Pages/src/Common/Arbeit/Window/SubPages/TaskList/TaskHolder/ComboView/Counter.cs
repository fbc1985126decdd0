using UI;
using UnityEngine;

namespace Common.Arbeit.Window.SubPages.TaskList.TaskHolder.ComboView
{
    /// <summary>
    /// The number of combos the selected task's team holds; hidden while there is none.
    /// </summary>
    [AddComponentMenu("Common/Arbeit/Window/SubPages/TaskList/TaskHolder/ComboView/Counter")]
    public sealed class Counter : MonoBehaviourEx
    {
        [SerializeField]
        UITextEx countLbl_;

        int count_ = -1;

        public void update(int count)
        {
            if (count_ == count) return;

            count_ = count;
            countLbl_.text = count.ToString();
            gameObject.SetActive(0 < count);
        }
    }
}
