namespace Pages.Frame.QuestTop.SubPages.StoryBriefing.Supporter
{
	using WebApi.Decoder;

	/// <summary>
	/// 助っ人: a player's (or the server's NPC) unit offered for the stage, fought by the AI.
	/// </summary>
	public sealed class SupportData
	{
		public readonly UserData.Unit Unit;
		public readonly bool isNpc;
		public readonly CommonSupporterType.ProfileType playerInfo;

		public SupportData(CommonSupporterType s)
		{
			Unit = new UserData.Unit(new UserData.Chara(s.Unit, s.Weapons, s.Equipments), true);
			isNpc = s.IsNpc;
			playerInfo = s.Profile;
		}
	}
}
