/*
 * Turns per-GPU rows of a performance table into graphics settings for three screen modes
 * (in-game, online in-game and out-of-game) and pushes the chosen one into the engine. A
 * setQuality overload fills the nested GPUSetting, either from one table key (a quality name or
 * the device's GPU name) or from fifteen per-item keys, and each call clears the applied-mode
 * marker. apply then picks the mode's Setting and sets anti-aliasing, texture limit, frame rate
 * and the 16-bit frame buffer flag. It then rebuilds the ResolutionAdjuster and publishes the
 * Setting through SettingAsObservable. setQuality must run before apply or getSetting, and clear
 * undoes it.
 */
using Brarovik.KtbWebSocket;
using Core.Fx;
using Diagnostics;
using System;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Config
{
	public
	sealed class GraphicsSettingRegister
	{
		/// <summary>
		/// Receives the Setting chosen by each apply as its last step, so subscribers see a value
		/// only after the engine settings are in place.
		/// </summary>
		private
		ReactiveProperty<GPUSetting.Setting> settingAsObservable_ = new ReactiveProperty<GPUSetting.Setting>();

		/// <summary>
		/// GPUスペック
		/// </summary>
		public
		enum Quality
		{
			/// <summary>
			/// The member names double as table keys: setQuality passes quality.ToString(), which
			/// findGPU resolves like a GPU name, while Auto is replaced by the device GPU name
			/// before any lookup.
			/// </summary>
			Low,
			Mid,
			Hi,
			Auto
		}

		/// <summary>
		/// グラフィックス調整結果のラッパ
		/// </summary>
		public 
		class GPUSetting
        {
			/// <summary>
			/// Holds one screen mode's values; width is the only field computed here rather than
			/// copied from the table, by clamping widthOrg between the mode's minimum and the
			/// out-game width.
			/// </summary>
			public
			struct Setting
			{
				/// <summary>
				/// 求めたい解像度をこの倍率で除する
				/// </summary>
				public
				float widthRatio;

				/// <summary>
				/// ひとまずの値
				/// </summary>
				public
				int widthOrg;

				/// <summary>
				/// ★求められた解像度
				/// </summary>
				public
				int width;

				/// <summary>
				/// ポスト・フィルターのサイズを調整以下の係数で求める
				/// </summary>
				public
				float fillterRate;

				/// <summary>
				/// FPS
				/// </summary>
				public
				int fps;

				/// <summary>
				/// （デフォルトでは）QualitySettings.SetQualityLevel()のパラメータとして使用
				/// </summary>
				public
				int quality;

				/// <summary>
				/// 「フレームバッファを16bit化処理を使用するかどうか」
				/// </summary>
				public
				bool isUse16BitFBO;

				/// <summary>
				/// エフェクトを調整するパラメータ
				/// </summary>
				public
				int effectQuality;

				/// <summary>
				/// テクスチャ解像度
				/// </summary>
				public
				int texRes;
			}

			/// <summary>
			/// 利用するGPUの名称
			/// </summary>
			public
			string GpuName
			{
				// Holds the table key the current values came from: null until the first set,
				// empty after the per-item set, and compared by set to skip reloading the same
				// key.
				get;
				private set;
			}

			/// <summary>
			/// 横幅の上限・下限を受け取り、端末に合わせて初期化する
			/// </summary>
			public
			GPUSetting(int maxWidth, int outMinWidth, int inMinWidth)
			{
				// The limits must be stored before setup, because set clamps every width against
				// them.
				MaxWidth = maxWidth;
				OutMinWidth = outMinWidth;
				InMinWidth = inMinWidth;
				// setup loads the device's own GPU right away, so a new instance already holds
				// values before callers overwrite them with set.
				setup();
			}

			/// <summary>
			/// GPUそれぞれについて、個別の性能成績（小さいほうが良い）が与えられている
			/// 項目ごとに指定して設定した場合は
			/// float.MaxValueで初期化されている
			/// </summary>
			public
			float Score
			{
				get;
				private set;
			}

			/// <summary>
			/// オンラインゲーム（バトル画面）中のそれぞれの設定値
			/// </summary>
			public
			Setting OnlineGame
			{
				get;
				private set;
			}

			/// <summary>
			/// ゲーム（バトル画面）中のそれぞれの設定値
			/// </summary>
			public
			Setting InGame
			{
				get;
				private set;
			}

			/// <summary>
			/// ゲーム外（バトル画面以外）中のそれぞれの設定値
			/// </summary>
			public
			Setting OutGame
			{
				get;
				private set;
			}

			/// <summary>
			/// 画面横幅の最大値
			/// </summary>
			public
			int MaxWidth
			{
				get;
				private set;
			}

			/// <summary>
			/// 横幅の最小値（ゲーム外）
			/// </summary>
			public
			int OutMinWidth
			{
				get;
				private set;
			}

			/// <summary>
			/// 横幅の最小値（ゲーム内）
			/// </summary>
			public
			int InMinWidth
			{
				get;
				private set;
			}

			/// <summary>
			/// 端末側の設定を強制的に適用するためのフラグ（基本false）
			/// </summary>
			public
			bool IsAutoScaleDown
			{
				// apply uses this as a gate: while it is false the 16-bit frame buffer flag stays
				// off.
				get;
				private set;
			}

			//------------------------------------------

			/// <summary>
			/// GPUを変更する（指定された端末名に該当するグラフィックス設定を適用する）
			/// デフォルト値として、全部の設定値が同じものが当てられてる
			/// </summary>
			public
			bool set(string inGPUName)
			{
				// A repeated key returns at once and keeps the earlier values; before the first
				// set GpuName is null, so only a null name matches then.
				if (GpuName == inGPUName)
				{
					return true;
				}

				// findGPU returns empty only for a null or empty name, and an unknown name still
				// resolves, at worst to Mid, so false comes back only for such input.
				var gpu = findGPU(inGPUName);
				
				if (string.IsNullOrEmpty(gpu))
				{
					return false;
				}

				GpuName = gpu;
				// Unlike the per-item overload, this one reads Score and IsAutoScaleDown from the
				// row and leaves isUse16BitFBO at its default false in all three modes.
				var param = Singleton<Performance_AssessmentTableAccessor>.Instance;
				Score = param.getScore(GpuName);
				IsAutoScaleDown = param.getIsAutoScaleDown(GpuName);
				Setting inGame = new Setting();
				Setting outGame = new Setting();
				Setting onlineGame = new Setting();
				// One effect quality from the row is shared by all three modes.
				var effectQuality = param.getEffect_quality(GpuName);
				inGame.widthRatio = param.getIn_width_ratio(GpuName);
				inGame.widthOrg = param.getIn_width(GpuName);
				inGame.fillterRate = param.getIn_postFill(GpuName);
				inGame.fps = param.getIn_fps(GpuName);
				inGame.quality = param.getIn_quality(GpuName);
				inGame.texRes = param.getIn_tex_res(GpuName);
				inGame.effectQuality = effectQuality;
				onlineGame.widthRatio = param.getOnline_width_ratio(GpuName);
				onlineGame.widthOrg = param.getOnline_width(GpuName);
				onlineGame.fillterRate = param.getOnline_postFill(GpuName);
				onlineGame.fps = param.getOnline_fps(GpuName);
				onlineGame.quality = param.getOnline_quality(GpuName);
				onlineGame.texRes = param.getOnline_tex_res(GpuName);
				onlineGame.effectQuality = effectQuality;
				outGame.widthRatio = param.getOut_width_ratio(GpuName);
				outGame.widthOrg = param.getOut_width(GpuName);
				outGame.fillterRate = param.getOut_postFill(GpuName);
				outGame.fps = param.getOut_fps(GpuName);
				outGame.quality = param.getOut_quality(GpuName);
				outGame.texRes = param.getOut_tex_res(GpuName);
				outGame.effectQuality = effectQuality;
				// Widths are clamped in order: out-game first between OutMinWidth and MaxWidth,
				// then in-game and online below that result but not below InMinWidth. Example:
				// MaxWidth 1280, OutMinWidth 640 and out widthOrg 1600 give 1280; in widthOrg 1000
				// with InMinWidth 720 gives 1000, and in widthOrg 600 gives 720. Because Max runs
				// last, a minimum above the cap wins.
				outGame.width = Mathf.Max(Mathf.Min(MaxWidth, outGame.widthOrg), OutMinWidth);
				inGame.width = Mathf.Max(Mathf.Min(outGame.width, inGame.widthOrg), InMinWidth);
				onlineGame.width = Mathf.Max(Mathf.Min(outGame.width, onlineGame.widthOrg), InMinWidth);

				OnlineGame = onlineGame;
				InGame = inGame;
				OutGame = outGame;
				return true;
			}

			/// <summary>
			/// 文字列により状態を変化させる
			/// </summary>
			public
			bool set(
				string inGameResolutionName,
				string inGameFpsName,
				string inGamePostFillName,
				string inGameQuality,
				string inGameTexRes,
				string outGameResolutionName,
				string outGameFpsName,
				string outGamePostFillName,
				string outGameQuality,
				string outGameTexRes,
				string onlineGameResolutionName,
				string onlineGameFpsName,
				string onlineGamePostFillName,
				string onlineGameQuality,
				string onlineGameTexRes)
			{
				// Slots follow a fixed order per mode: resolution, fps, post filter, quality and
				// texture resolution. In-game is 0 to 4, out-game 5 to 9 and online 10 to 14, and
				// the reads below depend on these indexes.
				var names = new[] {
					inGameResolutionName, 
					inGameFpsName, 
					inGamePostFillName, 
					inGameQuality,
					inGameTexRes,
					outGameResolutionName, 
					outGameFpsName, 
					outGamePostFillName,
					outGameQuality,
					outGameTexRes,
					onlineGameResolutionName, 
					onlineGameFpsName, 
					onlineGamePostFillName,
					onlineGameQuality,
					onlineGameTexRes,
				}.Select(i => findGPU(i)).ToArray();

				// Fails when any slot resolved empty, which findGPU yields only for null or empty
				// input, and does so before any state has changed.
				if (names.Length != names.Where(i => (string.IsNullOrEmpty(i) == false)).Count())
				{
					return false;
				}

				var param = Singleton<Performance_AssessmentTableAccessor>.Instance;
				// An empty GpuName and a Score of float.MaxValue mark the values as a per-item mix
				// rather than one GPU row; IsAutoScaleDown is not touched here and keeps the value
				// loaded in setup.
				GpuName = string.Empty;
				Score = float.MaxValue;

				var inGame = new Setting();
				var outGame = new Setting();
				var onlineGame = new Setting();

				// The resolution slot also supplies widthRatio and the 16-bit frame buffer flag,
				// where only a stored 1 counts as on.
				inGame.widthOrg = param.getIn_width(names[0]);
				inGame.widthRatio = param.getIn_width_ratio(names[0]);
				inGame.isUse16BitFBO = (param.getIn_16bitFBO(names[0]) == 1);
				inGame.fps = param.getIn_fps(names[1]);
				inGame.fillterRate = param.getIn_postFill(names[2]);
				inGame.quality = param.getIn_quality(names[3]);
				inGame.texRes = param.getIn_tex_res(names[4]);

				// Effect quality for all three modes comes from slot 8, the out-game quality key.
				var effectQuality = param.getEffect_quality(names[8]);
				inGame.effectQuality = effectQuality;
				outGame.effectQuality = effectQuality;
				onlineGame.effectQuality = effectQuality;

				outGame.widthOrg = param.getOut_width(names[5]);
				outGame.widthRatio = param.getOut_width_ratio(names[5]);
				outGame.isUse16BitFBO = (param.getOut_16bitFBO(names[5]) == 1);
				outGame.fps = param.getOut_fps(names[6]);
				outGame.fillterRate = param.getOut_postFill(names[7]);
				outGame.quality = param.getOut_quality(names[8]);
				outGame.texRes = param.getOut_tex_res(names[9]);

				onlineGame.widthOrg = param.getOnline_width(names[10]);
				onlineGame.widthRatio = param.getOnline_width_ratio(names[10]);
				onlineGame.isUse16BitFBO = (param.getOnline_16bitFBO(names[10]) == 1);
				onlineGame.fps = param.getOnline_fps(names[11]);
				onlineGame.fillterRate = param.getOnline_postFill(names[12]);
				onlineGame.quality = param.getOnline_quality(names[13]);
				onlineGame.texRes = param.getOnline_tex_res(names[14]);

				// Uses the same clamp order as the single-key overload, so in-game and online
				// never exceed the out-game width unless InMinWidth forces it.
				outGame.width = Mathf.Max(Mathf.Min(MaxWidth, outGame.widthOrg), OutMinWidth);
				inGame.width = Mathf.Max(Mathf.Min(outGame.width, inGame.widthOrg), InMinWidth);
				onlineGame.width = Mathf.Max(Mathf.Min(outGame.width, onlineGame.widthOrg), InMinWidth);

				InGame = inGame;
				OutGame = outGame;
				OnlineGame = onlineGame;
				return true;
			}

			//------------------------------------------
			/// <summary>
			/// 登録にあたって、指定された名前を含む文字列から、合致するキーを探す
			/// </summary>
			private
			string findGPU(string name)
			{
				// Null or empty input gives empty, the only result callers treat as failure.
				if (string.IsNullOrEmpty(name))
				{
					return string.Empty;
				}
				var validGPUName = name;	// 登録済みのキーならそのまま使用
				var param = Singleton<Performance_AssessmentTableAccessor>.Instance;
				// A name that is not itself a key is matched by substring: the first key, in Keys
				// order, that appears inside the name wins. For example, a device name "Vendor X
				// 2" picks key "X" if that key exists. With no match the Mid row is used.
				if (!param.containsKey(name))
				{
					validGPUName = (from i in param.Keys where name.Contains(i) select i).FirstOrDefault();
					if (string.IsNullOrEmpty(validGPUName))
					{
						return defaultQuality_g.ToString();
					}
				}
				return validGPUName;
			}

			//------------------------------------------

			/// <summary>
			/// ゲーム実行開始時、端末の設定を一部取得して、セットアップする
			/// </summary>
			void
			setup()
			{
				// Reads the device GPU through the outer class and resets IsAutoScaleDown before
				// the first set reloads it from the table.
				var graphicsDeviceName = GraphicsSettingRegister.GraphicsDeviceName;
				IsAutoScaleDown = false;
				var param = Singleton<Performance_AssessmentTableAccessor>.Instance;
				// The device name fails only when it is empty, and Mid is loaded instead.
				if (!set(graphicsDeviceName))
				{
					set(defaultQuality_g.ToString());
				}
				
				// The table singleton is cleared once the first values are read; later set calls
				// reach it again through Instance.
				Singleton<Performance_AssessmentTableAccessor>.clear();
			}
		}

		//------------------------------------------

		static readonly Quality defaultQuality_g = Quality.Mid;
		static readonly Quality defaultTextureQuality_g = Quality.Hi;

		//------------------------------------------
		//インスタンスフィールド

		GPUSetting gpuSetting_ = null;			// これを基準に各メソッドはやっている
		/// <summary>
		/// Holds the last Setting picked by apply, and the struct's default until then.
		/// </summary>
		GPUSetting.Setting currentSetting_;
		/// <summary>
		/// Owned here: apply disposes the previous adjuster before making a new one, and clear
		/// disposes it.
		/// </summary>
		ResolutionAdjuster resolutionAdjuster_ = null;

		/// <summary>
		/// setQuality and clear reset it, so the next apply always rebuilds.
		/// </summary>
		bool? isInGameSetting_;        // まだ（バトル画面設定が）apply()されていない時はnull
		/// <summary>
		/// These width limits come from the constructor and are handed to every new GPUSetting.
		/// </summary>
		int maxWidth_;
		int inMinWidth_;              // ゲーム（バトル画面）の最小横幅
		int outMinWidth_;             // ゲーム外（バトル画面以外）の最小横幅


		//------------------------------------------

		public
		GraphicsSettingRegister()
		{
			// The limits come from the MaxLimit and MinLimit rows and are capped at the default
			// resolution width; for example, a MaxLimit width of 1920 with a 1280-wide default
			// gives maxWidth_ 1280.
			var param = Singleton<Performance_AssessmentTableAccessor>.Instance;
			var def = ResolutionAdjuster.DefaultResolution.Instance;

			maxWidth_ = Mathf.Min((int)param.getOut_width("MaxLimit"), (int)def.Size.x);
			inMinWidth_ = Mathf.Min((int)param.getIn_width("MinLimit"), (int)def.Size.x);
			outMinWidth_ = Mathf.Min((int)param.getOut_width("MinLimit"), (int)def.Size.x);
		}

		/// <summary>
		/// （バトル画面の）設定中かどうか
		/// </summary>
		public
		bool IsInGameSetting
		{
			// Reads false before the first apply, and after setQuality or clear.
			get { return (isInGameSetting_ ?? false); }
		}

		//------------------------------------------

		static
		string GraphicsDeviceName
		{
			// Unity's reported GPU name, used as the table key for Auto.
			get { return SystemInfo.graphicsDeviceName; }
		}

		/// <summary>
		/// この端末のGPUの設定一式を取るためのもの
		/// </summary>
		public
		GPUSetting.Setting Setting
		{
			get { return currentSetting_; }
		}

		public
		ReactiveProperty<GPUSetting.Setting> SettingAsObservable
		{
			get { return settingAsObservable_; }
		}

		//------------------------------------------
		// 設定

		void setQuality(string gpuName)
		{
			// 初回はnew、それ以降は既存のインスタンスを使い回す
			gpuSetting_ = gpuSetting_ ?? new GPUSetting(maxWidth_, outMinWidth_, inMinWidth_);

			// Clearing the marker makes the next apply push the new values even when the mode is
			// the same.
			isInGameSetting_ = null;
			// A fresh instance already holds the device GPU, so asking for that name again does
			// nothing; a failing set falls back to Mid.
			if (gpuSetting_.GpuName != gpuName && !gpuSetting_.set(gpuName))	// 見つからない場合はMidにする
			{
				gpuSetting_.set(defaultQuality_g.ToString());
			}
		}

		/// <summary>
		/// 指定した品質（AutoならこのデバイスのGPU）で設定する
		/// </summary>
		public
		void setQuality(Quality quality)
		{
			if (quality == Quality.Auto)
			{
				setQuality(GraphicsDeviceName);
			}
			else
			{
				setQuality(quality.ToString());
			}
		}

		/// <summary>
		/// グラフィック設定の各項目をLow, Mid, Hi, Autoで指定
		/// </summary>
		/// <param name="inGameQuality">バトル画面QALITYのLow, Mid, High</param>
		/// <param name="outGameQuality">ホーム画面QALITYのLow, Mid, High</param>
		public
		void setQuality(
			Quality inGameResolutionType,
			Quality inGameFpsType,
			Quality inGamePostFillType,
			Quality inGameQuality,
			Quality inGameTexRes,
			Quality outGameResolutionType,
			Quality outGameFpsType,
			Quality outGamePostFillType,
			Quality outGameQuality,
			Quality outGameTexRes,
			Quality onlineGameResolutionType,
			Quality onlineGameFpsType,
			Quality onlineGamePostFillType,
			Quality onlineGameQuality,
			Quality onlineGameTexRes)
		{
			// Auto slots become the device GPU name and the rest become quality names, so each
			// slot is looked up as its own table key.
			var names = new [] {
				inGameResolutionType,
				inGameFpsType,
				inGamePostFillType,
				inGameQuality,
				inGameTexRes,
				outGameResolutionType,
				outGameFpsType,
				outGamePostFillType,
				outGameQuality,
				outGameTexRes,
				onlineGameResolutionType,
				onlineGameFpsType,
				onlineGamePostFillType,
				onlineGameQuality,
				onlineGameTexRes,
			}.Select(i => (i == Quality.Auto) ? GraphicsDeviceName : i.ToString()).ToArray();
			
			isInGameSetting_ = null;
			// A fresh GPUSetting is made on every call; its constructor loads the device GPU
			// first, and the per-item set then overwrites all three modes.
			gpuSetting_ = new GPUSetting(maxWidth_, outMinWidth_, inMinWidth_);

			if (!gpuSetting_.set(names[0],
				names[1],
				names[2],
				names[3],
				names[4],
				names[5],
				names[6],
				names[7],
				names[8],
				names[9],
				names[10],
				names[11],
				names[12],
				names[13],
				names[14]))	// 見つからない場合はMidにする
			{
				gpuSetting_.set(defaultQuality_g.ToString());
			}
		}

		/// <summary>
		/// グラフィック設定配置された形へ解析してセット
		/// </summary>
		public
		void setQuality(OptionParameters param)
		{
			// Option values are cast to Quality by number, so their order must match Low, Mid, Hi,
			// Auto. Out-game post filter, online fps, online post filter and online texture
			// resolution have no options of their own and reuse the battle or shared values.
			var names = new[] {
				param.BattleResolutionType.Value,
				param.BattleFpsType.Value,
				param.PostFilterType.Value,
				param.BattleQuality.Value,
				param.BattleTextureResolutionType.Value,
				param.HomeResolutionType.Value,
				param.HomeFpsType.Value,
				param.PostFilterType.Value,     // こっちとバトルは設定値リンクなので問題無い
				param.HomeQuality.Value,
				param.HomeTextureResolutionType.Value,
				param.OnlineResolutionType.Value,
				param.BattleFpsType.Value,      // これらもリンクやで
				param.PostFilterType.Value,
				param.OnlineQuality.Value,
				param.BattleTextureResolutionType.Value,
			}.Select(i => (Quality)i).ToArray();

			setQuality(
				names[0],
				names[1],
				names[2],
				names[3],
				names[4],
				names[5],
				names[6],
				names[7],
				names[8],
				names[9],
				names[10],
				names[11],
				names[12],
				names[13],
				names[14]);
		}

		/// <summary>
		/// 現在のサイズを取得
		/// </summary>
		public
		GPUSetting.Setting getSetting(bool isInGame = true)
		{
			// Reads gpuSetting_ directly, so it throws a NullReferenceException before any
			// setQuality or after clear; it also ignores the online connection that apply checks.
			return isInGame ? gpuSetting_.InGame : gpuSetting_.OutGame;
		}

		public
		GPUSetting.Setting getOnlineSetting()
        {
            // Has the same precondition as getSetting.
            return gpuSetting_.OnlineGame;
        }

		/// <summary>
		/// Set by apply, also in the off-screen case where the engine's own anti-aliasing is 0.
		/// </summary>
		public int CurrentAntiAliasing { get; private set; }

		//------------------------------------------
		// 設定反映

		/// <summary>
		/// このクラスの設定を、現在利用しているデバイスの設定として反映させる
		/// </summary>
		public
		void apply(bool isInGame = true, bool offScreen = false)
		{
			// A missing setQuality is reported through Error.stop.
			if (gpuSetting_ == null)
			{
				Error.stop(string.Empty);
			}

			// Only the mode is compared, so a change of offScreen or of the online connection
			// alone does not rebuild until setQuality or clear resets the marker.
			if (isInGameSetting_ != null && isInGameSetting_.Value == isInGame)				// 違ってたら作りなおす
			{
				return;
			}

			// The game counts as online when the socket singleton exists and reports a connection;
			// that picks OnlineGame over InGame in battle.
			bool isKtb = false;
			if (Singleton<KtbWebSocket3>.Valid)
			{
				isKtb = Singleton<KtbWebSocket3>.InstanceOrNull.IsConnected;
			}

			isInGameSetting_ = isInGame;

			if (resolutionAdjuster_ != null)
			{
				resolutionAdjuster_.Dispose();
			}

			currentSetting_ = isInGame ? (isKtb ? gpuSetting_.OnlineGame : gpuSetting_.InGame) : gpuSetting_.OutGame;
			// Quality maps to 0, 2 or 4 samples, and higher levels cap at 4: quality 1 gives 2 and
			// quality 3 gives 4.
			int antialiasing = Mathf.Min(currentSetting_.quality, 2) * 2;     // アンチエイリアス（Low:0,Mid:2,High:4）

			if (offScreen)
			{
				// オフスクリーンの場合
				QualitySettings.antiAliasing = 0;
				// Off screen, the engine draws without MSAA and the level is handed to
				// OffScreenRenderer instead.
				OffScreenRenderer.PresetAntiAliasing = antialiasing;
				CurrentAntiAliasing = antialiasing;
			}
			else
			{
				QualitySettings.antiAliasing = antialiasing;
				CurrentAntiAliasing = antialiasing;
			}

			int fps = currentSetting_.fps;                // FPS
			bool isUseDeviceFrameRate = Singleton<OptionParameters>.Instance.IsUseDeviceFrameRate.Value;  // オプション設定値
			// The device-rate option replaces the table fps only for the checks below, since
			// setTargetFrameRate gets -1 in that case.
			if (isUseDeviceFrameRate)
			{
				// オプションでを使用する
				fps = Mathf.RoundToInt(Configs.TargetFrameRate);
			}

			// The int from the row is cast to QualityType, so the table must use the same
			// numbering.
			setTextureResolutionType((OptionParameters.QualityType)currentSetting_.texRes);

			QualitySettings.vSyncCount = 0;
			// Any rate under 60 becomes 40; for example, a row fps of 30 or 45 ends as 40, while
			// 60 stays.
			if (fps < 60)
			{
				fps = 40;           // 30では引っかからなかったやつ
				QualitySettings.vSyncCount = 0;
			}

			// 16-bit frame buffers are used only when IsAutoScaleDown is set; then the mode's own
			// flag, a battery level under 65, an online connection or a rate under 60 turns them
			// on.
			bool IsUse16BitFBO = gpuSetting_.IsAutoScaleDown && currentSetting_.isUse16BitFBO;
			if (AppInfo.BatteryLevel < 65 || isKtb || fps < 60)       // デバイスの電池残量が65%以下だったらAutoScaleDownする
			{
				if (gpuSetting_.IsAutoScaleDown)
				{
					IsUse16BitFBO = true;
				}
			}

			OffScreenRenderer.IsUse16BitFBO = IsUse16BitFBO;

			if (isUseDeviceFrameRate)
			{
				//これから端末のFPSを取得するので垂直同期はOFF
				QualitySettings.vSyncCount = 0;
			}

			// -1 hands the rate to Configs for the device option, and the engine target is then
			// read back from Configs rather than from fps.
			Configs.setTargetFrameRate(isUseDeviceFrameRate ? -1 : fps);
			Application.targetFrameRate = Mathf.RoundToInt(Configs.RawTargetFrameRate);

			int width = currentSetting_.width;            // 幅
			bool isUseDeviceResolution = Singleton<OptionParameters>.Instance.IsUseDeviceResolution.Value;
			// The device-resolution option ignores the clamped width and uses the default
			// resolution width.
			if (isUseDeviceResolution)
			{
				width = (int)ResolutionAdjuster.DefaultResolution.size_g.x;
			}

			resolutionAdjuster_ = new ResolutionAdjuster(width, offScreen);
			// Published last, after every engine setting is applied.
			SettingAsObservable.Value = currentSetting_;
		}

		//------------------------------------------
		// 後始末

		/// <summary>
		/// インスタンスをclear()した後と同じ状態にする（解像度調整を破棄）
		/// </summary>
		public
		void clear()
		{
			if (resolutionAdjuster_ != null)
			{
				resolutionAdjuster_.Dispose();                // このクラスが保持するResolutionAdjusterは nullにされない
			}
			// With gpuSetting_ null, apply needs a new setQuality before it can run again.
			gpuSetting_ = null;
			isInGameSetting_ = null;
		}

		public
		static void setTextureResolutionType(OptionParameters.QualityType type)
		{
			// masterTextureLimit drops that many top mip levels: 0 is full, 1 is half and 2 is
			// quarter resolution. Auto acts like Hi, and any other value leaves the limit as it
			// was.
			switch (type)
			{
				case OptionParameters.QualityType.Hi:
				case OptionParameters.QualityType.Auto:
					QualitySettings.masterTextureLimit = 0;
					break;
				case OptionParameters.QualityType.Mid:
					QualitySettings.masterTextureLimit = 1;
					break;
				case OptionParameters.QualityType.Low:
					QualitySettings.masterTextureLimit = 2;
					break;
			}
		}
	}
}
