namespace Btl.StateMachineBase
{
	/// <summary>What a state returns.</summary>
	public static class Result
	{
		public const int OK = 0;
	}
}
