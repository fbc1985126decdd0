/*
 * Shows one skill-parameter row: a name, and a description whose {0} placeholder receives a use
 * count. The row is hidden when there is no parameter entry.
 */
using UI;
using UnityEngine;

namespace Common
{
    namespace DetailWin
    {
        /// <summary>
        /// キャラクターの詳細のローカルのところで使う桁。
        /// </summary>
        public sealed class SkillParamElem : MonoBehaviourEx
        {
            [SerializeField] private UITextEx nameLbl_ = null;
            [SerializeField] private UITextEx descLbl_ = null;

            /// <summary>
            /// skillBodyで呼ばれてる部分
            /// コンポーネントが展開された後で呼ばれます。
            /// </summary>
            /// <param name="info"></param>
            /// <param name="maxUseCnt"></param>
            public void reset(SkillactiveTableAccessor.ParamDescElem info, int maxUseCnt)
            {
                if (info == null)
                {
                    this.gameObject.SetActive(false);
                    return;
                }
                this.gameObject.SetActive(true);
                this.nameLbl_.text = info.name;
                // maxUseCnt fills {0}. SkillBody passes -1 when the skill has no activation limit,
                // so a description using {0} would then show -1.
                this.descLbl_.text = string.Format(info.desc, maxUseCnt);
            }
        }
    }
}
