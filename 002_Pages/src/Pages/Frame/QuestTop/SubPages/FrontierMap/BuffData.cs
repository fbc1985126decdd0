namespace Pages.Frame.QuestTop.SubPages.FrontierMap
{
	/// <summary>
	/// The frontier buffs in force for a quest (frontier_buff rows, by key hash), carried in its start setting.
	/// </summary>
	public sealed partial class BuffData
	{
		public readonly uint[] hashes;

		public BuffData(uint[] buffHashes)
		{
			hashes = buffHashes ?? new uint[0];
		}
	}
}
