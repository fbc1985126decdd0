
namespace Pages.Frame
{
	/// <summary>
	/// 選択形式ページのベースとなる選択状態管理クラスの基底
	/// </summary>
	public class SelectBaseManager
	{ 
		/// <summary> 空データのインデックス </summary>
		public const int EMPTY_INDEX = -1;

	}
}
