/*
 * Holds the static flag that buy checks, so purchases are refused while earlier purchases are
 * being reprocessed.
 */
namespace Common.GemShopWin
{
	/// <summary>
	/// ジェムショップ.
	/// </summary>
	public partial class Body
	{
		/// <summary>
		/// 起動時・復帰時の購入の再処理中（ストアが未処理の購入を返し直している間）.
		/// </summary>
		public static bool IsReprocceingPurchasing { get; private set; }

		public static void setReprocceingPurchasing(bool isReprocceing)
		{
			IsReprocceingPurchasing = isReprocceing;
		}
	}
}
