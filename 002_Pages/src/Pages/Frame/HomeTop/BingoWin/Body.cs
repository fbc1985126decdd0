/*
 * Shows the bingo card fetched from the home bingo API. setup fills the scroll holder with one
 * cell per mission and finds every row, column and diagonal whose cells are all achieved. A
 * complete line counts as new when it holds a cell rewarded in this response. New lines get a
 * highlight effect on the holder; after it, or at once when there are none, line graphics are
 * placed and a reward window lists the mission and line rewards. isBingoClose_ is set in setup and
 * read by create's close callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UniRx;

using TexClusterForImage;
using WebApi.Decoder;
using WebApi.Decoder.Api.Home;

namespace Pages.Frame.HomeTop.BingoWin
{
    /// <summary>ビンゴウィンドウ：カードのマス、揃ったラインの演出、ライン報酬一覧</summary>
    [AddComponentMenu("Pages/Frame/HomeTop/BingoWin/BingoWindow/Body")]
    public sealed class Body : Common.FullscreenWindow.BodyBaseT<Body, Bingo>
    {
        /// <summary>ラインを探す向き（Left は縦、斜めは下へ）</summary>
        public enum SearchMode
        {
            /// <summary>
            /// Right walks a row with step 1, Left walks a column with step row, RightDown starts
            /// at cell 1 with step row+1, and LeftDown starts at cell row with step row-1, as
            /// linePositions computes.
            /// </summary>
            Right,
            Left,
            RightDown,
            LeftDown,
        }

        /// <summary>今回揃ったライン：始まりのマスと向き</summary>
        public sealed class NowAchieveLine
        {
            /// <summary>
            /// The 1-based cell where the line starts: the left end of a row, the top of a column,
            /// or a top corner.
            /// </summary>
            public readonly int pos;
            public readonly SearchMode mode;

            public NowAchieveLine(int pos, SearchMode mode)
            {
                this.pos = pos;
                this.mode = mode;
            }
        }

        /// <summary>n 本目のラインの報酬</summary>
        public sealed class LineReward
        {
            /// <summary>
            /// The 1-based line count this reward belongs to, so 1 is the reward for the first
            /// complete line.
            /// </summary>
            public readonly int position;
            /// <summary>
            /// Parallel to amount; both come from the card table and either may be null when the
            /// table has no entry.
            /// </summary>
            public readonly uint[] catalogId;
            public readonly int[] amount;

            public LineReward(int position, uint[] catalogId, int[] amount)
            {
                this.position = position;
                this.catalogId = catalogId;
                this.amount = amount;
            }
        }

        /// <summary>
        /// Seconds the line effect plays; also the delay before line graphics and the reward window
        /// appear.
        /// </summary>
        const float LINE_EFFECT_TIME = 2.5f;

        [SerializeField] Holder.ScrollHolder holder_ = default;
        [SerializeField] BingoLine linePrefab_ = default;
        [SerializeField] UI.UIButtonEx rewardListBtn_ = default;
        [SerializeField] UI.UITextEx periodLbl_ = default;

        /// <summary>
        /// True when the status is nonzero, the card is missing, or its end time has passed.
        /// </summary>
        bool isBingoClose_;

        /// <summary>ビンゴ情報を読んで開く。閉じた時、カードが終わっていれば isBingoClose が true</summary>
        public static Common.FullscreenWindow.RootFrame create(ManagerRoot texMngr, Action<Body, bool> onClose)
        {
            // The API call is loaded lazily, setup runs with its result, and the close callback
            // reports isBingoClose_, or true when no body is given.
            return showCore("BingoWindow", null,
                toLazyLoading(WebApi.Caller.api_home_bingo(), 1f),
                (body, prm) => body.setup(texMngr, prm.Result),
                body =>
                {
                    if (onClose != null) onClose((Body)body, body == null || ((Body)body).isBingoClose_);
                });
        }

        void setup(ManagerRoot texMngr, Bingo.ResultType result)
        {
            // Detail may be null; card then stays null and setup returns right after setting
            // isBingoClose_, before any later use of Detail.
            var card = result.Detail?.BingoCard;
            isBingoClose_ = result.Status != 0 || card == null || Common.TimeG.ExpireChecker.isExpire(card.EndAt);
            if (card == null) return;

            // The card is square, so the side is the square root of the mission count: 9 missions
            // give row 3 and 25 give row 5. Rounding absorbs floating-point error.
            var row = (int)Math.Round(Math.Sqrt(card.Missions.Count));
            var cardId = StrId.cnv(card.CardId);
            var cardTbl = Singleton<Bingo_CardTableAccessor>.Instance;
            // Mission table for this card only; the holder cells and showMission share it.
            var bcmt = new Bingo_Card_MissionTableAccessor(cardTbl.getCardMission(cardId));
            holder_.setup(texMngr, row, bcmt, info => showMission(bcmt, info));
            // push は先頭に入れるので、後ろのマスから入れる。
            foreach (var m in card.Missions.OrderByDescending(m => m.Position))
            {
                holder_.push(new Holder.ElemInfo(m));
            }
            periodLbl_.text = Common.TimeG.ExpireChecker.getRemDuraStr(card.EndAt);

            // Cells whose status is anything other than Re_ward count as achieved. Their positions
            // must be 1-based to match the cell numbers allLines produces.
            var achieved = new HashSet<int>(card.Missions
                .Where(m => (Common.MissionWin.MissionTab.MissionRewardStatus)(int)m.MissionStatus != Common.MissionWin.MissionTab.MissionRewardStatus.Re_ward)
                .Select(m => (int)m.Position));
            // Keeps only the complete lines: with row 3, the Right line starting at 4 covers cells
            // 4, 5 and 6, and it counts only if all three are achieved.
            var lines = allLines(row).Where(l => linePositions(l, row).All(achieved.Contains)).ToArray();
            var lineRewards = getLineRewards(cardTbl, cardId, row);
            rewardListBtn_.onClick.AddListener(() =>
            {
                Sound.Player.playSE("button_positive");
                RewardListWin.Body.create(texMngr, cardId, lineRewards, row, lines.Length);
            });

            // 今回達成したマスを含むラインが今回揃ったライン。
            var newPos = new HashSet<int>(result.Detail.MissionRewards.Where(r => r != null).Select(r => (int)r.Position));
            // A complete line is new if any of its cells is in this response's MissionRewards.
            // With row 3 and cell 5 newly rewarded, the middle row, the middle column and both
            // diagonals can all qualify.
            var newLines = lines.Where(l => linePositions(l, row).Any(newPos.Contains)).ToArray();
            // Mission and line rewards are merged into one flat list; null entries and entries
            // with no Rewards are dropped.
            var rewards = result.Detail.MissionRewards.Concat(result.Detail.LineRewards)
                .Where(r => r != null && r.Rewards != null).SelectMany(r => r.Rewards).ToArray();
            // With no new line there is no effect to wait for, so the reward delay is zero.
            var effectTime = newLines.Length > 0 ? LINE_EFFECT_TIME : 0f;
            if (newLines.Length > 0)
            {
                // The step for each mode, keyed by the enum's int value; it must match the steps
                // in linePositions.
                holder_.showLineEffect(newLines, new Dictionary<int, int>{
                    { (int)SearchMode.Right, 1 }, { (int)SearchMode.Left, row },
                    { (int)SearchMode.RightDown, row + 1 }, { (int)SearchMode.LeftDown, row - 1 },
                }, LINE_EFFECT_TIME);
            }
            if (rewards.Length > 0)
            {
                // AddTo ties the timer to this game object, so it is disposed if the window is
                // destroyed first.
                Observable.Timer(TimeSpan.FromSeconds(effectTime))
                    .Subscribe(_ =>
                    {
                        // 演出の後に線を引いて報酬を見せる。
                        foreach (var l in newLines)
                        {
                            // One line graphic per new line, drawn over the holder from its start
                            // cell and mode.
                            Instantiate(linePrefab_, holder_.transform, false).setup(row, l.pos, l.mode);
                        }
                        Common.RewardWin.Body.createForBingo(texMngr, rewards, null);
                    })
                    .AddTo(gameObject);
            }
        }

        /// <summary>マスのミッションの内容を出す</summary>
        static void showMission(Bingo_Card_MissionTableAccessor bcmt, Holder.ElemInfo info)
        {
            // Table keys are the cell position as a string.
            var key = info.position.ToString();
            var msgId = Singleton<Bingo_Mission_CategoryTableAccessor>.Instance.getMsgId(bcmt.getCategoryId(key));
            var values = bcmt.getValues(key);
            // The format arguments are the table's values followed by the cell's progress: with
            // values {10} the arguments are {10, progressValue}. A null value list leaves
            // progressValue alone.
            var args = (values == null ? new object[0] : values.Cast<object>()).Concat(new object[] { info.progressValue }).ToArray();
            Common.Toast.Root.show(Common.Toast.Mode.Normal, string.Format(Configs.getMessageStr(msgId), args));
        }

        /// <summary>行・列・斜めのライン</summary>
        static IEnumerable<NowAchieveLine> allLines(int row)
        {
            // For each i, yields the row starting at cell i*row+1 and the column starting at cell
            // i+1. With row 3, rows start at 1, 4 and 7 and columns at 1, 2 and 3.
            for (var i = 0; i < row; ++i)
            {
                yield return new NowAchieveLine(i * row + 1, SearchMode.Right);
                yield return new NowAchieveLine(i + 1, SearchMode.Left);
            }
            // The two diagonals start at the top-left cell and at the top-right cell, which is
            // cell row; all together that makes row*2+2 lines.
            yield return new NowAchieveLine(1, SearchMode.RightDown);
            yield return new NowAchieveLine(row, SearchMode.LeftDown);
        }

        static IEnumerable<int> linePositions(NowAchieveLine line, int row)
        {
            var step = line.mode == SearchMode.Right ? 1 : line.mode == SearchMode.Left ? row
                : line.mode == SearchMode.RightDown ? row + 1 : row - 1;
            // Cells are line.pos + step*i for i from 0 to row-1: LeftDown from 3 with row 3 gives
            // 3, 5, 7.
            return Enumerable.Range(0, row).Select(i => line.pos + step * i);
        }

        /// <summary>n 本目 (1..12) のライン報酬をカード表から読む</summary>
        static LineReward[] getLineRewards(Bingo_CardTableAccessor tbl, uint cardId, int row)
        {
            // Row key of this card in the card table.
            var key = tbl.getId(cardId);
            var prizes = new Func<string, ParameterTable.IArray<uint>>[] {
                tbl.getPrize1CatalogIds, tbl.getPrize1Counts, tbl.getPrize2CatalogIds, tbl.getPrize2Counts,
                tbl.getPrize3CatalogIds, tbl.getPrize3Counts, tbl.getPrize4CatalogIds, tbl.getPrize4Counts,
                tbl.getPrize5CatalogIds, tbl.getPrize5Counts, tbl.getPrize6CatalogIds, tbl.getPrize6Counts,
                tbl.getPrize7CatalogIds, tbl.getPrize7Counts, tbl.getPrize8CatalogIds, tbl.getPrize8Counts,
                tbl.getPrize9CatalogIds, tbl.getPrize9Counts, tbl.getPrize10CatalogIds, tbl.getPrize10Counts,
                tbl.getPrize11CatalogIds, tbl.getPrize11Counts, tbl.getPrize12CatalogIds, tbl.getPrize12Counts,
            };
            // Getters come in pairs (ids, counts), one pair per line count. Only row*2+2 lines
            // exist, capped at the 12 pairs: row 3 reads 8 pairs and row 5 reads all 12.
            return Enumerable.Range(0, Math.Min(row * 2 + 2, prizes.Length / 2)).Select(i =>
            {
                var ids = prizes[i * 2](key);
                var counts = prizes[i * 2 + 1](key);
                // Missing arrays stay null; counts are narrowed from uint to int.
                return new LineReward(i + 1, ids == null ? null : ids.ToArray(), counts == null ? null : counts.Select(c => (int)c).ToArray());
            }).ToArray();
        }
    }
}
