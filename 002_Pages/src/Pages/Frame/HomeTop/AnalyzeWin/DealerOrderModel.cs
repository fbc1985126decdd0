/*
 * Turns one server analyze order into a slot state of Empty or Waiting, plus the end time that
 * applies to it.
 */
using WebApi.Decoder;

namespace Pages.Frame.HomeTop.AnalyzeWin
{
	/// <summary>
	/// 分析スロット1つの状態（analyze の orders の1件）. Status 0 は空き、それ以外は ReadyAt まで分析中（AnalyzeSlots と同じ読み方）.
	/// </summary>
	public sealed class DealerOrderModel
	{
		public enum DealerState
		{
			Empty,
			Waiting,
		}

		public readonly int index;
		public readonly DealerState state;
		public readonly long readyAt;

		public DealerOrderModel(CommonAnalyzeOrderType order)
		{
			index = (int)order.OrderIndex;
			// A slot is Waiting only when its status is nonzero and ReadyAt is still in the
			// future. Example: status 1 with ReadyAt 1000 is Waiting at 900 but Empty with readyAt
			// 0 at 1000.
			var busy = order.Status != 0 && Timer.ServerClock.CurrentUTS < order.ReadyAt;
			state = busy ? DealerState.Waiting : DealerState.Empty;
			readyAt = busy ? order.ReadyAt : 0;
		}
	}
}
