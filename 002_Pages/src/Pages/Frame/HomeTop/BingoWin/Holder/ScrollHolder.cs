/*
 * Shows the bingo card as a horizontally scrolling grid of cells and plays the effect for lines
 * that were just achieved. setup must run first: it sizes the grid from the row count and stores
 * the mission table accessor that callers read back through Bcmt. Cells are added only through
 * push, because the public pushFront and pushBack overrides throw. showLineEffect works on the
 * Elem children that exist when it is called. It lights the cells of each achieved line one step
 * at a time on a UniRx timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UniRx;

using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;
using TexClusterForImage;
using Common.PageLayout.BaseHolders;

namespace Pages.Frame.HomeTop.BingoWin.Holder
{
    /// <summary>ビンゴウィンドウのスクロールホルダー</summary>
    [AddComponentMenu("Pages/Frame/HomeTop/BingoWin/Holder/ScrollHolder")]
    public class ScrollHolder : ScrollHolderSingle<ElemInfo>
    {
        [SerializeField] Elem elementPrefab_ = default;

        int row_;

        Bingo_Card_MissionTableAccessor bcmt_;

        /// <summary>破棄時の処理</summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Runs after the base cleanup so the accessor reference is not kept by a destroyed
            // component.
            bcmt_ = null;
        }

        /// <summary>ビンゴ情報</summary>
        public Bingo_Card_MissionTableAccessor Bcmt { get { return bcmt_; } }

        /// <summary>セットアップする</summary>
        public void setup(ManagerRoot texManager, int row, Bingo_Card_MissionTableAccessor bcmt, Action<ElemInfo> onTapped)
        {
            // The row count feeds several layout arguments, and one of them is 5 divided by the
            // row count: 1.0 for a 5-row card and about 1.67 for a 3-row card. A row of 0 gives an
            // infinite value here.
            this.setupCore(
                texManager,
                this.elementPrefab_,
                HolderBase.ScrollDirectionType.Horizontal,
                HolderBase.PivotType.Top,
                HolderBase.BlanckElementAlignType.TopXBottomY,
                5f / (float)(row),
                120,
                row,
                row,
                row,
                HoldingModeType.Select,
                SlidableDirectionType.BothUpDown,
                null,
                null,
                onTapped,
                null,
                null
            );
            this.row_ = row;
            bcmt_ = bcmt;
        }

        /// <summary>
        /// This is the only working way to add a cell. It calls the base pushFront directly, so it
        /// skips the override below that throws.
        /// </summary>
        public void push(ElemInfo info)
        {
            base.pushFront(info);
        }

        /// <summary>
        /// Adding cells through the usual API throws, so any code that fills this holder must use
        /// push.
        /// </summary>
        public override void pushFront(ElemInfo info)
        {
            throw new InvalidOperationException();
        }

        public override void pushBack(ElemInfo info)
        {
            throw new InvalidOperationException();
        }

        /// <summary>表示されている所から消していき演出を出す</summary>
        public void showLineEffect(
            Body.NowAchieveLine[] lineRewards,
            Dictionary<int, int> addition,
            float totalTime
        )
        {
            var elems = this.GetComponentsInChildren<Elem>();

            // Finds the board position of the step-th cell on an achieved line: its start position
            // plus the per-mode increment times the step. For example, pos 0 with an increment of
            // 5 gives position 10 at step 2. addition must have a key for every line mode used, or
            // the dictionary lookup throws.
            Func<Body.NowAchieveLine, int, int> getStepPos = (l, step) => { return l.pos + (addition[(int)l.mode] * step); };

            // 消すメソッド
            Action<int> showEffect = (step) =>
            {
                // For one step, fires the get effect on each cell whose position matches that step
                // of any achieved line. Cells shared by two lines are matched once.
                elems
                    .Where(x => lineRewards.Any(y => getStepPos(y, step) == x.Info.position))
                    .ToList()
                    .ForEach(x => x.showGetEffect());
            };

            // Splits the total time into five intervals. For example, 2.5 seconds gives 0.5
            // seconds between steps.
            var effSpan = totalTime / 5.0f; // 5回で消える
            // Steps 0 to 2 always run. The Where ends the chain unless the card has 5 rows, so a
            // 5-row card gets all five steps. AddTo ties the subscription to this GameObject, so
            // destroying it cancels any steps still waiting.
            Observable.ReturnUnit()
                .Do(_ => showEffect(0))
                .Delay(TimeSpan.FromSeconds(effSpan))
                .Do(_ => showEffect(1))
                .Delay(TimeSpan.FromSeconds(effSpan))
                .Do(_ => showEffect(2))
                .Where(_ => (this.row_ == 5))
                .Delay(TimeSpan.FromSeconds(effSpan))
                .Do(_ => showEffect(3))
                .Delay(TimeSpan.FromSeconds(effSpan))
                .Do(_ => showEffect(4))
                .Subscribe()
                .AddTo(this.gameObject);
        }
    }
}
