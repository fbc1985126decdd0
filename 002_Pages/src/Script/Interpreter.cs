/*
 * Runs scripts held as XML syntax trees. load gets a tree in one of two ways: it decrypts a
 * Blowfish-encrypted Base64 text asset and a matching encrypted JSON string table, or it parses a
 * local text file with Script.Parser. play then drives the tree through a UniRx FromCoroutine
 * subscription. process runs dispatch, which steps the program counter of the top StateStack state
 * and hands each node to interpret; statement tags go to statementCollections_ handlers and every
 * other tag goes to exprCollections_ handlers. Every handler is an IEnumerator that its caller
 * drains with MoveNext, so a wait deep inside (a message renderer, an external function returning
 * IEnumerator) suspends the whole chain one frame at a time. Expression results travel through the
 * shared evalResult_ field, and failures set isError_, which every level checks to unwind; import,
 * gosub and script function calls push and pop StateStack states.
 */
namespace Script
{
	using System.Collections.Generic;
	using System.Xml;
	using System.Collections;
	using System;
	using UniRx;
	using System.IO;
	using BlowFishCS;
	using UnityEngine;

	/// <summary>
	/// インタープリタ.
	/// </summary>
	public class Interpreter
	{
		/// <summary>
		/// 左辺ノードID.
		/// </summary>
		private const int LEFT_NODE_ID = 0;

		/// <summary>
		/// 右辺ノードID.
		/// </summary>
		private const int RIGHT_NODE_ID = 1;

		/// <summary>
		/// ノード数.
		/// </summary>
		private const int NODE_ID_COUNT = 2;
		/// <summary>
		/// 浮動小数点演算の誤差.
		/// </summary>
		private static readonly double EPSILON = 0.00001;

		/// <summary>
		/// ID名の属性名.
		/// </summary>
		private static readonly string ID_ATTROBUTE_NAME = "id";

		/// <summary>
		/// 行番号の属性名.
		/// </summary>
		private static readonly string LINE_ATTRIBUTE_NAME = "line";

		/// <summary>
		/// プリフィックスの属性名.
		/// </summary>
		private static readonly string PREFIX_ATTRIBUTE_NAME = "prefix";

		/// <summary>
		/// ラベル識別名.
		/// </summary>
		private static readonly string LABEL_TAG_NAME = "label";

		/// <summary>
		/// 関数識別名.
		/// </summary>
		private static readonly string FUNCTION_TAG_NAME = "function";


		/// <summary>
		/// 1フレームで処理する式評価の限界数.
		/// </summary>
		private static readonly int ONE_FRAME_PROCESSING_LIMIT = 100000;

		/// <summary>
		/// メッセージファイル接尾語.
		/// </summary>
		private static readonly string MESSAGE_FILE_SUFFIX_NAME = "_stringtable.json";

		/// <summary>
		/// グローバル環境.
		/// </summary>
		private Environment globalEnvironment_;

		/// <summary>
		/// ステート スタック.
		/// </summary>
		private StateStack stateStack_;

		/// <summary>
		/// 外部関数式コレクション.
		/// </summary>
		private Dictionary<string, EvalFunction> exprCollections_;

		/// <summary>
		/// コマンド式コレクション.
		/// </summary>
		private Dictionary<string, StatementFunction> statementCollections_;

		/// <summary>
		/// XmlDocument.
		/// </summary>
		private XmlDocument syntaxTree_;

		/// <summary>
		/// import済みのXmlDocument.
		/// </summary>
		private Dictionary<string, XmlNode> importCollection_ = new Dictionary<string, XmlNode>();

		/// <summary>
		/// 実行コンテキストのハンドラ.
		/// </summary>
		private IDisposable	taskHandle_;

		/// <summary>
		/// 終了時のコールバック.
		/// </summary>
		private System.Action endCallback_;

		/// <summary>
		/// エラーフラグ.
		/// </summary>
		private bool isError_;

		/// <summary>
		/// エラーメッセージ.
		/// </summary>
		private string errorMessage_;

		/// <summary>
		/// 関数のノードコレクション.
		/// </summary>
		private Dictionary<string, XmlNode> innerFunctionNodes_ 
			= new Dictionary<string, XmlNode>();

		/// <summary>
		/// メッセージ.
		/// </summary>
		private Messages messages_ = new Messages ();

		/// <summary>
		/// メインのプリフィックス.
		/// </summary>
		private string mainPrefix_ = string.Empty;

		/// <summary>
		/// メッセージイベントコールバック.
		/// </summary>
		/// <param name="path">Path.</param>
		public delegate IEnumerator MessageRenderer(string path); 

		/// <summary>
		/// 式評価関数.
		/// </summary>
		private delegate IEnumerator EvalFunction(XmlNode node, bool needReturnValue);

		/// <summary>
		/// 文評価関数.
		/// </summary>
		private delegate IEnumerator StatementFunction(XmlNode node);

		/// <summary>
		/// JSONデコード関数.
		/// </summary>
		public delegate object JsonDecode(string value);

		/// <summary>
		/// メッセージイベント.
		/// </summary>
		private MessageRenderer messageRenderer_;

		/// <summary>
		/// evalExpr结果.
		/// </summary>
		private object evalResult_;

		/// <summary>
		/// DebugLogコールバック.
		/// </summary>
		/// <param name="path">Path.</param>
		public delegate void DebugPrint(string path);

		/// <summary>
		/// デバッグ出力.
		/// </summary>
		public static DebugPrint debugPrint_g = (msg) => {
		};

		/// <summary>
		/// エラー出力.
		/// </summary>
		public static DebugPrint debugError_g = (msg) => {
		};

		/// <summary>
		/// Loader hook used by load and import when the target is not local. It is called twice per
		/// file, once with the script name and once with that name plus MESSAGE_FILE_SUFFIX_NAME,
		/// and each enumerator's last Current must be a TextAsset or the load fails.
		/// </summary>
		public delegate IEnumerator LoadFile(string filename, string resourceName);

		/// <summary>
		/// ファイルローダ。.
		/// </summary>
		public static LoadFile loadFile_g = null;
		/// <summary>
		/// ローカルファイルローダ。.
		/// </summary>
		/// <param name="filename">Filename.</param>
		public delegate IEnumerator LoadLocalFile(string filename);

		/// <summary>
		/// Loader used when Configs.ScriptLoadTarget is Local; its enumerator's last Current must
		/// be the script source as a string, which is then parsed with Script.Parser.
		/// </summary>
		public static LoadLocalFile loadLocalFile_g = null;

		/// <summary>
		/// コンストラクタ.
		/// 初回等はこちらを呼び出してください.
		/// </summary>
		/// <param name="globalEnvironment">Global environment.</param>
		public Interpreter (Environment globalEnvironment)
		{
			// Kept as the base for every Environment created here: the root state in resetState
			// and each gosub state.
			this.globalEnvironment_ = globalEnvironment;

			// Builds the tag-to-handler tables once; nothing else can be evaluated before this
			// runs.
			setup ();

		}
		/// <summary>
		/// The renderer is run by evalMessage with each looked-up message text; leaving it null
		/// makes messages resolve without any rendering wait.
		/// </summary>
		public void setMessageRenderer(MessageRenderer messageRenderer){
			this.messageRenderer_ = messageRenderer;
		}
		/// <summary>
		/// 初期化.
		/// </summary>
		private void setup ()
		{
			// Guards against registering twice, since Dictionary.Add throws on a key that already
			// exists.
			if (exprCollections_ != null) {
				return;
			}


			// Keys are XML element local names. evalExpr indexes this table with node.LocalName
			// directly, so a tag missing here throws KeyNotFoundException rather than reporting a
			// script error.
			this.exprCollections_ = new Dictionary<string, EvalFunction> ();
			this.exprCollections_.Add ("logand", this.evalLogand);
			this.exprCollections_.Add ("logor", this.evalLogor);
			this.exprCollections_.Add ("eq", this.evalEq);
			this.exprCollections_.Add ("ne", this.evalNe);
			this.exprCollections_.Add ("ge", this.evalGe);
			this.exprCollections_.Add ("le", this.evalLe);
			this.exprCollections_.Add ("gl", this.evalGl);
			this.exprCollections_.Add ("ll", this.evalLl);
			this.exprCollections_.Add ("add", this.evalAdd);
			this.exprCollections_.Add ("sub", this.evalSub);
			this.exprCollections_.Add ("mul", this.evalMul);
			this.exprCollections_.Add ("div", this.evalDiv);
			this.exprCollections_.Add ("mod", this.evalMod);
			this.exprCollections_.Add ("join", this.evalJoin);
			this.exprCollections_.Add ("neg", this.evalNeg);
			this.exprCollections_.Add ("call", this.evalFunctionCall);
			this.exprCollections_.Add ("message", this.evalMessage);
			this.exprCollections_.Add ("number", this.getNumber);
			this.exprCollections_.Add ("float", this.getFloat);
			this.exprCollections_.Add ("integer", this.getInteger);
			// "identifire" and "string" share getString, so an identifier evaluates to its own
			// literal text, not to a variable.
			this.exprCollections_.Add ("identifire", this.getString);
			this.exprCollections_.Add ("var", this.getVariable);
			// An "id" node evaluates to the label element found by findLabel, which is the value
			// evalGoto hands to jump.
			this.exprCollections_.Add ("id", this.getLabelNode);
			this.exprCollections_.Add ("string", this.getString);
			this.exprCollections_.Add ("boolean", this.getBoolean);

			// interpret and evalStatement look a tag up in this table first and fall back to the
			// expression table only when it is absent here.
			this.statementCollections_ = new Dictionary<string, StatementFunction> ();
			this.statementCollections_.Add ("assign", this.evalAssign);
			this.statementCollections_.Add ("if", this.evalIf);
			this.statementCollections_.Add ("else", this.evalElse);
			this.statementCollections_.Add ("goto", this.evalGoto);
			this.statementCollections_.Add ("gosub", this.evalGosub);
			this.statementCollections_.Add ("exitsub", this.evalExitSub);
			this.statementCollections_.Add ("import", this.evalImport);
			// Label and function elements are walked over as no-ops, because collectLabel and
			// collectFunction register them before execution starts.
			this.statementCollections_.Add (LABEL_TAG_NAME, this.evalNop);
			this.statementCollections_.Add (FUNCTION_TAG_NAME, this.evalNop);
			this.statementCollections_.Add ("return", this.evalReturn);
		}

		/// <summary>
		/// ラベルをコレクトします.
		/// 中でerrorを発生する場合はfalse.
		/// </summary>
		/// <returns><c>true</c>, if label was collected, <c>false</c> otherwise.</returns>
		/// <param name="root">Root.</param>
		private bool collectLabel (XmlElement root)
		{
			// GetElementsByTagName searches all descendants, not only direct children, so labels
			// nested inside other elements are registered too.
			XmlNodeList children = root.GetElementsByTagName (LABEL_TAG_NAME);
			// Labels go into the label table of whatever state is on top when this runs; for an
			// import that is the state executing the import statement.
			Variables label = this.stateStack_.peek ().Env.Label;
			for (int i = 0; i < children.Count; i++) {
				System.Xml.XmlElement child = (XmlElement)children [i];
				string id = child.GetAttribute (ID_ATTROBUTE_NAME);
				// Label elements without an id attribute get an empty string from GetAttribute and
				// are skipped.
				if (id != string.Empty) {
					// The first duplicate id stops collection with an error; labels registered
					// before it stay in the table.
					if (label.isExist (id)) {
						error ("label is exist:" + id);
						return false;
					}
					// The label element itself is stored, so a jump or gosub resumes at that node.
					label [id] = children [i];
				}
			}
			return true;
		}

		/// <summary>
		/// 関数をコレクトします.
		/// </summary>
		/// <returns><c>true</c>, if function was collected, <c>false</c> otherwise.</returns>
		/// <param name="root">Root.</param>
		private bool collectFunction (XmlElement root)
		{
			// Like collectLabel, this finds function elements at any depth below root.
			XmlNodeList children = root.GetElementsByTagName (FUNCTION_TAG_NAME);
			Functions functions = this.stateStack_.peek().Env.Functions;
			for (int i = 0; i < children.Count; i++) {
				System.Xml.XmlElement child = (XmlElement)children [i];
				string id = child.GetAttribute (ID_ATTROBUTE_NAME);
				// スクリプト内関数はnameの先頭に'#'がつく.戻り値あり・引数1つとしてキーを作る.
				this.innerFunctionNodes_.Add (Functions.createKey (id , true , 1 ), child); 
	
				// Every script function is bound under "#"+id to the same evalInnerFunctionCall
				// handler; findFunction later inserts the matching element into argv so the
				// handler knows which body to run. A null from bind is taken as a name clash.
				if (functions.bind<IEnumerator, ArrayList> ("#" + id , 
					new Functions.Proxy11<IEnumerator, ArrayList>.FType (this.evalInnerFunctionCall) ) == null) {
					error ("function is exist:" + id);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// ステート スタックを初期化.
		/// </summary>
		/// <returns><c>true</c> エラー無し.</returns>
		/// <param name="root">Root element.</param>
		private bool resetState (XmlElement root)
		{

			// Execution starts at the first child of root, with a fresh Environment built from the
			// global one. The last argument is the same 0 given to every root state here.
			StateStack.State state = new StateStack.State (
				root.FirstChild, new Environment (this.globalEnvironment_), 0);
			// A new stack replaces any previous one, so earlier execution state is discarded.
			this.stateStack_ = new StateStack (state);

			// The shared messages_ table is attached to the root environment so evalMessage can
			// resolve keys through it.
			this.stateStack_.peek ().Env.Message = messages_;
			// ラベル検索
			if (collectLabel (root) == false) {
				return false;
			}
			// 関数検索
			if (collectFunction (root) == false) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// プレフィックスを指定して本体に繋がっているSyntaxTreeへ追加 する.
		/// </summary>
		/// <returns>The impot.</returns>
		/// <param name="prefix">Prefix.</param>
		private IEnumerator import (string prefix)
		{

			// Each prefix is imported at most once. load registers the main prefix, so importing
			// the main script is a no-op.
			if (importCollection_.ContainsKey (prefix) == true) {
				yield break;
			}

			if (loadFile_g == null) {
				error ("file loader ivalid: ");
				yield break;
			}

			XmlDocument importDoc = null;
            // Configs.ScriptLoadTarget picks between the asset loader pair and the local text
            // loader.
            if (Configs.ScriptLoadTarget != Configs.LoadTarget.Local)
            {
                //text assetのロード
                var scriptEnumerator = loadFile_g(prefix, prefix);
                // Checked right after the call, before any frame passes, so an error the loader
                // reports while being called stops the import at once.
                if (isError_) {
                    yield break;
                }
                //メッセージデータのロード--
                var messageEnumerator = loadFile_g(prefix, prefix + MESSAGE_FILE_SUFFIX_NAME);
                if (isError_) {
                    yield break;
                }
                //ロードタスクを待つ
                while (scriptEnumerator.MoveNext () || messageEnumerator.MoveNext ()) {
                    yield return null;
                }
                if (isError_) {
                    yield break;
                }
                //結果を取り出す
                var jsonAsset = messageEnumerator.Current as TextAsset;
                var asset = scriptEnumerator.Current as TextAsset;
                //結果判定
                if ((null == asset) || (null == jsonAsset)) {
                    isError_ = true;
                    error ("file load faild: " + prefix);
                    yield break;
                }

                //スクリプトの解析
                try {
                    XmlDocument doc = new XmlDocument ();
                    // A null resolver keeps the parser from fetching any external resource the
                    // document refers to.
                    doc.XmlResolver = null;
                    // Imported scripts are plain XML text, unlike the encrypted main script
                    // handled in load.
                    doc.LoadXml (getTextWithoutBOM(asset));
                    importDoc = doc;
                } catch {
                    isError_ = true;
                    error ("file Paese faild: " + prefix);
                }
                if (isError_) {
                    yield break;
                }
                //jsondデータ
                JsonDecode jsonDecodeFunc = (value) => {
                    return MiniJSON.Json.Deserialize (value);
                };

                var resultAsync = jsonDecodeFunc.BeginInvoke (getTextWithoutBOM(jsonAsset), null, null);

                while (!resultAsync.IsCompleted) {
                    yield return null;
                }
                // The string table must decode to a top-level JSON object, or the cast throws.
                var json = (Dictionary<string, object>)jsonDecodeFunc.EndInvoke (resultAsync);
                // Imported tables are passed to bind, while load calls load on the same messages_
                // object.
                messages_.bind (json);
            }
            else
            {
                // The local loader is drained frame by frame before its result is read.
                var loader = loadLocalFile_g(prefix);
                while (loader.MoveNext ()) {
                    yield return null;
                }
                if (isError_) {
                    yield break;
                }

                var asset = loader.Current as string;
                if (null == asset) {
                    isError_ = true;
                    error ("file load faild: " + prefix);
                    yield break;
                }

                //テキストから解析して読む
                var source = new Script.Parser ();
                // A newline is appended so the last source line ends with a line break before the
                // parser reads it.
                var reader = new System.IO.StringReader (asset + '\n');
                // The parser receives messages_ as well, so string data from local files reaches
                // the same table.
                if (source.process (prefix, reader, this.messages_) == false) {
                    error (source.ErrorMessage);
                    yield break;
                }
                importDoc = source.XmlDoc;
            }


			// Both branches leave the parsed tree in importDoc at this point.
			System.Xml.XmlElement importRoot = importDoc.DocumentElement;
			// 要素が1つもない場合は終了.
			if (importRoot.HasChildNodes == false) {
				yield break;
			}

			//　ノードを接続する.
			XmlElement baseRoot = this.syntaxTree_.DocumentElement;
			// Only the first child of the imported root is deep-copied into the main document with
			// ImportNode and appended under its root. Imported modules therefore sit as siblings
			// of the main module, and a goto can reach them.
			XmlNode node = this.syntaxTree_.ImportNode (importRoot.FirstChild, true);
			baseRoot.AppendChild (node);

			// ラベル検索
			collectLabel (node as XmlElement);
			// 関数検索
			collectFunction (node as XmlElement);

			// The prefix is recorded only after attaching succeeds; the stored node is the copy
			// inside the main tree.
			importCollection_.Add (prefix, node);
		}

		/// <summary>
		/// BOMを除去します。.
		/// </summary>
		/// <returns>The text without BOM.</returns>
		/// <param name="textAsset">text asset.</param>
		public static string getTextWithoutBOM(TextAsset textAsset)
		{
			//リソースから返還
			var ms = new MemoryStream (textAsset.bytes);
			// With detectEncodingFromByteOrderMarks set to true, StreamReader reads and drops a
			// UTF-8 or UTF-16 BOM and falls back to UTF-8 when none is present.
			StreamReader reader = new StreamReader(ms, true);
			string result =  reader.ReadToEnd();
			reader.Close();
			ms.Close();
			return result;
		} 
		/// <summary>
		/// スクリプトファイルの読み込みを行います.
		/// </summary>
		/// <param name="prefix">Prefix.</param>
		/// <param name="decryptKey">Decrypt key.</param>
		public IEnumerator load (string prefix , string decryptKey = null)
		{
			// unload stops any running script and clears the tree, stack, imports, messages and
			// error state, so every load starts from scratch.
			unload ();

			// Stored before any check, so it is set even when the load fails.
			this.mainPrefix_ = prefix;
			//エラーチェック
			if (loadFile_g == null) {
				error ("file loader ivalid: ");
				yield break;
			}

			// When no key is passed, a built-in default key string is used for both the script and
			// the string table.
			string agree_str = decryptKey == null ? "YOUR_DECRYPT_KEY" : decryptKey;

			// The same Blowfish instance decrypts the script here and the JSON later inside the
			// background delegate.
			BlowFishCS.BlowFish blowFish = new BlowFishCS.BlowFish (agree_str);

            if (Configs.ScriptLoadTarget != Configs.LoadTarget.Local)
            {
                //text assetのロード
                var scriptEnumerator = loadFile_g(prefix, prefix);
                if (isError_) {
                    yield break;
                }
                //メッセージデータのロード--
                var messageEnumerator = loadFile_g(prefix, prefix + MESSAGE_FILE_SUFFIX_NAME);
                if (isError_) {
                    yield break;
                }
                //ロードタスクを待つ
                while (scriptEnumerator.MoveNext () || messageEnumerator.MoveNext ()) {
                    yield return null;
                }
                // Reached after both loaders have finished; an error reported while they ran stops
                // the load before their results are read.
                if (isError_) {
                    yield break;
                }
                //結果を取り出す
                var jsonAsset = messageEnumerator.Current as TextAsset;
                var asset = scriptEnumerator.Current as TextAsset;
                //結果判定
                if ((null == asset) || (null == jsonAsset)) {
                    isError_ = true;
                    error ("file load faild: " + prefix);
                    yield break;
                }

                //スクリプトの暗号化を解除 
                try {
                    // The script goes through these steps: BOM-stripped text, Decrypt_CTR, Base64
                    // decode, UTF-8 string, then XML. Only an XmlException is caught below, so a
                    // Base64 or decryption exception leaves the coroutine and reaches play's error
                    // handler.
                    string asset_text = blowFish.Decrypt_CTR (getTextWithoutBOM(asset));
                    byte[] b = new byte[asset_text.Length];
                    b = System.Convert.FromBase64String (asset_text);
                    XmlDocument doc = new XmlDocument ();
                    doc.XmlResolver = null;
                    // Whitespace-only text nodes are dropped, so FirstChild and the ChildNodes
                    // indexes used by getChild2Node land on elements.
                    doc.PreserveWhitespace = false;
                    doc.LoadXml (System.Text.Encoding.UTF8.GetString (b));
                    this.syntaxTree_ = doc;
                } catch (XmlException e) {
                    isError_ = true;
                    error ("file parse faild: " + prefix + " : " + e);
                }
                if (isError_) {
                    yield break;
                }
                //jsondデータ
                JsonDecode jsonDecodeFunc = (value) => {
                    string text = blowFish.Decrypt_CTR (value);
                    byte[] b = new byte[text.Length];
                    b = System.Convert.FromBase64String (text);

                    return MiniJSON.Json.Deserialize(System.Text.Encoding.UTF8.GetString (b));
                };

                var resultAsync = jsonDecodeFunc.BeginInvoke (getTextWithoutBOM(jsonAsset), null, null);

                while (!resultAsync.IsCompleted) {
                    yield return null;
                }
                var json = (Dictionary<string, object>)jsonDecodeFunc.EndInvoke (resultAsync);
                // Unlike import's bind, the main table is passed to messages_.load.
                messages_.load(json);

			}
            else
            {
                //ローカルファイルのロード
                var loader = loadLocalFile_g(prefix);
                while (loader.MoveNext ()) {
                    yield return null;
                }
                if (isError_) {
                    yield break;
                }

                var asset = loader.Current as string;
                if (null == asset) {
                    isError_ = true;
                    error ("file load faild: " + prefix);
                    yield break;
                }

                // The parser also fills messages_, so local scripts carry their strings inline
                // rather than in a separate table.
                var source = new Script.Parser ();
                var reader = new System.IO.StringReader (asset + '\n');
                if (source.process (prefix, reader, this.messages_) == false) {
                    error (source.ErrorMessage);
                    yield break;
                }

                this.syntaxTree_ = source.XmlDoc;
			}

			//要素が1つもない場合は終了.
			XmlElement rootElem = this.syntaxTree_.DocumentElement;
			// With an empty root, no state stack is built and no prefix is recorded.
			if (rootElem.HasChildNodes == false) {
				yield break;
			}

			// The document root's first child is the module element, and resetState starts
			// execution at that element's first child, so the program is that module's child list.
			resetState ((XmlElement)rootElem.FirstChild);

			// インポートテーブルに追加。
			importCollection_.Add (prefix, rootElem.FirstChild);

			// Loading only prepares the tree and stack; nothing runs until play is called.
			yield break;
		}

		/// <summary>
		/// 現在のコンテキストを破棄して。
		/// 読み込んだスクリプト情報も破棄します.
		/// </summary>
		public void unload ()
		{
			// The running coroutine is disposed before its state is cleared, so it never steps on
			// a null stack.
			this.stop ();
			this.syntaxTree_ = null;
			this.stateStack_ = null;
			this.importCollection_.Clear ();
			this.messages_.clear ();
			this.evalResult_ = null;
			// Clearing the error flag here is the only reset of IsError besides a new load, which
			// calls this.
			this.isError_ = false;
			this.errorMessage_ = string.Empty;
			this.mainPrefix_ = string.Empty;
			// Script function bodies are cleared along with the tree, since collectFunction fills
			// this table again on the next load.
			this.innerFunctionNodes_.Clear ();
		}

		/// <summary>
		/// 再生.
		/// </summary>
		public bool play (System.Action callback)
		{
			// Returns false without starting when nothing is loaded.
			if (this.syntaxTree_ == null) {
				return false;
			}

			// stop clears this field, and both completion paths read it before calling stop.
			this.endCallback_ = callback;
			// The coroutine gets a cancellation token that process checks between frames.
			// onCompleted clears the handle, and onError turns an exception thrown anywhere in the
			// coroutine chain into a script error plus a normal end.
			taskHandle_ = Observable
				.FromCoroutine ((cancel) => this.process (cancel), false)
				.Subscribe (_ => {}, e => {
					// A failure while the script runs ends it as a script error does; one from the end callback comes after its stop.
					if (this.endCallback_ != null) {
						this.error (e.Message);
						// Copied first because stop sets endCallback_ to null.
						var end = this.endCallback_;
						this.stop ();
						end ();
					}
				}, () => {taskHandle_ = null;});
			return true;
		}

		/// <summary>
		/// 再生中止.
		/// </summary>
		public void stop ()
		{
			// Cleared first, so a coroutine step or error handler that runs after this sees no
			// callback and does not report an end.
			this.endCallback_ = null;
			//実行タスクを停止
			if (taskHandle_ != null) {
				// Disposing the UniRx subscription cancels the FromCoroutine coroutine; process
				// sees the token and exits at its next check.
				taskHandle_.Dispose ();
			}
			taskHandle_ = null;

		}

		/// <summary>
		/// デバッグ出力.
		/// </summary>
		/// <param name="message">Message.</param>
		public void print (string message)
		{
			// The static hooks default to empty lambdas, so output goes nowhere until the host
			// assigns them.
			debugPrint_g (message);
		}

		/// <summary>
		/// エラー出力.
		/// </summary>
		/// <param name="message">Message.</param>
		public void printError (string message)
		{
			// Called by error for every script error, using the same static hook pattern as print.
			debugError_g (message);
		}

		private void error (string msg) {

			// The location is read from the current node of the top state; GetAttribute returns an
			// empty string when the attribute is absent.
			string line = string.Empty;
			string prefix = string.Empty;
			if (this.stateStack_ != null) {
				StateStack.State state = this.stateStack_.peek ();
				XmlElement elem = (XmlElement)state.Pc;
				line = elem.GetAttribute (LINE_ATTRIBUTE_NAME);
				prefix = elem.GetAttribute (PREFIX_ATTRIBUTE_NAME);
				// For example, an error raised at node line="12" prefix="a" produces "error: label
				// not found: x file = a line = 12".
				this.errorMessage_ = "error: " + msg + " file = " + prefix + " line = " + line;
			} else {
				// Before load builds a stack there is no location, so only the bare message is
				// kept.
				this.errorMessage_ = "error: " + msg;
			}
			// Nothing throws here. The flag is what every coroutine level checks after each
			// sub-evaluation to unwind, and dispatch then ends the run.
			this.isError_ = true;
		
			this.printError (this.errorMessage_);
			// 基本的にここでエラー落ちはさせない

			if (Configs.IsDebugMode) {
				Fx.Fader f = ServiceLocator<Fx.Fader>.Instance;
				f.play (0.0f, 0.0f, false, null);
			}
		}
	
		/// <summary>
		/// メインの解析ループ.
		/// </summary>
		/// <returns>The dispatch.</returns>
		private IEnumerator dispatch ()
		{
			//1フレーム処理数カウンタ
			int oneFrameProcessingCount = 0;
			// Each pass runs one statement at the top state's program counter, then advances with
			// next() on whatever state is on top afterwards, and stops when next() returns null.
			XmlNode currentNode = null;
			do {
				StateStack.State state = this.stateStack_.peek ();
				// Pc is re-read every pass, because a goto or gosub in the previous statement may
				// have moved it or replaced the top state.
				currentNode = state.Pc;
				//ノードが無い場合は即脱出
				if (currentNode == null) {
					yield break;
				}
				//スクリプト解釈
				var yieldInstruction = this.interpret (currentNode);
				state = this.stateStack_.peek ();
				int depth = state.Depth;
				
				//戻り値が有る場合は、１つづつ帰す。
				if (yieldInstruction != null) {
					// Each MoveNext that returns true costs one frame, so a statement that waits,
					// such as a message render, pauses dispatch for as long as it waits.
					while (yieldInstruction.MoveNext ()) {
						yield return null;
					}
				}
				//ジャンプされた場合は抜ける
				if (depth > this.stateStack_.peek ().Depth) {
					yield break;
				}
				//限界を超えた場合は時間を空けて処理継続を行う
				if (++oneFrameProcessingCount > ONE_FRAME_PROCESSING_LIMIT) {
					oneFrameProcessingCount = 0;
					yield return new WaitForFixedUpdate ();
				}

				// Checked after the wait so the error ends dispatch before next() moves on.
				if (isError_) {
					yield break;
				}

				// 次のノードへ.
			} while (stateStack_.peek ().next () != null);
		}

		public StateStack.State CurrentState
		{
			// Read fresh on each access, so after a gosub or function call it returns the pushed
			// state.
			get {return this.stateStack_.peek(); }
		}
		/// <summary>
		/// 実行.
		/// </summary>
		private IEnumerator process (CancellationToken cancel)
		{
			
			// Cancellation is checked once before starting and again after every frame that
			// dispatch yields.
			if (cancel.IsCancellationRequested) {
				yield break;
			}

			// メイン解析をコルーチンにして並列実行.
			var dispatch = this.dispatch ();
			// dispatch is driven one step per frame; a disposed subscription stops it through the
			// token check.
			while (dispatch.MoveNext ()) {
				yield return null;

				if (cancel.IsCancellationRequested) {
					yield break;
				}
			}

			// 現在の処理を終了した.
			// Stopped before the callback, so a script the callback plays is not stopped with this one.
			var callback = this.endCallback_;
			// stop clears the handle and the callback before the callback runs.
			this.stop ();

			// This also runs when dispatch ended because of a script error, since an error only
			// stops dispatch; callers read IsError to tell the two apart.
			callback ();

			yield break;
		}

		/// <summary>
		/// /インタープリタ解釈.
		/// </summary>
		/// <returns>The interpret.</returns>
		/// <param name="elem">Element.</param>
		private IEnumerator interpret (XmlNode elem)
		{
			// Statement tags take priority. Any other tag is evaluated as an expression with no
			// return value needed, as for a bare function call.
			if (this.statementCollections_.ContainsKey (elem.LocalName) == false) {
				//文式評価.
				var enumerator = this.evalExpr (elem, false);
				while (enumerator.MoveNext ()) {
					yield return null;
				}
				if (isError_) {
					yield break;
				}
			} else {
				//文評価
				StatementFunction func = this.statementCollections_[elem.LocalName];
				var enumerator = func.Invoke (elem);
				while (enumerator.MoveNext ()) {
					yield return null;
				}
				if (isError_) {
					yield break;
				}
			}
		}

		/// <summary>
		/// 繋がった2つのノード情報を除き、繋がった子ノードを返します.
		/// </summary>
		/// <returns><c>true</c> if this instance is child2 node the specified node lhs rhs; otherwise, <c>false</c>.</returns>
		/// <param name="node">Node.</param>
		/// <param name="lhs">Lhs.</param>
		/// <param name="rhs">Rhs.</param>
		private int getChild2Node (XmlNode node , out XmlNode lhs , out XmlNode rhs )
		{
			// Returns the child count. Two or more children fill both outputs from the first two,
			// one fills lhs only, and none leaves both null. For example, three children give the
			// first two and a return of 3.
			lhs = rhs = null;
			if (node.ChildNodes.Count >= NODE_ID_COUNT) {
				lhs = node.ChildNodes [LEFT_NODE_ID];
				rhs = node.ChildNodes [RIGHT_NODE_ID];

			} else if (node.ChildNodes.Count == 1) {
				lhs = node.ChildNodes [LEFT_NODE_ID];
				rhs = null;
			}
			return node.ChildNodes.Count;
		}


		/// <summary>
		/// 何もしない命令を実行
		/// </summary>
		/// <param name="node">Node.</param>
		private IEnumerator evalNop (XmlNode node)
		{
			// The single yield makes each label or function element that dispatch passes over take
			// one frame.
			yield return null;
		}
		/// <summary>
		/// 文式評価を行います.
		/// </summary>
		/// <returns><c>true</c>, if statement was evaled, <c>false</c> otherwise.</returns>
		/// <param name="node">Node.</param>
		private IEnumerator evalStatement (XmlNode node)
		{
			// Uses the same routing as interpret; evalIf and evalElse use it to run their branch
			// bodies.
			if (this.statementCollections_.ContainsKey (node.LocalName) == false) {
				//文式評価.
				var enumerator = this.evalExpr (node, false);
				while (enumerator.MoveNext ()) {
					yield return null;
				}
				if (isError_) {
					yield break;
				}
			} else {
				StatementFunction func = this.statementCollections_[node.LocalName];
				var enumerator = func.Invoke (node);
				while (enumerator.MoveNext ()) {
					yield return null;
				}
				if (isError_) {
					yield break;
				}
			}
		}


		/// <summary>
		/// ローカル環境の変数に値を設定.
		/// </summary>
		private void setVariable (string name, object value)
		{
			// Writes to the top state's environment, so inside a gosub or script function the
			// value lands in that frame's environment.
			StateStack.State state = this.stateStack_.peek ();
			state.Env.setVariable (name, value);
		}
		
		/// <summary>
		/// 代入命令を実行.
		/// </summary>
		/// <param name="node">Node.</param>
		private IEnumerator evalAssign (XmlNode node)
		{
		
	
			XmlNode lhs;
			XmlNode rhs;
			// The value expression is the first child; the target variable name comes from the
			// node's id attribute.
			this.getChild2Node (node, out lhs, out rhs);
			var enumerator = this.evalExpr (lhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			
			if (this.isError_) {
				yield break;
			}

			// Null is rejected, and getVariable also treats null as missing, so a stored variable
			// never holds null.
			if (null == this.evalResult_) {
				error ("null can not be assigned!!");
				yield break;
			}
			// Assigning to an existing name overwrites it, using whatever semantics
			// Environment.setVariable applies.
			this.setVariable ((node as XmlElement).GetAttribute (Interpreter.ID_ATTROBUTE_NAME), this.evalResult_);
		}
		
		/// <summary>
		/// インポート命令を実行.
		/// </summary>
		/// <param name="node">Node.</param>
		private IEnumerator evalImport (XmlNode node)
		{
			// The prefix to import is the id attribute of the import node.
			var enumerator = this.import ((node as XmlElement).GetAttribute (Interpreter.ID_ATTROBUTE_NAME));
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			if (isError_) {
				yield break;
			}
			yield break;
		}
	
		/// <summary>
		/// if命令を実行.
		/// </summary>
		/// <param name="node">Node.</param>
		private IEnumerator evalIf (XmlNode node)
		{
		
			
			XmlNode lhs;
			XmlNode rhs;
			// An if needs both a condition and a body; with fewer than two children it does
			// nothing and leaves CompareFlag as it was.
			if (this.getChild2Node (node, out lhs, out rhs) < NODE_ID_COUNT) {
				yield break;
			}
			//左辺が式.
			var enumerator = this.evalExpr (lhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			if (this.isError_) {
				yield break;
			}
			// A condition that is not a bool skips the body and also leaves CompareFlag untouched
			// for a following else.
			if (this.evalResult_.GetType () != typeof(bool)) {
				yield break;
			}
			StateStack.State state = this.stateStack_.peek ();
			
			//比較結果をスタックのステートに保存.
			state.CompareFlag = (bool)this.evalResult_;
			
			//結果が真なら右辺を実行.
			if (state.CompareFlag) {
				// The body is a single statement node, the second child, run through
				// evalStatement.
				var statement = this.evalStatement (rhs);
				while (statement.MoveNext ()) {
					yield return null;
				}
				if (this.isError_) {
					yield break;
				}
			}
	
			yield break;
		}
		
		/// <summary>
		/// else命令を実行.
		/// </summary>
		/// <param name="node">Node.</param>
		private IEnumerator evalElse (XmlNode node)
		{
			
			XmlNode lhs;
			XmlNode rhs;
			// An else has one child, which is its body; rhs is not used.
			this.getChild2Node (node, out lhs, out rhs);
			
			StateStack.State state = this.stateStack_.peek ();
			//比較フラグが偽なら右辺を発行
			if (state.CompareFlag == false) {
				var enumerator = this.evalStatement (lhs);
				while (enumerator.MoveNext ()) {
					yield return null;
				}
				if (this.isError_) {
					yield break;
				}
			}
		}
		
		/// <summary>
		/// ラベルノードを探す.
		/// </summary>
		/// <returns>The label.</returns>
		/// <param name="name">Name.</param>
		private XmlNode findLabel (string name)
		{
			StateStack.State state = this.stateStack_.peek ();
			// getLabels returns a label table that holds the name, or null; the label element is
			// then read from that table.
			Variables labels = state.Env.getLabels (name);
			return labels == null ? null : (XmlNode)labels [name];
		}
		
		/// <summary>
		/// goto命令を実行.
		/// </summary>
		/// <param name="node">Node.</param>
		private IEnumerator evalGoto (XmlNode node)
		{
			XmlNode lhs;
			XmlNode rhs;
			// The target is the first child's value, usually an id node that evaluates to a label
			// element.
			this.getChild2Node (node, out lhs, out rhs);
			
			var enumerator = this.evalExpr (lhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			if (this.isError_) {
				yield break;
			}
			StateStack.State state = this.stateStack_.peek ();
			// jump receives whatever the expression produced and moves this state's program
			// counter.
			state.jump (this.evalResult_);
		}
		
		/// <summary>
		/// gosub命令を実行.
		/// </summary>
		/// <param name="node">Node.</param>
		private IEnumerator evalGosub (XmlNode node)
		{
			//引数でノード名が指定されているので、ノードを探してスタックに詰み直す.
			XmlElement elem = (XmlElement)node;
			// The label to call comes from the id attribute, and an optional prefix attribute
			// selects an imported module.
			string nodeName = elem.GetAttribute (Interpreter.ID_ATTROBUTE_NAME);
			string prefix = elem.GetAttribute (Interpreter.PREFIX_ATTRIBUTE_NAME);
			// Without a prefix, this lookup by plain name is the one used.
			XmlNode labelNode = this.findLabel (nodeName);

			// プリフィックスがある場合はその意味をラベルにのみ適応する。
			if (!string.IsNullOrEmpty(prefix)) {
				StateStack.State state = this.stateStack_.peek ();
				Variables labels = state.Env.getLabels (prefix +"::"+nodeName);
				labelNode =  labels == null ? null : (XmlNode)labels [prefix +"::"+nodeName];
			}

			// A missing label is a script error and nothing is pushed.
			if (labelNode == null) {
				error ("label not found: " + nodeName);
				yield break;
			}
			//"goto"は組み込み命令として仕込んでおく(元の処理).
			XmlNode gotoNode = node.OwnerDocument.CreateElement ("goto");
			
			//次フレームで走るように、StateTypeをNextにしておく.
			StateStack.State state1 = new StateStack.State (gotoNode, this.stateStack_.peek ().Depth + 1, 0);
			state1.StateFlag = StateStack.StateType.Push;
			//gotoで内部ノードへアクセス出来るようにパス名を作っておく.
			XmlElement elem2 = (XmlElement)(elem.FirstChild);
			if (elem2 != null) {
				prefix += elem2.GetAttribute (Interpreter.PREFIX_ATTRIBUTE_NAME);
				prefix += ":";
			}
			
			XmlAttribute attribute = node.OwnerDocument.CreateAttribute (ID_ATTROBUTE_NAME);
			attribute.Value = prefix + nodeName;
			gotoNode.Attributes.Append (attribute);
			// The subroutine state starts at the label node with a fresh Environment from the
			// global one, so the caller's local variables are not visible inside it.
			StateStack.State state2 = new StateStack.State (labelNode, new Environment (this.globalEnvironment_), 0);
			// Only the sub's state goes on the stack: its exitsub pops it and the caller goes on after the gosub.
			this.stateStack_.push (state2);
			yield break;
		}

		/// <summary>
		/// gosubサブルーチンから抜けて次のノードへ移動します.
		/// </summary>
		/// <returns>The exit sub.</returns>
		/// <param name="node">Node.</param>
		private IEnumerator evalExitSub (XmlNode node)
		{
			// Removes the subroutine's state, so the state below continues from where it was when
			// the gosub ran.
			this.stateStack_.pop ();
			yield break;
		}

		/// <summary>
		/// return命令.
		/// </summary>
		/// <returns>The return.</returns>
		/// <param name="node">Node.</param>
		private IEnumerator evalReturn (XmlNode node)
		{

			XmlNode lhs;
			XmlNode rhs;
			// The return value is evaluated into evalResult_ before the pop, so the caller of a
			// script function finds it there afterwards.
			this.getChild2Node (node, out lhs, out rhs);
			var enumerator = this.evalExpr (lhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			if (this.isError_) {
				yield break;
			}
			// Popping here makes the depth check in evalInnerFunctionCall see that the function
			// already returned, so it does not pop a second time.
			this.stateStack_.pop ();
			yield break;
		}

		/// <summary>
		/// 式を評価.
		/// </summary>
		private IEnumerator evalExpr (XmlNode node, bool needRreturnValue)
		{
			// The indexer throws KeyNotFoundException for a tag with no registered handler; use
			// isExpr to test first.
			EvalFunction func = this.exprCollections_[node.LocalName];
			//上記コレクションからハンドラを取得して呼ぶ.
			var enumerator = func.Invoke (node, needRreturnValue);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			if (isError_) {
				yield break;
			}

		}

		/// <summary>
		/// ノードが関数呼び出しが可能な式か判定する.
		/// </summary>
		/// <returns><c>true</c>, if expr was ised, <c>false</c> otherwise.</returns>
		/// <param name="node">Node.</param>
		bool isExpr (XmlNode node)
		{
			// Safe on null, unlike evalExpr.
			if (null == node) {
				return false;
			}
			return this.exprCollections_.ContainsKey (node.LocalName);
		}
		
		/// <summary>
		/// 外部関数呼び出し式を評価.
		/// </summary>
		private IEnumerator evalFunctionCall (XmlNode node, bool needRreturnValue)
		{
			XmlElement element = (XmlElement)node;
			// The function name is the id attribute; the arguments are the children of the first
			// child node.
			string name = element.GetAttribute (Interpreter.ID_ATTROBUTE_NAME);
			//複数の引数ノードがある場合1つに纏める.
			XmlNode lhs;
			XmlNode rhs;
			this.getChild2Node (node, out lhs, out rhs);
			ArrayList argv = null;
			// evalArgList yields the finished list as its last value, so reading Current after the
			// loop gets it.
			var argList = this.evalArgList (lhs, needRreturnValue);
			while (argList.MoveNext ()) {
				yield return null;
			}
			// Current is null when there is no argument node, or when argument evaluation stopped
			// on an error; a null argv means arity 0.
			argv = argList.Current as ArrayList;
			if (isError_) {
				yield break;
			}
			//関数呼び出しを行う.
			var enumerator = this.processFunction (node, name, argv, needRreturnValue);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			if (isError_) {
				yield break;
			}
		}

		/// <summary>
		/// 引数リストを評価.
		/// </summary>
		private IEnumerator evalArgList (XmlNode node, bool needRreturnValue)
		{
			// Without an argument node, nothing is yielded, so the caller's Current stays null.
			if (null == node) {
				yield break;
			}
			ArrayList args = new ArrayList ();
			foreach (XmlNode it in node.ChildNodes) {
				// Every argument is evaluated as a value, left to right.
				var enumerator = this.evalExpr (it, true);
				while (enumerator.MoveNext ()) {
					yield return null;
				}
				if (this.isError_) {
					yield break;
				}
				// Each argument is copied out of evalResult_ at once, because evaluating the next
				// argument overwrites it.
				args.Add (this.evalResult_);
			}
			// The list is yielded rather than put in evalResult_, since the caller reads it from
			// Current.
			yield return args;
		}

		/// <summary>
		/// ローカル環境の引数オブジェクトに値を登録する.
		/// </summary>
		private IEnumerator evalIdentifirelist (XmlNode node, ArrayList argv)
		{
			if (null != node) {
				//引数用のローカル環境を作る.
				Variables argVars = this.stateStack_.peek ().Env.Variable;
				int i = 0;
				foreach (XmlNode it in node.ChildNodes) {
					argVars [it.InnerText] = argv [i++];
				}
			}
			// The body has no yield before it, so one MoveNext runs the whole binding, which is
			// how evalInnerFunctionCall calls it.
			yield break;
		}

		/// <summary>
		/// スクリプト内関数呼び出し式を評価.
		/// </summary>
		private IEnumerator evalInnerFunctionCall (ArrayList argv)
		{
			// The caller's state is taken off the stack while the function runs and pushed back at
			// the end.
			StateStack.State origin = this.stateStack_.peek ();
			this.stateStack_.pop ();
			int orgDepth = -1;
			// The new state's depth is one more than the state beneath the caller, or 0 when the
			// stack is now empty.
			if (stateStack_.count > 0) {
				orgDepth = this.stateStack_.peek ().Depth;
			}
			// findFunction builds argv as [the list itself, function element, real arguments...].
			// For f(1,2) that is [list, node, 1, 2]; removing indexes 1 then 0 leaves [1, 2].
			XmlNode node = (XmlNode)argv [1];

			argv.RemoveAt (1);
			argv.RemoveAt (0);

			XmlElement element = (XmlElement)node;
			// Whether a child named identifirelist exists decides the layout: with one, the first
			// child is the body expression and the second the parameters; without one, the two are
			// swapped.
			string identifirelist = this.getChildNodeByTagName (node, "identifirelist");

			XmlNode lhs;
			XmlNode rhs;
			// いくつかのノードがある場合は、式と引数リストという前提で処理する
			this.getChild2Node (node, out lhs, out rhs);

			XmlNode expressionNode = null;
			XmlNode parameterNode = null;

			if (identifirelist == null) {
				expressionNode = rhs;
				parameterNode = lhs;
			} else {
				expressionNode = lhs;
				parameterNode = rhs;
			}

			XmlElement expressionElement = (XmlElement)expressionNode;

			expressionElement.SetAttribute (FUNCTION_TAG_NAME, "1");
			// The new state's program counter is a newly created "return" element, at the depth
			// computed above.
			StateStack.State state = new StateStack.State (
				                        (XmlNode)element.OwnerDocument.CreateElement ("return"), orgDepth + 1, 0);
			//引数用の変数バンクに引数にマッピングしたものをセットさせる.
			state.Env.setVariables ("id", origin.Env.getVariables ("id")); 	//スクリプト内関数はnameの先頭に'#'がつくので、プリフィックアスを渡して適応させる。
			// Parameters are bound after this push, so they land in the new state's environment.
			this.stateStack_.push (state);
			// Recorded to tell afterwards whether the body already popped this state with a
			// return.
			int depth = this.stateStack_.peek ().Depth;
			//キーで引数ノードを呼び出して環境に配置する.
			this.evalIdentifirelist (parameterNode, argv).MoveNext ();
			// The body's value is left in evalResult_. This iterator's last yield is null, so
			// processFunction keeps that value as the call's result.
			try {
				var enumerator = this.evalExpr (expressionNode, true);
				while (enumerator.MoveNext ()) {
					yield return null;
				}
			} finally {
				//関数内で戻らなかった場合はスタックを戻す.
				if (depth == this.stateStack_.peek ().Depth) {
					// Pops only when the body did not return, whether the loop finishes or an
					// exception leaves it, so the function's state never outlives the call.
					this.stateStack_.pop ();
				}
			}

			//排他される元の関数に戻す. .
			this.stateStack_.push (origin);
		}
		/// <summary>
		/// 指定した名前のノードを探してノードを返します.
		/// </summary>
		/// <returns>The child node by tag name.</returns>
		/// <param name="node">Node.</param>
		/// <param name="name">Name.</param>
		string getChildNodeByTagName (XmlNode node, string name)
		{
			
			// Returns the text of the first direct child with the given local name, or null when
			// there is none.
			foreach (XmlNode it in node.ChildNodes) {
				if (name == it.LocalName) {
					return it.InnerText;
				}
			}
			return null;
		}

		/// <summary>
		/// 関数を探す.
		/// </summary>
		/// <returns>The function.</returns>
		/// <param name="node">Node.</param>
		/// <param name="name">Name.</param>
		private Functions.Proxy findFunction (XmlNode node, string name, ref bool needRreturnValue, ref ArrayList argv)
		{
			// The search order is: the exact return flag and arity, then the opposite return flag,
			// then "#name", then "#prefix:name". The first hit wins.
			int arity = argv == null ? 0 : argv.Count;

			Functions.Proxy function = null;
			//状態スタックの1番上を見る。
			StateStack.State state = this.stateStack_.peek ();
			// A host function registered with the requested return flag and argument count matches
			// first.
			function = state.Env.getFuncsiton (name, needRreturnValue, arity);
			if (function != null) {
				return function;
			}
	
			// Flipping the ref flag tells processFunction which overload was actually found.
			needRreturnValue = !needRreturnValue ? true : false;
			function = state.Env.getFuncsiton (name, needRreturnValue, arity);
			if (function != null) {
				return function;
			}

			// スクリプト内関数はnameの先頭に'#'がつく
			if (argv == null) {
				// Created so the list-and-node layout can be inserted even for a call without
				// arguments.
				argv = new ArrayList ();
			}
			needRreturnValue = true;
			// collectFunction registers every script function as returning a value with one
			// parameter, so the lookup uses arity 1 whatever the real argument count.
			arity = 1;

			function = state.Env.getFuncsiton ("#" + name, needRreturnValue, arity);

			if (function != null) {
				// The body element is keyed with createKey(name, true, 1), matching how
				// collectFunction stored it.
				XmlNode foundInnerFunc = this.innerFunctionNodes_[ Functions.createKey (name, needRreturnValue, arity) ];
				argv.Insert (0, argv); 	// 引数ノードを最初に追加、後で再度追加
				argv.Insert (1, foundInnerFunc); // 関数ノード
				return function;
			}
			// import内のスクリプト関数である可能性を考えて、指定プリフィックスつきの名前で検索してみる
			string prefix = (node as XmlElement).GetAttribute (Interpreter.PREFIX_ATTRIBUTE_NAME) + ":" + name;
			function = state.Env.getFuncsiton ("#" + prefix, needRreturnValue, arity);
			if (function != null ) {
				XmlNode foundInnerFunc = this.innerFunctionNodes_[ Functions.createKey (prefix ,needRreturnValue, arity ) ];
				argv.Insert (0, argv); 	// 引数ノードを最初に追加、後で再度追加
				argv.Insert (1, foundInnerFunc); // 関数ノード
			}
			// Returns null when no step matched; argv may then be an empty list created above.
			return function;
		}

		/// <summary>
		/// Processs the function.
		/// </summary>
		/// <returns>The function.</returns>
		/// <param name="node">Node.</param>
		/// <param name="name">Name.</param>
		/// <param name="argv">Argv.</param>
		/// <param name="needRreturnValue">If set to <c>true</c> need rreturn value.</param>
		private IEnumerator processFunction (XmlNode node, string name, ArrayList argv, bool needRreturnValue)
		{
			
			//関数検索.
			int argc = argv == null ? 0 : argv.Count;
			// The original count and return flag are kept for the error message, because
			// findFunction may change both through ref.
			int orgArgc = argc;
			bool orgNeedRreturnValue = needRreturnValue;
			Functions.Proxy function = this.findFunction (node, name, ref needRreturnValue, ref argv);
			if (function == null) {
				if (function == null) {
					// For example, a call to foo with two arguments that needs a value reports
					// "function not found: Result foo( 1 2 )".
					string returnExpace = !orgNeedRreturnValue ? "void " : "Result ";
					string args = string.Empty;
					for (int it = 0; it < orgArgc; it++) {
						args += " " + (it + 1).ToString ();
					}
					error ("function not found: " + returnExpace + name + "(" + args + " )");
					yield break;
				}
			} else {
				//見つかった関数を実行.
				object res = function.call (argv);
				
				//戻り値がIEnumerator型なら待機時間があるので何フレームか待機が必要
				IEnumerator enumerator = res as IEnumerator;
				// An IEnumerator result is driven to completion, one frame per step. Its last
				// Current replaces evalResult_ only when it is non-null, so a script function,
				// whose last yield is null, keeps its body's value.
				if (enumerator != null) {
					while (enumerator.MoveNext ()) {
						yield return null;
					}
					if (isError_) {
						yield break;
					}
					if (enumerator.Current != null) {
						evalResult_ = enumerator.Current;
					}
				} else {
					// A plain return value is stored as is, including null.
					this.evalResult_ = res;
				}
			}
		}

		/// <summary>
		/// メッセージ呼び出し式の評価を行います
		/// </summary>
		/// <returns>The message.</returns>
		/// <param name="node">Node.</param>
		/// <param name="needRreturnValue">If set to <c>true</c> need rreturn value.</param>
		IEnumerator evalMessage (XmlNode node, bool needRreturnValue)
		{
			// The message key is the id attribute; the state is passed along with it to
			// getMessages.
			StateStack.State state = this.stateStack_.peek ();
			string key = (node as XmlElement).GetAttribute (Interpreter.ID_ATTROBUTE_NAME);

			this.evalResult_ = state.Env.getMessages (key, state);

			// An unknown key is a script error, and no rendering happens.
			if (this.evalResult_ == null) {
				error ("message not found:" + key + "()");
				yield break;
			}
			// メッセージエフェクトの描画.
			if (this.messageRenderer_ != null) {
				// The renderer gets the message text, and evaluation waits frame by frame until it
				// finishes.
				var enumerator = this.messageRenderer_ (this.evalResult_ as string);
				while (enumerator.MoveNext ()) {
					yield return null;
				}

				if (this.isError_) {
					yield break;
				}
			}
		}

		/// <summary>
		/// and式を評価.
		/// </summary>
		private IEnumerator evalLogand (XmlNode node, bool needRreturnValue)
		{
			
			// Both operands are required; with fewer than two children, the result is null.
			XmlNode lhs;
			XmlNode rhs;
			if (this.getChild2Node (node, out lhs, out rhs) < NODE_ID_COUNT) {
				this.evalResult_ = null;
				yield break;
			}
			IEnumerator enumerator = null;
			//左辺を計算
			enumerator = this.evalExpr (lhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object lRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			//右辺を計算
			enumerator = this.evalExpr (rhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object rRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			//式を評価.
			this.evalResult_ = Cast.auto_cast<bool> (lRes) && Cast.auto_cast<bool> (rRes);
		}
		
		/// <summary>
		/// or式を評価.
		/// </summary>
		private IEnumerator evalLogor (XmlNode node, bool needRreturnValue)
		{
			
			// Both operands are required; otherwise the result is null.
			XmlNode lhs;
			XmlNode rhs;
			if (this.getChild2Node (node, out lhs, out rhs) < NODE_ID_COUNT) {
				this.evalResult_ = null;
				yield break;
			}
			IEnumerator enumerator = null;
			//左辺を計算
			enumerator = this.evalExpr (lhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object lRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			//右辺を計算
			enumerator = this.evalExpr (rhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object rRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			
			//式を評価.
			this.evalResult_ = Cast.auto_cast<bool> (lRes) || Cast.auto_cast<bool> (rRes);
		}
		
		/// <summary>
		/// eq式を評価.
		/// </summary>
		private IEnumerator evalEq (XmlNode node, bool needRreturnValue)
		{
		
			// Both operands are required; otherwise the result is null.
			XmlNode lhs;
			XmlNode rhs;
			if (this.getChild2Node (node, out lhs, out rhs) < NODE_ID_COUNT) {
				this.evalResult_ = null;
				yield break;
			}
			IEnumerator enumerator = null;
			//左辺を計算
			enumerator = this.evalExpr (lhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object lRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			//右辺を計算
			enumerator = this.evalExpr (rhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object rRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			
			//式を評価.
			//型で分岐.
			//文字列の場合は全てのケースでstringになる。
			if (lRes.GetType () == typeof(string) || rRes.GetType () == typeof(string)) {
				this.evalResult_ = Cast.auto_cast<string> (lRes) == Cast.auto_cast<string> (rRes);
				yield break;
			} else {
				this.evalResult_ = Interpreter.EPSILON >= System.Math.Abs (Cast.auto_cast<double> (lRes) - Cast.auto_cast<double> (rRes));
			}
		}
		
		/// <summary>
		/// ne式を評価.
		/// </summary>
		private IEnumerator evalNe (XmlNode node, bool needRreturnValue)
		{

			// Both operands are required; otherwise the result is null.
			XmlNode lhs;
			XmlNode rhs;
			if (this.getChild2Node (node, out lhs, out rhs) < NODE_ID_COUNT) {
				this.evalResult_ = null;
				yield break;
			}
			IEnumerator enumerator = null;
			//左辺を計算
			enumerator = this.evalExpr (lhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object lRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			//右辺を計算
			enumerator = this.evalExpr (rhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object rRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			
			//式を評価.
			//型で分岐.
			//文字列の場合は全てのケースでstringになる.
			if (lRes.GetType () == typeof(string) || rRes.GetType () == typeof(string)) {
				this.evalResult_ = Cast.auto_cast<string> (lRes) != Cast.auto_cast<string> (rRes);
				yield break;
			} else {
				this.evalResult_ = Interpreter.EPSILON < System.Math.Abs (Cast.auto_cast<double> (lRes) - Cast.auto_cast<double> (rRes));
			}
		}
		
		/// <summary>
		/// ge式を評価.
		/// </summary>
		private IEnumerator evalGe (XmlNode node, bool needRreturnValue)
		{
			
			// Both operands are required; otherwise the result is null.
			XmlNode lhs;
			XmlNode rhs;
			if (this.getChild2Node (node, out lhs, out rhs) < NODE_ID_COUNT) {
				this.evalResult_ = null;
				yield break;
			}
			IEnumerator enumerator = null;
			//左辺を計算
			enumerator = this.evalExpr (lhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object lRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			//右辺を計算
			enumerator = this.evalExpr (rhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object rRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			
			//式を評価.
			//型で分岐.
			//文字列の場合は全てのケースでstringになる
			if (lRes.GetType () == typeof(string) || rRes.GetType () == typeof(string)) {
				//文字列はサイズ比較をする.
				this.evalResult_ = Cast.auto_cast<string> (lRes).Length >= Cast.auto_cast<string> (rRes).Length;
				yield break;
			} else {
				this.evalResult_ = Cast.auto_cast<double> (lRes) >= Cast.auto_cast<double> (rRes);
			}
		}
		
		/// <summary>
		/// le式を評価.
		/// </summary>
		private IEnumerator evalLe (XmlNode node, bool needRreturnValue)
		{
		
			// Both operands are required; otherwise the result is null.
			XmlNode lhs;
			XmlNode rhs;
			if (this.getChild2Node (node, out lhs, out rhs) < NODE_ID_COUNT) {
				this.evalResult_ = null;
				yield break;
			}
			IEnumerator enumerator = null;
			//左辺を計算
			enumerator = this.evalExpr (lhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object lRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			//右辺を計算
			enumerator = this.evalExpr (rhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object rRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			
			//式を評価.
			//型で分岐.
			//文字列の場合は全てのケースでstringになる
			if (lRes.GetType () == typeof(string) || rRes.GetType () == typeof(string)) {
				//文字列はサイズ比較をする.
				this.evalResult_ = Cast.auto_cast<string> (lRes).Length <= Cast.auto_cast<string> (rRes).Length;
				yield break;
			} else {
				this.evalResult_ = Cast.auto_cast<double> (lRes) <= Cast.auto_cast<double> (rRes);
			}
		}
		/// <summary>
		/// gt式を評価.
		/// </summary>
		private IEnumerator evalGl (XmlNode node, bool needRreturnValue)
		{
			
			// Both operands are required; otherwise the result is null.
			XmlNode lhs;
			XmlNode rhs;
			if (this.getChild2Node (node, out lhs, out rhs) < NODE_ID_COUNT) {
				this.evalResult_ = null;
				yield break;
			}
			IEnumerator enumerator = null;
			//左辺を計算
			enumerator = this.evalExpr (lhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object lRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			//右辺を計算
			enumerator = this.evalExpr (rhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object rRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			
			//式を評価.
			//型で分岐.
			//文字列の場合は全てのケースでstringになる
			if (lRes.GetType () == typeof(string) || rRes.GetType () == typeof(string)) {
				//文字列はサイズ比較をする.
				this.evalResult_ = Cast.auto_cast<string> (lRes).Length > Cast.auto_cast<string> (rRes).Length;
			} else {
				this.evalResult_ = Cast.numeric_cast<double> (lRes) > Cast.numeric_cast<double> (rRes);
			}
		}
		
		/// <summary>
		/// ll式を評価.
		/// </summary>
		private IEnumerator evalLl (XmlNode node, bool needRreturnValue)
		{
			// Both operands are required; otherwise the result is null.
			XmlNode lhs;
			XmlNode rhs;
			if (this.getChild2Node (node, out lhs, out rhs) < NODE_ID_COUNT) {
				this.evalResult_ = null;
				yield break;
			}
			IEnumerator enumerator = null;
			//左辺を計算
			enumerator = this.evalExpr (lhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object lRes = this.evalResult_;
			//右辺を計算
			enumerator = this.evalExpr (rhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object rRes = this.evalResult_;
			
			//式を評価.
			//型で分岐.
			//文字列の場合は全てのケースでstringになる
			if (lRes.GetType () == typeof(string) || rRes.GetType () == typeof(string)) {
				//文字列はサイズ比較をする.
				this.evalResult_ = Cast.auto_cast<string> (lRes).Length < Cast.auto_cast<string> (rRes).Length;
			} else {
				this.evalResult_ = Cast.numeric_cast<double> (lRes) < Cast.numeric_cast<double> (rRes);
			}
		}
		
		/// <summary>
		/// join式を評価.
		/// </summary>
		private IEnumerator evalJoin (XmlNode node, bool needRreturnValue)
		{
			
			// Both operands are required; otherwise the result is null.
			XmlNode lhs;
			XmlNode rhs;
			if (this.getChild2Node (node, out lhs, out rhs) < NODE_ID_COUNT) {
				this.evalResult_ = null;
				yield break;
			}
			IEnumerator enumerator = null;
			//左辺を計算
			enumerator = this.evalExpr (lhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object lRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			//右辺を計算
			enumerator = this.evalExpr (rhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object rRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			
			//式を評価.
			this.evalResult_ = Cast.auto_cast<string> (lRes) + Cast.auto_cast<string> (rRes);
		}
		
		/// <summary>
		/// add式を評価.
		/// </summary>
		private IEnumerator evalAdd (XmlNode node, bool needRreturnValue)
		{
			
			XmlNode lhs;
			XmlNode rhs;
			// 左辺右辺は必須.
			if (this.getChild2Node (node, out lhs, out rhs) < NODE_ID_COUNT) {
				this.evalResult_ = null;
				yield break;
			}
			IEnumerator enumerator = null;
			//左辺を計算
			enumerator = this.evalExpr (lhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object lRes = this.evalResult_;
			//右辺を計算
			enumerator = this.evalExpr (rhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object rRes = this.evalResult_;
			
			// Type handling of the two operands is left entirely to Calc.operation.
			this.evalResult_ = Calc.operation (Calc.OperationType.Add, lRes, rRes);
		}
		
		/// <summary>
		/// sub式を評価.
		/// </summary>
		private IEnumerator evalSub (XmlNode node, bool needRreturnValue)
		{
			
			XmlNode lhs;
			XmlNode rhs;
			// 左辺右辺は必須.
			if (this.getChild2Node (node, out lhs, out rhs) < NODE_ID_COUNT) {
				this.evalResult_ = null;
				yield break;
			}
			IEnumerator enumerator = null;
			//左辺を計算
			enumerator = this.evalExpr (lhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object lRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			//右辺を計算
			enumerator = this.evalExpr (rhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object rRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			
			//式を評価.
			this.evalResult_ = Calc.operation (Calc.OperationType.Sub, lRes, rRes);
		}
		
		/// <summary>
		/// mul式を評価.
		/// </summary>
		private IEnumerator evalMul (XmlNode node, bool needRreturnValue)
		{
	
			XmlNode lhs;
			XmlNode rhs;
	
			// 左辺右辺は必須.
			if (this.getChild2Node (node, out lhs, out rhs) < NODE_ID_COUNT) {
				this.evalResult_ = null;
				yield break;
			}
			IEnumerator enumerator = null;
			//左辺を計算
			enumerator = this.evalExpr (lhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object lRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			//右辺を計算
			enumerator = this.evalExpr (rhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object rRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			
			//式を評価.
			this.evalResult_ = Calc.operation (Calc.OperationType.Mul, lRes, rRes);
		}
		
		/// <summary>
		/// div式を評価.
		/// </summary>
		private IEnumerator evalDiv (XmlNode node, bool needRreturnValue)
		{
			
			XmlNode lhs;
			XmlNode rhs;
			
			// 左辺右辺は必須.
			if (this.getChild2Node (node, out lhs, out rhs) < NODE_ID_COUNT) {
				this.evalResult_ = null;
				yield break;
			}
			IEnumerator enumerator = null;
			//左辺を計算
			enumerator = this.evalExpr (lhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object lRes = this.evalResult_;
			//右辺を計算
			enumerator = this.evalExpr (rhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object rRes = this.evalResult_;
			
			//式を評価.
			this.evalResult_ = Calc.operation (Calc.OperationType.Div, lRes, rRes);
		}
		/// <summary>
		/// mod式を評価.
		/// </summary>
		private IEnumerator evalMod (XmlNode node, bool needRreturnValue)
		{

			XmlNode lhs;
			XmlNode rhs;
	
			// 左辺右辺は必須.
			if (this.getChild2Node (node, out lhs, out rhs) < NODE_ID_COUNT) {
				this.evalResult_ = null;
				yield break;
			}
			IEnumerator enumerator = null;
			//左辺を計算
			enumerator = this.evalExpr (lhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object lRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			//右辺を計算
			enumerator = this.evalExpr (rhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object rRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			
			//式を評価.
			this.evalResult_ = Calc.operation (Calc.OperationType.Mod, lRes, rRes);
		}
		
		/// <summary>
		/// neg式を評価.
		/// </summary>
		private IEnumerator evalNeg (XmlNode node, bool needRreturnValue)
		{
			
			XmlNode lhs;
			XmlNode rhs;
			// Negation needs only one child; extra children are ignored.
			if (this.getChild2Node (node, out lhs, out rhs) < 1) {
				this.evalResult_ = null;
				yield break;
			}
			IEnumerator enumerator = null;
			//左辺を計算
			enumerator = this.evalExpr (lhs, true);
			while (enumerator.MoveNext ()) {
				yield return null;
			}
			object lRes = this.evalResult_;
			if (this.isError_) {
				yield break;
			}
			//式を評価.
			this.evalResult_ = Calc.operation (Calc.OperationType.Neg, lRes, lRes);
		}

		/// <summary>
		/// 文字列を評価.
		/// </summary>
		private IEnumerator getString (XmlNode node, bool needRreturnValue)
		{
			// InnerText includes the text of all descendants, so nested markup is flattened into
			// one string.
			this.evalResult_ = node.InnerText;
			yield break;
		}
		
		/// <summary>
		/// 真偽値を評価.
		/// </summary>
		private IEnumerator getBoolean (XmlNode node, bool needRreturnValue)
		{
			// Boolean.Parse accepts "true" or "false" in any letter case, with surrounding
			// whitespace; any other text throws FormatException.
			this.evalResult_ = System.Boolean.Parse (node.InnerText);
			yield break;
		}
		
		/// <summary>
		/// 整数を評価.
		/// </summary>
		private IEnumerator getInteger (XmlNode node, bool needRreturnValue)
		{
			// Int32.Parse uses the current culture, unlike getFloat and getNumber below.
			this.evalResult_ = System.Int32.Parse (node.InnerText);
			yield break;
		}
		
		/// <summary>
		/// 浮動小数点を評価.
		/// </summary>
		private IEnumerator getFloat (XmlNode node, bool needRreturnValue)
		{
			// The invariant culture makes "1.5" parse the same on any device locale; the result is
			// a float.
			this.evalResult_ = System.Single.Parse (node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
			yield break;
		}
		
		/// <summary>
		/// 実数を評価.
		/// </summary>
		private IEnumerator getNumber (XmlNode node, bool needRreturnValue)
		{
			// Same as getFloat, but the result is a double.
			this.evalResult_ = System.Double.Parse (node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
			yield break;
		}
		
		/// <summary>
		/// 変数を取得.
		/// </summary>
		/// <returns>The variable.</returns>
		/// <param name="key">Key.</param>
		private object getVariable (string key)
		{
			StateStack.State state = this.stateStack_.peek ();
			// The lookup goes through the top state's environment, so inside a gosub or function
			// it sees that frame's variables.
			return state.Env.getVariable (key);
		}
		
		/// <summary>
		/// 変数を評価.
		/// </summary>
		private IEnumerator getVariable (XmlNode node, bool needRreturnValue)
		{
			
			this.evalResult_ = this.getVariable (node.InnerText);
			// A null value is treated as a missing variable, which matches evalAssign refusing to
			// store null.
			if (this.evalResult_ == null) {
				error ("variable not found: " + node.InnerText);
				yield break;
			}
		}
		
		/// <summary>
		/// ラベルノードを評価.
		/// </summary>
		private IEnumerator getLabelNode (XmlNode node, bool needRreturnValue)
		{
			
			// The result is the label element itself, suitable for evalGoto's jump.
			this.evalResult_ = this.findLabel (node.InnerText);
			if (this.evalResult_ == null) {
				error ("label not found: " + node.InnerText);
				yield break;
			}
		}

		/// <summary>
		/// エラーフラグ.
		/// </summary>
		public bool IsError
		{
			// Stays true after any script error until unload or the next load clears it.
			get{ return this.isError_; }
		}


	}
	
}
