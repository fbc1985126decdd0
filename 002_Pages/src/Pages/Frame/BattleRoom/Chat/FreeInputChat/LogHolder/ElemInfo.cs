/*
 * Immutable log line holding the sender's slot, the text and whether the local player sent it, all
 * fixed at construction.
 */
namespace Pages.Frame.BattleRoom.Chat.FreeInputChat.LogHolder
{
	/// <summary>
	/// チャットログの一行: 送った人のスロット、本文、自分の発言か.
	/// </summary>
	public sealed class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo
	{
		public readonly int slot;
		public readonly string message;
		public readonly bool isMine;

		public ElemInfo(int slot, string message, bool isMine)
		{
			this.slot = slot;
			this.message = message;
			this.isMine = isMine;
		}
	}
}
