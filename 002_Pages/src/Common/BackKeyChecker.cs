namespace Common
{
	/// <summary>
	/// 戻るキーを処理し終えたことを伝える。そのフレームの戻るキーは他の SystemButtonListener に渡らない
	/// </summary>
	public static class BackKeyChecker
	{
		public static void tellBackKeyProcIsDone()
		{
			InputSystem.SystemButtonListener.consumeEscapeKey();
		}
	}
}
