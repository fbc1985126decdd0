/*
 * Holds the rally state shared by the Body partial class: who acts now, next and last, the skill
 * table keyed by hashed id, the six unit slots, the current progress step, and the params and
 * skills staged by script calls before a unit or skill is built.
 */
using System;
using System.Collections.Generic;
using FunctionUtil;
using UnityEngine;

namespace Scenario.MiniGame.Volleyball
{
    public sealed partial class Body : Base
    {
        // 現在アクション
        Unit currentActionUnit_ = null;
        // 次アクション
        Unit nextActionUnit_ = null;
        // 前アクション
        Unit preActionUnit_ = null;


        // チーム情報
        Dictionary<UInt32, Skill> skillList_ = new Dictionary<UInt32, Skill>();
        Unit[] unitList_ = null;

        // 現在のプログレス
        Progress progress_ = 0;

        // 設定するためのデータ置き場
        Dictionary<UInt32, Tmp> tmpParams_ = new Dictionary<UInt32, Tmp>();
        List<List<Skill>> tmpSkills_ = new List<List<Skill>>();
    }
}
