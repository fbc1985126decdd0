using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Kite
{
	/// <summary>
	/// スクリプト一本（と import 先）を読み込み、インタプリタを 1 フレーム 1 回 update で進めるプレイヤー。
	/// ネイティブ関数は registerBindFunctions と addFunctionBinder で束ねた FunctionBinder から呼ばれる
	/// </summary>
	public class KitePlayer
	{
		public enum ScriptLoadingMode
		{
			AssetBundle,	// loadByteDataAssetBandleData（派生クラス）で読む
			LocalDebug,		// FileFinder の指すファイルを読む
			Remote,
			Binary,
		}

		/// <summary>
		/// スクリプト名から、拡張子を除いたファイルの場所を返す
		/// </summary>
		public abstract class FileFinder
		{
			public abstract bool getPath(string scriptName, ref string scriptPath);
		}

		const string DEFAULT_BINDER_NAME = "__player__";

		public ScriptLoadingMode LoadingMode { get; set; }
		public Action<string> ErrorMessageCallback { get; set; }
		public string ErrorMessage { get { return errorMessage_; } }

		protected string scriptName_ = string.Empty;
		/// <summary>
		/// ローカル読み込みでスクリプトの横にあるメッセージ表（.json）の中身を渡す
		/// </summary>
		protected Action<string> LocalLoadJson;

		string errorMessage_ = string.Empty;
		FileFinder finder_;
		BCInterpreterBuilder builder_;
		BCInterpreter interpreter_;
		bool finished_;
		FunctionUtil.FunctionCallMediator mediator_ = new FunctionUtil.FunctionCallMediator();

		public bool isError()
		{
			return errorMessage_.Length > 0;
		}

		protected void setError(string message)
		{
			if (isError()) {
				return;		// 最初のエラーだけ残す
			}
			errorMessage_ = string.IsNullOrEmpty(message) ? "unknown error" : message;
			if (null != ErrorMessageCallback) {
				ErrorMessageCallback(errorMessage_);
			}
		}

		public IEnumerator setup(string scriptName, FileFinder finder, Dictionary<string, BCInterpreterBuilder.ConstValue> constValue)
		{
			scriptName_ = scriptName;
			finder_ = finder;
			finished_ = false;
			interpreter_ = null;

			builder_ = new BCInterpreterBuilder();
			builder_.setConstValue(constValue);
			builder_.LoadScriptData = loadScriptData;
			builder_.LoadErrorCallback = (name) => setError("script not found: " + name);
			builder_.ExceptionCallback = (msg, e) => setError(msg);

			var request = builder_.createRequest(scriptName);
			while (request.MoveNext()) {
				yield return request.Current;
			}
			if (isError()) {
				yield break;
			}

			interpreter_ = builder_.get(scriptName);
			if (null == interpreter_) {
				setError(builder_.isError() ? builder_.getError() : "script not linked: " + scriptName);
				yield break;
			}
			postCreateInterpreter(interpreter_);

			var binder = new FunctionUtil.FunctionBinder();
			registerBindFunctions(ref binder);
			mediator_.add(DEFAULT_BINDER_NAME, binder);
			interpreter_.setFunctionCallMediator(mediator_);

			BCMessageLocalizer localizer = null;
			registerMessageLocalizer(ref localizer);
			if (null != localizer) {
				interpreter_.setMessageLocalizer(localizer);
			}
		}

		/// <summary>
		/// 1 フレーム分進める。まだ動いていれば true（読み込み中も true）、終わったかエラーなら false
		/// </summary>
		public bool update()
		{
			if (isError() || finished_) {
				return false;
			}
			if (null == interpreter_) {
				return true;
			}
			var state = interpreter_.play();
			if (BCInterpreter.State.StateError == state) {
				setError(interpreter_.getErrorStr());
				return false;
			}
			if (BCInterpreter.State.StateEnd == state) {
				finished_ = true;
				return false;
			}
			return true;
		}

		public void addFunctionBinder(string binderName, FunctionUtil.FunctionBinder binder)
		{
			mediator_.add(binderName, binder);
		}

		public void removeFunctionBinder(string binderName)
		{
			mediator_.remove(binderName);
		}

		IEnumerator loadScriptData(List<string> requests, Dictionary<string, byte[]> byteCodeDict)
		{
			foreach (var name in requests) {
				byte[] data = null;
				var load = (ScriptLoadingMode.AssetBundle == LoadingMode)
					? loadByteDataAssetBandleData(name, (bytes) => data = bytes)
					: loadByteDataLocal(name, (bytes) => data = bytes);
				while (load.MoveNext()) {
					yield return load.Current;
				}
				if (null != data) {
					byteCodeDict.Add(name, data);
				}
			}
		}

		/// <summary>
		/// 場所.bytes（変換済み）か 場所.xml（トークンツリー）を読む。横に 場所.json があればメッセージ表として渡す
		/// </summary>
		IEnumerator loadByteDataLocal(string scriptName, Action<byte[]> callback)
		{
			string path = string.Empty;
			if (null == finder_ || !finder_.getPath(scriptName, ref path)) {
				yield break;
			}
			if (File.Exists(path + ".json") && null != LocalLoadJson) {
				LocalLoadJson(File.ReadAllText(path + ".json"));
			}
			if (File.Exists(path + ".bytes")) {
				callback(File.ReadAllBytes(path + ".bytes"));
			} else if (File.Exists(path + ".xml")) {
				callback(convTextScriptToByteData(File.ReadAllText(path + ".xml"), scriptName));
			}
		}

		/// <summary>
		/// トークンツリー（XML）のスクリプトをバイトコードにする。失敗したらエラーにして null
		/// </summary>
		protected byte[] convTextScriptToByteData(string text, string scriptName)
		{
			var xml = new XmlDocument();
			try {
				xml.LoadXml(text);
			} catch (XmlException e) {
				setError(scriptName + ": " + e.Message);
				return null;
			}
			var converter = new BCConverterXMLTree();
			converter.init(xml);
			byte[] data = converter.conv();
			if (converter.Exception.isError()) {
				setError(scriptName + ": " + converter.Exception.getError());
				return null;
			}
			return data;
		}

		/// <summary>
		/// 暗号化された文字列を戻す。鍵はこのソースに含まれないので、ここでは戻せない
		/// </summary>
		public static string decryptStr(string str)
		{
			throw new NotSupportedException("Kite.KitePlayer.decryptStr: the key is not part of this source tree.");
		}

		protected virtual IEnumerator loadByteDataAssetBandleData(string scriptName, Action<byte[]> callback)
		{
			yield break;
		}

		protected virtual void postCreateInterpreter(BCInterpreter interpreter) {}
		protected virtual void registerBindFunctions(ref FunctionUtil.FunctionBinder binder) {}
		protected virtual void registerMessageLocalizer(ref BCMessageLocalizer messageLocalizer) {}
	}
}
