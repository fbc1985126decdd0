/*
 * Runs Kite scripts with localized message text: the script asset and a per-language string table
 * are loaded together, and the table becomes a hash-keyed lookup that the interpreter queries when
 * a script shows a message. Message display goes through a caller-supplied coroutine callback,
 * which the localizer reaches through this player's renderMessage. The main interpreter and each
 * of its import objects share one error callback that sets an error flag.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UniRx;
using Kite;
using PMath;
using Object = UnityEngine.Object;

namespace Common.KiteScript
{
	/////////////////////////
	// プレイヤークラス
	public class AliceKitePlayer : KitePlayer
	{
		/////////////////////////
		// エラー発生フラグ
		private bool bError_ = false;
		AliceKiteBinder binder_;

		/// <summary>
		/// メッセージ表示処理コールバック関数
		/// </summary>
		public delegate IEnumerator MessageCallback(string message);

		/// <summary>
		/// メッセージ
		/// </summary>
		MessageCallback renderMessage_ = null;
		public AliceKitePlayer()
		{
			// スクリプトローカライズ対応
			LocalLoadJson = (string jsonText) => {
				messageLocalizer_.setup(jsonText);
			};
		}

		public string ScriptName => scriptName_;

		public void setRenderMessageCallback(MessageCallback callback)
		{
			renderMessage_ = callback;
		}

		protected override void postCreateInterpreter(BCInterpreter interpreter)
		{
			// Shared by the interpreter and its import objects; the flag is set on the first error
			// and stays set, so later errors change nothing.
			Action<string, System.Exception> excptionCallback = (string msg, System.Exception excep) => {
				// 最初のエラーだけとる
				if (!this.bError_)
				{
					this.bError_ = true;
				}
			};

			// エラー発生時のコールバック
			interpreter.ExcptionCallback = excptionCallback;

			// Importオブジェクトのコールバック
			foreach(var imoj in interpreter.CommonObj.ImportObjList)
			{
				imoj.ExcptionCallback = excptionCallback;
			}
		}

		/// 仮想マシンで使用可能な外部関数群の登録
		protected override void registerBindFunctions(ref FunctionUtil.FunctionBinder binder)
		{
			if(binder_ == null)
			{
				binder_ = new AliceKiteBinder();
			}
			binder_.bind(ref binder);
		}

		/// ローカライズ
		MessageLocalizer messageLocalizer_ = new MessageLocalizer();

		protected override void registerMessageLocalizer(ref BCMessageLocalizer messageLocalizer)
		{
			var localizer = messageLocalizer_;
			// Falls back to a fresh localizer if the field is null; that fallback holds no entries
			// because setup never runs on it.
			if (localizer == null)
			{
				localizer = new MessageLocalizer();
			}
			// メッセージを表示する関数を保持
			localizer.RenderMessage = this.renderMessage;
			// スクリプトに渡す
			messageLocalizer = localizer;
		}

		/// <summary>
		/// 登録されたコールバックでメッセージを表示
		/// </summary>
		private IEnumerator renderMessage(string message)
		{
			// Steps the callback's enumerator to its end, yielding one null per step and
			// discarding whatever it yields; with no callback the coroutine ends at once.
			if (renderMessage_ != null)
			{
				var iter = renderMessage_(message);
				while (iter.MoveNext())
				{
					yield return null;
				}
			}
		}

		public class MessageLocalizer : BCMessageLocalizer
		{
			/// <summary>
			/// 言語テーブル
			/// </summary>
			Dictionary<uint, Dictionary<uint, string>> localizeTable_ = new Dictionary<uint, Dictionary<uint, string>>();

			/// <summary>
			/// 言語番号
			/// </summary>
			uint language_;

			/// <summary>
			/// Reports every prefix and id as present, so a missing entry shows up only when
			/// getMessage indexes the table.
			/// </summary>
			public override bool isExistString(string prefix, int id)
			{
				return true;
			}
		
			public override string getMessage(string prefix, int id)
			{
				// The outer key is the CRC32 of "prefix:id", e.g. prefix "intro" and id 3 hash the
				// text "intro:3"; the inner key is the current language hash, and a missing key at
				// either level throws KeyNotFoundException.
				var prefixID = CRC32.compute($"{prefix}:{id}");
			
				return localizeTable_[prefixID][language_];
			}

			public override IEnumerator procedureMessage(string prefix, int id)
			{
				return this.renderMessage_(getMessage(prefix, id));
			}

			/// <summary>
			/// セットアップ
			/// </summary>
			public void setup(string json)
			{
				// Language keys inside the JSON are hashed without lowercasing, so they must
				// already be lowercase to match this value.
				language_ = CRC32.compute(Configs.Language.ToLower());

				// 暗号解除
				var unlockJson = Kite.KitePlayer.decryptStr(json);

				var parseData = MiniJSON.Json.Deserialize(unlockJson) as Dictionary<string, object>;
				if (parseData == null)
				{
					throw new Exception("ローカライズjsonの形式が不正です。");
				}

				//  ルートのメッセージを取る
				object messageRoot = null;
				if(!parseData.TryGetValue("message", out messageRoot))
				{
					throw new Exception("ローカライズjsonの形式が不正です。");
				}

				var messageData = (Dictionary<string, object>)messageRoot;
				// Each key under "message" is a "prefix:id" string, and its value maps language
				// names to text; both levels are stored by CRC32 hash.
				foreach (KeyValuePair<string, object> messageNode in messageData)
				{
					var messageSet = messageNode.Value as Dictionary<string, object>;
					// prefixのCRC取る
					var prefix = CRC32.compute(messageNode.Key);
					// An existing hash is kept, so a second setup call or a duplicate key never
					// replaces loaded text; each value must be a string or the cast throws.
					if (!localizeTable_.ContainsKey(prefix))
					{
						// keyになるidのCRCも同時に作る
						localizeTable_.Add(prefix, messageSet.ToDictionary(d => CRC32.compute(d.Key), d => (string)d.Value));
					}
				}
			}

			/// <summary>
			/// セットアップ(非同期版)
			/// </summary>
			public IObservable<Unit> setupAsync(string json)
			{
				//スレッドプールでパースしてからメインスレッドで回す
				return Observable.Create<Unit>(obs =>
				{
					// The observable is cold: parsing runs on a pool thread only when subscribed,
					// once per subscription, and completion is delivered on the main thread.
					return Observable.Start(() =>
					{
						setup(json);
					}, Scheduler.ThreadPool)
					.ObserveOnMainThread()
					.Subscribe(obs);
				});
			}
		}

		////////////////////////////
		// スクリプトデータを読み込む
		protected override IEnumerator loadByteDataAssetBandleData(string scriptName, Action<byte[]> callback)
		{
			// For script "intro" and language "JA" this names "intro_stringtable_ja.json".
			var localizerAssetbandleName = scriptName + "_stringtable_" + Configs.Language.ToLower() + ".json";

			byte[] dataAssetbandle = null;

			var loadSrciptData = Observable.Create<Unit>(obs =>
			{
				return SceneResources.loadAsync<TextAsset>(scriptName).SelectMany(
					assetData =>
					{
						if (assetData == null)
							return Observable.Throw<Unit>(new System.Exception("assetData is null"));

						// Bytes without a valid bytecode header are treated as script source text
						// and converted before being handed to the callback.
						if (!BCInterpreter.ScriptDataHeaderBase.isCorrect(assetData.bytes, 0))
						{
							//TextAsset
							byte[] data = convTextScriptToByteData(assetData.text, scriptName);
							callback(data);	//処理を委ねる
						}
						else
						{
							callback(assetData.bytes);	//処理を委ねる
						}
						return Observable.Return(Unit.Default);
					})
					.Subscribe(obs);
			});

			var loadScriptLocalize = Observable.Create<Unit>(obs =>
			{
				return SceneResources.loadAsync<TextAsset>(localizerAssetbandleName).SelectMany(
					localizeAsset =>
					{
						if (localizeAsset == null)
							return Observable.Throw<Unit>(new System.Exception("localizeAsset is null"));

						return messageLocalizer_.setupAsync(localizeAsset.text);
					})
					.Subscribe(obs);
			});

			// If either load fails, this flag is cleared so the coroutine ends; the error is only
			// logged.
			bool loading = true;


			Observable.WhenAll(loadSrciptData, loadScriptLocalize).Subscribe(_ => {
				loading = false;
			}, e => {
				Diagnostics.Error.warn(scriptName + "の読み込みに失敗しました。 \n" + e.Message);
				loading = false;
			});

			while (loading)
			{
				yield return null;
			}
		}
	}
}
