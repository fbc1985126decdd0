/*
 * Loads the table of files that must be downloaded and answers name, path and existence queries
 * for a key. Construction runs setup, which resets the table from its JSON file and root key, then
 * registers each entry a second time under the hashed file name of its key, so callers can look up
 * files by either form.
 */
using System.Collections.Generic;

namespace IO
{
	/// <summary>
	/// データベース.ダウンロード必須のファイルの情報を管理
	/// </summary>
	public sealed class FileDataBase : JsonTableAccessorCore
	{
		const string TABLE_FILENAME = "assetbundle.json";
		public const string ROOT_KEY_NAME = "assetbundle";


		public FileDataBase ()
		{
			setup ();
		}


		/// <summary>
		/// セットアップ
		/// </summary>
		public void setup ()
		{
			reset (TABLE_FILENAME, ROOT_KEY_NAME, true);
			converKeyName ();
		}


		/// <summary>
		/// 各キーのハッシュ化したファイル名でも同じデータを引けるように登録する
		/// </summary>
		void converKeyName ()
		{
			var table = Table;

			// Keys are copied out first so the table is not modified while it is being enumerated.
			var list = new List<string> ();
			foreach (var kv in table) {
				list.Add (kv.Key.ToString ());
			}

			for (int i = 0; i < list.Count; i++) {
				var key = list [i];
				var md5name = Loader.getHashFileName (key);
				// The alias holds the same element as the original key, so getName and getPath
				// give the same result for either form.
				table.Add (md5name, table [key]);
			}
		}


		/// <summary>
		/// 指定された キーの ファイルの名前を返します。
		/// </summary>
		public string getName (string key)
		{
			var element = get (key);
			// A missing key yields an empty string rather than null.
			if (element == null) {
				return string.Empty;
			}
			return (string)element ["name"];
		}


		/// <summary>
		/// 指定された キーの ファイルのパスを返します。
		/// </summary>
		public string getPath (string key)
		{
			var element = get (key);
			if (element == null) {
				return string.Empty;
			}
			return (string)element ["path"];
		}


		/// <summary>
		/// 指定のデータが存在するか確認することが出来ます。
		/// </summary>
		public bool isExist (string key)
		{
			return null != get (key);
		}


		/// <summary>
		/// 登録されているキーの一覧を返します。
		/// </summary>
		public IEnumerable<string> getNames ()
		{
			var table = Table;
			if (table == null) {
				Diagnostics.Error.stop ("table is null", null);
			}
			return Table.Keys;
		}
	}
}
