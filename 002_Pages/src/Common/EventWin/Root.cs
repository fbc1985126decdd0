namespace Common.EventWin
{
	/// <summary>
	/// イベント告知ウィンドウのマスターデータ。メンテナンス状態の問い合わせで "master" として送る。
	/// 最後に作られたものが Instance。読み込んだデータが無いときは null を返す
	/// </summary>
	public sealed class Root
	{
		public static Root Instance { get; private set; }

		string data_;

		public Root()
		{
			Instance = this;
		}

		public void update()
		{
		}

		/// <summary>
		/// 保持しているデータを返す（clear なら次の読み込みまで空にする）
		/// </summary>
		public string reload(bool clear)
		{
			var ret = data_;
			if (clear)
			{
				data_ = null;
			}
			return ret;
		}
	}
}
