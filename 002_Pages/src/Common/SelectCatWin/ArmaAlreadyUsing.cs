namespace Common.SelectCatWin
{
	/// <summary>A piece another character has on; deciding it takes it off them after a confirmation.</summary>
	public sealed class ArmaAlreadyUsing : CatStatus.Base
	{
		public readonly UserData.Chara[] usingChara;

		public ArmaAlreadyUsing(params UserData.Chara[] usingChara)
		{
			this.usingChara = usingChara;
		}
	}
}
