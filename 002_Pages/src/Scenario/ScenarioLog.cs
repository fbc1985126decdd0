/*
 * Keeps a scrolling log holder in step with a growing list of log entries, appending only the
 * entries not yet pushed, and hides the view by moving it rather than deactivating it; initialize
 * must run before resetupList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TexClusterForImage;
using Scenario.LogHolder;
using log = Scenario.LogHolder.ScrollHolder;

namespace Scenario {
    public class ScenarioLog : MonoBehaviourEx {
        [SerializeField] private log holder_ = null;
        /// <summary> 表示しているか </summary>
        public bool IsVisibled { get; private set; }

        private int logIndex_;

        /// <summary> 初期化 </summary>
        public void initialize(ManagerRoot texManager) {
            holder_.setup(texManager, null);
            logIndex_ = 0;
        }

        /// <summary> リストのリセットアップ </summary>
        public void resetupList(List<LogData> logs, float viewPos, bool allClear = false) {
            if(allClear) {
                logIndex_ = 0;
                holder_.removeAll();
            }
            // 追記
            for(var i = logIndex_; i < logs.Count; ++i) {
                holder_.push(new ElemInfo(i, logs[i]));
            }
            logIndex_ = logs.Count;
            holder_.resetViewPos(viewPos);
        }

        /// <summary> 表示状態をセット </summary>
        public void setVisibled(bool vis) {
            IsVisibled = vis;
            // Hidden means moved far off-screen while the object stays active.
            rectTransform.localPosition = vis ? Vector3.zero : new Vector3(10000.0f, 10000.0f, 10000.0f);
        }
    }
}
