namespace Kite {
	/// <summary>
	/// シナリオのログ出力
	/// </summary>
		public class BCLogOut
		{	
		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public BCLogOut()
		{
		}
		
		/// <summary>
		/// ログ出力
		/// </summary>
		/// <param name="message">ログメッセージ</param>
		static public void write(string message)
		{
		}
				
		/// <summary>
		/// ログ出力(改行付き)
		/// </summary>
		/// <param name="message">ログメッセージ</param>
		static public void writeLine(string message)
		{
		}
	}
}
