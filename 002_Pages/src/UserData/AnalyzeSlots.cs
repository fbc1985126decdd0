/*
 * Tracks analysis slots as a list of end times in server UTS, where 0 means the slot is free. The
 * list is filled either wholesale from an array or per order from server records; the per-order
 * path also schedules a local notification for the slot. Queries compare entries with
 * Timer.ServerClock.CurrentUTS.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebApi.Decoder;

namespace UserData
{
    public class AnalyzeSlots
    {
        public AnalyzeSlots()
        {
        }

        /// <summary>
        /// 指定のスロットIndexが開いているかどうか
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool isOpen(int index)
        {
            // An index past the end of the list logs a warning and counts as closed.
            if (this.endAt_.Count <= index)
            {
                Diagnostics.Error.warn("invalid index:" + index);
                return false;
            }

            // Example: with CurrentUTS at 1000, an entry of 0 or 900 is open and an entry of 1200
            // is not.
            return this.endAt_[index] == 0 || this.endAt_[index] < Timer.ServerClock.CurrentUTS;
        }

        /// <summary>
        /// 指定のスロットIndexの解析結果完了時間
        /// </summary>
        /// <param name="index"></param>
        /// <returns>0f以前の場合に解析結果受領可能</returns>
        public long endAt(int index)
        {
            if (this.endAt_.Count <= index)
            {
                Diagnostics.Error.warn("invalid index:" + index);
                return -1;
            }

            // Open slots report 0, so at time 1000 an end time of 900 comes back as 0 while 1200
            // is returned as is.
            if (this.isOpen(index))
            {
                return 0;
            }

            return this.endAt_[index];
        }

        /// <summary>
        /// 現在　スロットの先着順データを開放してないスロットがあるかどうかを示すフラグ
        /// </summary>
        public bool CanAnalyze
        {
            // An empty list gives false. A 0 entry counts as available whenever the clock is
            // positive.
            get
            {
                // 一つでもtrueの場合に解析可能
                return this.endAt_.Any(x => x < Timer.ServerClock.CurrentUTS);
            }
        }

        /// <summary>
        /// 各スロットの解析完了時間により更新
        /// </summary>
        /// <param name="endAt">基本的には4つ分の時間（UST）を渡す。</param>
        public void refresh(long[] endAt)
        {
            // Replaces the whole list, so the slot count becomes the array length.
            this.endAt_ = endAt.ToList();
        }

        /// <summary>
        /// users/me（所持アクトレス一覧の取得API）により更新
        /// </summary>
        /// <param name="orders"></param>
        public void refresh(IList<CommonAnalyzeOrderType> orders)
        {
            foreach (var order in orders)
            {
                this.refresh(order);
            }
        }

        /// <summary>
        /// analyze_orders結果により更新
        /// </summary>
        /// <param name="order"></param>
        public void refresh(CommonAnalyzeOrderType order)
        {
            var orderIndex = (int)order.OrderIndex;
            // Missing slots are padded with 0. For example, OrderIndex 3 on a one-entry list adds
            // indices 1 to 3 as free.
            while (this.endAt_.Count <= orderIndex)
            {
                this.endAt_.Add(0);
            }

            // Status 0 frees the slot; any other status stores ReadyAt as its end time. The
            // notification is then scheduled with that stored value.
            this.endAt_[orderIndex] = order.Status == 0 ? 0 : order.ReadyAt;
            Common.AnalyzeLocalNotification.notify(
                orderIndex,
                this.endAt_[orderIndex]);
        }

        /// <summary>
        /// スロットの解析完了アナウンス時間のリスト：0=空き。
        /// </summary>
        private List<long> endAt_ = new List<long>();
    }
}
