namespace UnitCtrl
{
	/// <summary>
	/// A visual effect of a unit (a row of the visual effect detail table): when it is tried, and
	/// when it is cancelled.
	/// </summary>
	public class UnitVisualEffectBase
	{
		/// <summary>The table's check timing numbers, as the passive skill table numbers them.</summary>
		public enum CheckTiming { Battle = 1, Always = 2, Attack = 3, Defense = 4 }

		/// <summary>Numbers of the table not known here; the callers' names in their order.</summary>
		public enum CancelTiming { AreaTrans, Step }
	}
}
