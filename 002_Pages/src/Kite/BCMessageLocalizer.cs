using System.Collections;
using System.Collections.Generic;

namespace Kite {
	/// <summary>
	/// Base implementation, meant to be overridden. Every id counts as present and every message is
	/// empty.
	/// </summary>
	public class BCMessageLocalizer {
		/// <summary>
		/// メッセージ生成デリゲートのデリゲート
		/// </summary>
		public delegate IEnumerator RenderMessageFunc(string message);

		// メッセージ生成デリゲート
		protected RenderMessageFunc renderMessage_;

		// コンストラクタ
		public BCMessageLocalizer() {
		}

		// メッセージ生成デリゲートセットアップ
		public RenderMessageFunc RenderMessage {
			// Must be set before procedureMessage is called; invoking a null delegate throws
			// NullReferenceException.
			set { this.renderMessage_ = value; }
		}

		/// <summary>
		/// 呼び出して良いたぐ／コマンドか？
		/// </summary>
		/// <param name="prefix">たぐ／コマン</param>
		/// <param name="id">ID</param>
		public virtual bool isExistString(string prefix, int id) {
			return true;
		}

		/// <summary>
		/// nvc内で使う文字列を外部から参照する場合のインターフェイス
		/// </summary>
		/// <param name="prefix">呼び出し元ファイ名</param>
		/// <param name="id">取得文字データID
		/// </param>
		/// <returns>string</returns>
		public virtual string getMessage(string prefix, int id) {
			return string.Empty;
		}

		/// <summary>
		/// プロシージャ向けメッセージ取得インターフェイス
		/// </summary>
		/// <param name='prefix'>
		/// Prefix.
		/// </param>
		/// <param name='id'>
		/// Identifier.
		/// </param>
		public virtual IEnumerator procedureMessage(string prefix, int id) {
			// The base getMessage returns an empty string, so the renderer receives an empty
			// string unless getMessage is overridden.
			return this.renderMessage_(getMessage(prefix, id));
		}
	}
}
