/*
 * One episode row of the festival episode list: the constructor looks up the title message, index
 * and button sprite in the scenario table by the episode's scenarioUId. The one sprite name serves
 * as both sprite and asset bundle name.
 */
namespace Pages.Frame.QuestTop.SubPages.FestaScenaList.Holder
{
	using EpisodePlayer;

	/// <summary>祭のエピソード一つ.</summary>
	public sealed class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo
	{
		public readonly ComuScenario scena;
		public readonly string title;
		public readonly int index;
		private readonly string spriteName_;

		/// <summary>
		/// Every row reports category 0, so all episodes share one category.
		/// </summary>
		public override uint CatId { get { return 0; } }
		public override string SpriteName { get { return spriteName_; } }
		public override string SpriteABName { get { return spriteName_; } }

		public ElemInfo(ComuScenario scena)
		{
			var tbl = Singleton<Festa_ScenarioTableAccessor>.Instance;
			this.scena = scena;
			title = Configs.getMessageStr(tbl.getName(scena.scenarioUId));
			index = tbl.getIndex(scena.scenarioUId);
			spriteName_ = tbl.getButton(scena.scenarioUId);
		}
	}
}
