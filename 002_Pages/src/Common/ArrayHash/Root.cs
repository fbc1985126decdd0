/*
 * A table of named values that is handed out through dump, which returns a copy and can empty the
 * table. Each new instance becomes Temp, replacing the previous one, and update does nothing.
 */
using System.Collections.Generic;

namespace Common.ArrayHash
{
	/// <summary>
	/// ゲームが持つ配列のハッシュ表（スロット数は生成時に決まる）。メンテナンス状態の問い合わせで送る。
	/// 最後に作られたものが Temp。値を書き込む処理はこのツリーに無いので、表は空のまま
	/// </summary>
	public sealed class Root
	{
		public static Root Temp { get; private set; }

		readonly Dictionary<string, object> table_;

		public Root(int size)
		{
			table_ = new Dictionary<string, object>(size);
			Temp = this;
		}

		public void update()
		{
		}

		/// <summary>
		/// 表の写しを返す（clear なら表を空にする）
		/// </summary>
		public Dictionary<string, object> dump(bool clear)
		{
			// Copying first means that a later Clear leaves the returned dictionary intact.
			var ret = new Dictionary<string, object>(table_);
			if (clear)
			{
				table_.Clear();
			}
			return ret;
		}
	}
}
