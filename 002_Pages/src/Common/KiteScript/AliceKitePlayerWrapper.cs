/*
 * Keeps at most one AliceKitePlayer and drives it: setup creates or reuses the player, picks
 * local-debug or asset-bundle loading from configuration, routes script errors to an optional
 * handler and runs the player's setup coroutine. The other calls forward to that player and do
 * nothing when none exists; stop drops it, after which update returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Kite;
using Object = UnityEngine.Object;

namespace Common.KiteScript
{
	/// 簡易プレイヤー
	public class AliceKitePlayerWrapper
	{
		//ローカルから読み込むかどうか
		public bool isLocalLoad;

		#region 外部に公開するデリゲート
		public delegate void CreateInterpreterCallback(BCInterpreter ip);
		public delegate void AddFunctionCallback(FunctionUtil.FunctionBinder binder);
		#endregion

		#region メンバ変数
		private AliceKitePlayer player_;
		#endregion

		public class FileFinder : KitePlayer.FileFinder
		{
			// リソースフォルダのパス
			public const string DEFAULE_TARGET_DIR_NAME = "src";

			private string scriptRootPath_ = "/AssetBundle/jp/scriptAssets/";

			public FileFinder(bool isLocalLoad, string targetDirName = DEFAULE_TARGET_DIR_NAME)
			{
				if(isLocalLoad)
				{
					// Local loading reads scripts from a folder three levels above the Unity data
					// path instead of the asset-bundle root.
					scriptRootPath_ =  Application.dataPath + "/../../../scripts/src/";
				}
			}

			public override bool getPath(string scriptName, ref string scriptPath)
			{
				// All underscore-separated parts but the last become directories:
				// "battle_boss_intro" maps to root + "battle/boss/battle_boss_intro", while a name
				// with no underscore gives root + "/" + name.
				var dirs = scriptName.Split('_');

				scriptPath = scriptRootPath_ + String.Join("/", dirs, 0, dirs.Length - 1) + "/" + scriptName;
				return true;
			}
		}

		public AliceKitePlayerWrapper()
		{
			isLocalLoad = Configs.ScriptLoadTarget == Configs.LoadTarget.Local;
		}

		public IEnumerator setup(
			string scriptName,
			bool useCache = false,
			Dictionary<string, BCInterpreterBuilder.ConstValue> constValue = null,
			string targetDirName = FileFinder.DEFAULE_TARGET_DIR_NAME, 
			Action<string> onError = null)
		{
			// Because this is an iterator, the player is replaced only once the coroutine starts
			// running; a cached player is reused only when useCache is true and the name matches.
			if (this.player_ == null || this.player_.ScriptName != scriptName || !useCache)
			{
				this.player_ = new AliceKitePlayer();
			}

			this.player_.LoadingMode = isLocalLoad ? KitePlayer.ScriptLoadingMode.LocalDebug : KitePlayer.ScriptLoadingMode.AssetBundle;
			this.player_.ErrorMessageCallback = (string errMsg) => 
			{
				// The caller's handler runs before the error is passed to Diagnostics.Error.stop.
				if(onError != null)
				    onError(errMsg);

				Diagnostics.Error.stop(errMsg);
			};

			var iter = this.player_.setup(scriptName, new FileFinder(isLocalLoad, targetDirName), constValue);
			while(iter.MoveNext())
			{
				yield return iter.Current;
			}
		}

		/// <summary>
		/// プレイを停止
		/// </summary>
		public void stop()
		{
			if(this.player_ != null)
			{
				player_ = null;
			}
		}

		/// <summary>
		/// import可能バインダーの追加
		/// </summary>
		public void addFunction(string subBinderName,FunctionUtil.FunctionBinder binder)
		{
			if(player_ != null)
			{
				player_.addFunctionBinder(subBinderName, binder);
			}
		}

		/// <summary>
		/// import可能バインダーの削除
		/// </summary>
		public void removeFunction(string subBinderName)
		{
			if(player_ != null)
			{
				player_.removeFunctionBinder(subBinderName);
			}
		}

		/// <summary>
		/// メッセージを表示するコールバックを登録
		/// </summary>
		public void setRenderMessageCallback(AliceKitePlayer.MessageCallback callback)
		{
			if(player_ != null)
			{
				player_.setRenderMessageCallback(callback);
			}
		}

		//簡易プレイヤーが生きているかどうか
		public bool update()
		{
			if(player_ == null)
			{
				return false;
			}

			return player_.update();
		}
	}
}
