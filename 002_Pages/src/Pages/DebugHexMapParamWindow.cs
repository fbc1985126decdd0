/*
 * Collects the clear buffs of pressed hexes for the debug map. addParam stores each buff id and
 * places a copy of a template label for it in a column. getParam turns the stored ids into the
 * AddParam array that is passed to a test battle. Ids are only added, never removed, for the life
 * of the window.
 */
using UnityEngine;
using System.Collections.Generic;
using UI;

namespace Pages
{
    namespace Frame.QuestTop.SubPages.FrontierMap.Debug
    {
        /// <summary>
        /// マップの右端に表示されるヘックスパラメータ表示用ウインドウ
        /// </summary>
        public sealed class DebugHexMapParamWindow : MonoBehaviourEx
        {
            [SerializeField] UITextEx srcAddParamText_;
            [SerializeField] float interval_;
            [SerializeField] Vector2 basePos_ = Vector2.zero;

            private List<uint> addParamIds_ = new List<uint>();
            private List<UITextEx> addParamObjs_ = new List<UITextEx>();

            /// <summary>
            /// 加算パラメータ設定
            /// </summary>
            /// <param name="info"></param>
            public void addParam(DebugHexElemInfo info)
            {
                // A hex without buff ids adds nothing.
                if(info.addParamIds == null)
                {
                    return;
                }
                foreach(var id in info.addParamIds)
                {
                    var tbl = Singleton<Frontier_BuffTableAccessor>.Instance;
                    // Each id gets its own copy of the template under this window.
                    var obj = GameObject.Instantiate(srcAddParamText_, this.rectTransform);
                    // The position uses the count from before this id is added, e.g. with interval
                    // 30 the third id sits 60 units from basePos_.
                    obj.rectTransform.anchoredPosition = this.basePos_ + new Vector2(0, this.interval_ * addParamIds_.Count);
                    // Copies get an explicit scale because Start shrinks the template to zero and
                    // a copy inherits the template's scale.
                    obj.rectTransform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    this.addParamIds_.Add(id);
                    this.addParamObjs_.Add(obj);
                }
            }

            /// <summary>
            /// 戦闘開始用の加算パラメータを取得
            /// </summary>
            /// <returns></returns>
            public BattleStartSetting.AddParam[] getParam()
            {
                var param = new List<BattleStartSetting.AddParam>();
                // One AddParam per stored id, in the order added; duplicates from different hexes
                // are kept.
                foreach(var addParamId in this.addParamIds_)
                {
                    var addParam = new BattleStartSetting.AddParam();
                    addParam.addParamId = addParamId;
                    param.Add(addParam);
                }
                return param.ToArray();
            }

            /// <summary>
            /// 開始
            /// </summary>
            private void Start()
            {
                // Hides the template itself by scaling it to zero.
                this.srcAddParamText_.rectTransform.localScale = Vector3.zero;
            }
        }
    }
}
