/*
 * Opens the skill window and, once its body exists, adds one button for each of the character's
 * special skills, labelled from the message table.
 */
using System;
using UnityEngine;
using UI;
using Sub.UI.SimpleWindow;

namespace Common.SkillSelectWin
{
    /// <summary>
    /// Window listing the special skills a character can take, one button each; tapping one passes
    /// its id to the caller and closes the window.
    /// </summary>
    [AddComponentMenu("Common/SkillSelectWin")]
    public sealed class Body : SimpleWindow.BodyBase
    {
        [SerializeField] UIButtonEx skillBtnPrefab_;
        [SerializeField] RectTransform skillBtnRoot_;
        [SerializeField] UIButtonEx closeBtn_;

        public static void create(RectTransform parent, UserData.Chara data, Action<uint> onSelect)
        {
            // The last callback receives the created body; ret as Body is null for any other body
            // type.
            SimpleWindow.create(
                parent,
                "SkillSelectWindow",
                null,
                FadingObject.FadeInAnim.ZoomOut1,
                FadingObject.FadeOutAnim.ZoomOut1,
                (SimpleWindow a) => a.close(false, null, true),
                false,
                false,
                (ret) => (ret as Body).setup(data, onSelect)
            );
        }

        void setup(UserData.Chara data, Action<uint> onSelect)
        {
            var skl = Singleton<SkillactiveTableAccessor>.Instance;
            var ids = Singleton<Chara_BaseTableAccessor>.Instance.getSpSkillIds(data.Id);
            // Each foreach iteration has its own sklId, so each button's closure keeps its own
            // skill id.
            foreach (uint sklId in ids)
            {
                var btn = Instantiate(skillBtnPrefab_);
                btn.transform.SetParent(skillBtnRoot_, false);
                btn.GetComponentInChildren<UITextEx>().text = Configs.getMessageStr(skl.getName(sklId));
                // onSelect is handed to close as its callback instead of being called directly.
                btn.onClick.AddListener(() => close(() => onSelect(sklId)));
            }
            // The close button passes no callback, so onSelect is not called.
            closeBtn_.onClick.AddListener(() => close(null, false));
        }
    }
}
