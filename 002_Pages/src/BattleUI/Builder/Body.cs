/*
 * Saves, restores and edits the player's custom layout of battle UI elements, with four preset
 * slots stored as one JSON string in the option parameters. setup wires the drag manager's
 * callbacks to the sound effects and the OnDragDown/OnDragEnd events, then loads the JSON; build
 * should come after it. build first resets every active UI to the origin at scale one, then
 * applies the selected slot's saved values, matched by GameObject name. Editing attaches Elem drag
 * components and EditRect frames, and setupEditElem moves each Elem between the manager's rect and
 * its original parent. apply saves and then rebuilds, revert only rebuilds, and reset writes the
 * default layout into the current slot.
 */
using BattleUI.Builder.DragMove;
using Common.UI.DragMove;
using Config;
using Diagnostics;
using Sound;
using System;
using System.Linq;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace BattleUI.Builder {
	public class Body : MonoBehaviourEx {
		#region プリセット

		/// <summary>
		/// セーブした時Jsonで保存するためのデータ（UIごとのデータリスト）
		/// </summary>
		private class SaveData {
			/// <summary>
			/// Keyed by the UI GameObject's name, so two listed UIs with the same name make
			/// Dictionary.Add throw in the RectTransform constructor.
			/// </summary>
			public readonly Dictionary<string, Param> data;

			public SaveData(Dictionary<string, Param> data) {
				this.data = data;
			}

			public SaveData() {
				data = new Dictionary<string, Param>();
			}

			/// <summary>
			/// Captures every listed UI, whether active or not, unlike build, which only touches
			/// active ones.
			/// </summary>
			public SaveData(RectTransform[] uiList) {
				data = new Dictionary<string, Param>();
				foreach (RectTransform rt in uiList) {
					data.Add(rt.gameObject.name, new Param(rt));
				}
			}
		}

		/// <summary>
		/// セーブした時Jsonで保存するためのデータ（UIの位置やスケールデータ）
		/// </summary>
		private class Param {
			/// <summary>
			/// These keys are used both to write and to read the JSON, so renaming one makes values
			/// saved under the old key fall back to the defaults in build.
			/// </summary>
			public const string KEY_POS_X = "posX";
			public const string KEY_POS_Y = "posY";
			public const string KEY_SCALE_X = "scaleX";
			public const string KEY_SCALE_Y = "scaleY";

			/// <summary>
			/// Only x and y are kept: build restores position z as 0 and scale z as 1.
			/// </summary>
			public readonly Dictionary<string, float> value;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="rt">コピー元</param>
			public Param(RectTransform rt) {
				value = new Dictionary<string, float>();
				value.Add(KEY_POS_X, rt.localPosition.x);
				value.Add(KEY_POS_Y, rt.localPosition.y);
				value.Add(KEY_SCALE_X, rt.localScale.x);
				value.Add(KEY_SCALE_Y, rt.localScale.y);
			}

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="copy">Jsonから取ってきた構造データ</param>
			public Param(object copy) {
				// Expects the object shape MiniJSON produces; anything else leaves dic null and
				// the foreach throws, which loadJsonData catches. Convert.ToSingle accepts the
				// double or long values MiniJSON returns for numbers.
				Dictionary<string, object> dic = copy as Dictionary<string, object>;
				value = new Dictionary<string, float>();
				foreach (KeyValuePair<string, object> a in dic) {
					value.Add(a.Key, Convert.ToSingle(a.Value));
				}
			}
			/// <summary>
			/// UIを初期化
			/// </summary>
			/// <param name="rt">対象UI</param>
			public static void build(RectTransform rt) {
				if (null == rt) {
					return;
				}
				// Gives UIs with no saved entry a known layout before any saved values are
				// applied.
				rt.localPosition = Vector3.zero;
				rt.localScale = Vector3.one;
			}

			/// <summary>
			/// UIにパラメータを適応
			/// </summary>
			/// <param name="rt">適応対象UI</param>
			/// <param name="p">パラメータ</param>
			public static void build(RectTransform rt, Param p) {
				if (null == rt || null == p) {
					return;
				}
				Vector3 pos = Vector3.zero;
				// A missing key falls back to position 0 or scale 1; onError does nothing with it.
				if (!p.value.TryGetValue(KEY_POS_X, out pos.x)) { pos.x = 0f; onError(KEY_POS_X); }
				if (!p.value.TryGetValue(KEY_POS_Y, out pos.y)) { pos.y = 0f; onError(KEY_POS_Y); }
				rt.localPosition = pos;
				Vector3 scl = Vector3.one;
				if (!p.value.TryGetValue(KEY_SCALE_X, out scl.x)) { scl.x = 1f; onError(KEY_SCALE_X); }
				if (!p.value.TryGetValue(KEY_SCALE_Y, out scl.y)) { scl.y = 1f; onError(KEY_SCALE_Y); }
				// Any non-positive component replaces the whole scale, e.g. scaleX -0.5 with
				// scaleY 2 becomes (1, 1, 1).
				if (0f >= scl.x || 0f >= scl.y || 0f >= scl.z) {
					scl = Vector3.one;
				}

				// UIに付属されている設定を確認して値を丸める
				EditParam eParam = rt.GetComponent<EditParam>();
				if (null != eParam) {
					// Clamps x and y to the UI's own range; with the default 0.5 to 3, a saved 4
					// becomes 3 and 0.2 becomes 0.5.
					Vector2 minmax = new Vector2(eParam.MinScale, eParam.MaxScale);
					scl = new Vector3(Mathf.Clamp(scl.x, minmax.x, minmax.y),	// X
						Mathf.Clamp(scl.y, minmax.x, minmax.y),					// Y
						scl.z);													// Z
					// 0以下なら置き換える
					if(scl.x <= 0f || scl.y <= 0f || scl.z <= 0f) {
						scl = Vector3.one;
					}
				}

				rt.localScale = scl;
			}

			/// <summary>
			/// 読み込みに失敗した時に呼ばれる
			/// </summary>
			/// <param name="key">読み込めなかったキー</param>
			private static void onError(string key) {
			}
		}

		#endregion

		#region フィールド


		/// <summary>
		/// ドラッグ管理
		/// </summary>
		[SerializeField]
		private Manager manager_;

		/// <summary>
		/// バトルUI
		/// 必ずアクティブ状態にしておく
		/// </summary>
		[SerializeField]
		private RectTransform[] uiList_;

		/// <summary>
		/// 編集枠
		/// </summary>
		[SerializeField]
		private EditRect elemRectPrefab_;

		/// <summary>
		/// 編集時にON/OFFするオブジェクト
		/// </summary>
		[SerializeField]
		private RectTransform[] editList_;

		/// <summary>
		/// 編集枠リスト
		/// </summary>
		List<EditRect> elemRect_ = new List<EditRect>();

		/// <summary>
		/// 保存データリスト
		/// </summary>
		private Body.SaveData[] saveDataList_ = new Body.SaveData[4];

		/// <summary>
		/// コンポーネント付与済みか
		/// </summary>
		bool isCompnentElem_;

		/// <summary>
		/// ドラッグダウンイベント
		/// </summary>
		private Action<Elem> onDragDown_ = null;

		/// <summary>
		/// ドラッグエンドイベント
		/// </summary>
		private Action<Elem> OnDragEnd_ = null;

		#endregion

		#region プロパティ

		/// <summary>
		/// セットアップ完了したか
		/// </summary>
		public bool IsInit { get; private set; }

		/// <summary>
		/// 編集中か
		/// </summary>
		public bool IsEditing { get; private set; }

		/// <summary>
		/// 配置に変更があったかどうか
		/// </summary>
		public bool IsChanged { get; private set; }

		/// <summary>
		/// 編集枠リストを取得する
		/// </summary>
		public List<EditRect> ElemRectList { get { return elemRect_; } }

        /// <summary>
        /// ドラッグダウンイベント追加
        /// </summary>
        public Action<Elem> OnDragDown {
            get {
                return onDragDown_;
            }
            set {
                onDragDown_ = value;
            }
        }

        /// <summary>
        /// ドラッグのエンドイベント追加
        /// </summary>
        public Action<Elem> OnDragEnd {
            get {
                return OnDragEnd_;
            }
            set {
                OnDragEnd_ = value;
            }
        }

		/// <summary>
		/// オプション設定
		/// </summary>
		private OptionParameters OPParam {
			get {
				// BattleUIArrangeIdx selects the slot and BattleUIArrange holds the JSON string
				// for all slots.
				return Singleton<OptionParameters>.Instance;
			}
		}

        #endregion

        #region メソッド
        /// <summary>
        /// セットアップ
        /// </summary>
        public void setup() {
			// build only warns, and does not stop, when this is still false.
			IsInit = true;

			// マネージャを初期化
			manager_.setup(null);
			// The manager passes ElemBase; the cast assumes it is always the Elem attached by
			// addComponentElem.
			manager_.DownCallback = (e) => {
				Sound.Player.playSE("option_battle_button_move_start");
                OnDragDown?.Invoke((Elem)e);
			};
			// Both the pointer-up and drag-end callbacks forward to OnDragEnd; only drag-end also
			// plays a sound.
			manager_.UpCallback = (e) => {
                OnDragEnd?.Invoke((Elem)e);
			};
			manager_.DragEndCallback = (e) => {
				Sound.Player.playSE("option_battle_button_move_end");
                OnDragEnd?.Invoke((Elem)e);
			};
			// 配置変更フラグ管理
			manager_.DragBeginCallback = (e) => IsChanged = true;

			// 初期化
			clearData();
			loadJsonData();
			// Cleared after loading, so only a drag started from now on marks the layout as
			// changed.
			IsChanged = false;
		}

		/// <summary>
		/// 装着する
		/// </summary>
		/// <param name="useDefault">規定配置をセットするか</param>
		public void build(bool useDefault = false) {
			if(!IsInit) {
				Error.warn("setupが呼ばれる前にbuildが呼ばれました。");
			}
			// UIがきちんと立っている状態で呼ばれなければならない
			int idx = OPParam.BattleUIArrangeIdx.Value;
			// Remembers whether drag components were already attached, so build can restore that
			// exact state at the end.
			bool _addCompossible = isCompnentElem_;
			if (!_addCompossible) {							// Compnentをまだ付加していないなら
				componentElem(true);						// 付加する
			}

			setupEditElem(true);							// 編集中判定にする

			// Resets active UIs only; inactive ones keep whatever layout they had.
			foreach (RectTransform rt in uiList_.Where(i => i.gameObject.activeSelf)) {
				// 初期化（プラスの情報はキャッシュ参照すると初期化時に丸まっているので削除）
				Param.build(rt);					// 値を初期化してからドラッグマネージャに反映させる
			}
			// デフォルトじゃなければ保存対象から読み込み
			if (false == useDefault && 0 <= idx && idx < saveDataList_.Length) {
				// Reloads from the stored string, so moves that were never saved are discarded.
				loadJsonData();
				Body.SaveData data = saveDataList_[idx];
				foreach (RectTransform rt in uiList_.Where(i => i.gameObject.activeSelf)) {
					// Linear search by name; a UI with no entry in the slot stays at the origin
					// with scale one.
					foreach (KeyValuePair<string, Param> p in data.data) {
						if (rt.gameObject.name == p.Key) {
							Param.build(rt, p.Value);
							break;
						}
					}
				}
			}
			foreach (EditRect eRect in elemRect_) {			// 編集枠をBuild時のUIに合わせて調整
				eRect.adjust();
			}
			// Puts the Elems back under the manager's rect after the layout has been applied under
			// the original parents.
			setupEditElem(false);                           // 編集中終了判定にする

			if (false == _addCompossible) {					// Compnentを付加する前の状態だったら
				componentElem(false);						// 付加前に戻す
			}
			IsChanged = false;
		}

		/// <summary>
		/// 編集開始
		/// </summary>
		public void edit() {
			// 編集開始
			startEdit();
		}

		/// <summary>
		/// 編集終了
		/// </summary>
		public void end() {
			// 編集終了
			endEdit();
		}

		/// <summary>
		/// 適応のみ
		/// </summary>
		public void apply(bool isEnd = true) {
			if (isEnd) {
				endEdit();
			}
			// Saves while each Elem sits under its original parent, so the stored local positions
			// are relative to that parent, the same one build applies them to.
			setupEditElem(true);							// 編集中判定にする
			saveJsonData();
			setupEditElem(false);                           // 編集中終了判定にする
			// Rebuilds from the string just saved so the UIs and frames match the stored values.
			build(false);
		}

		/// <summary>
		/// 戻すのみ
		/// </summary>
		public void revert(bool isEnd = true) {
			// Nothing is saved: the stored layout is simply applied again.
			if (isEnd) {
				// 編集終了
				endEdit();
			}
			// 配置戻し
			build(false);
		}

		/// <summary>
		/// プリセット配置のリセットと保存
		/// </summary>
		public void reset(bool isEnd = true) {
			if (isEnd) {
				endEdit();
			}
			// Empties the slot in memory only; the saveJsonData below writes the default layout
			// into it.
			resetData(OPParam.BattleUIArrangeIdx.Value);
			// プリセットに配置
			build(true);
			// UIと保存情報を更新する
			setupEditElem(true);
			saveJsonData();
			setupEditElem(false);
		}

		/// <summary>
		/// 編集を始める
		/// </summary>
		void startEdit() {
			IsEditing = true;
			// A new session starts unchanged; the EditRect callback and DragBeginCallback set it
			// again.
			IsChanged = false;

			// ドラッグを有効化
			manager_.setViewEnabled(true);

			// 存在していた場合はリストを削除
			for (int idx = 0; idx < elemRect_.Count; ++idx) {
				if (null != elemRect_[idx]) {
					Destroy(elemRect_[idx]);
				}
			}
			elemRect_.Clear();

			// コンポーネントを付与
			componentElem(true);
			// Moves each Elem back under its original parent for the duration of the edit.
			setupEditElem(true);   // 編集中有効化

			// Editモードに入ってからの操作を有効化 
			foreach (RectTransform rt in uiList_.Where(i => i.gameObject.activeSelf)) {
				// ドラッグ用子要素作る
				if (null != elemRectPrefab_) {
					// One frame per active UI, parented without keeping world position; the
					// callback marks the layout as changed when it moves.
					EditRect eRect = Instantiate(elemRectPrefab_);
					eRect.transform.SetParent(rt.transform, false);
					// UIの位置を変更したらフラグを立てる
					eRect.setup(rt, () => IsChanged = true);
					elemRect_.Add(eRect);
				}
			}
		}

		/// <summary>
		/// 編集を終了することの処理
		/// </summary>
		void endEdit() {
			IsEditing = false;
			// Must run before componentElem(false), while the manager still lists its Elems.
			setupEditElem(false);   // 編集中無効化
			componentElem(false);

			// 編集枠を削除
			for (int idx = 0; idx < elemRect_.Count; ++idx) {
				if (null != elemRect_[idx]) {
					Destroy(elemRect_[idx].gameObject);
				}
			}
			elemRect_.Clear();

			// ドラッグを無効化
			manager_.setViewEnabled(false);
		}

		/// <summary>
		/// BattleUIにドラッグコンポーネントを付着
		/// </summary>
		void componentElem(bool isSetup) {
			// Read by build to decide whether to remove the components again afterwards.
			isCompnentElem_ = isSetup;
			if (isSetup) {
				addComponentElem(uiList_);
				addComponentElem(editList_);
			}
			else {
				remComponentElem(uiList_);
				remComponentElem(editList_);
				// Unregisters the slots after the Elems have been destroyed, so the manager keeps
				// no stale entries.
				manager_.clearSlot();
			}
		}

		/// <summary>
		/// 付与
		/// </summary>
		/// <param name="list">付与する対象</param>
		void addComponentElem(RectTransform[] list) {
			// An existing Elem is reused, so repeated calls never stack components; each Elem is
			// then parented under the manager's rect.
			foreach (RectTransform rt in list.Where(i => i.gameObject.activeSelf)) {
				Elem compo = rt.gameObject.GetComponent<Elem>();
				if (null == compo) {
					compo = rt.gameObject.AddComponent<Elem>();
				}
				manager_.addSlot(compo);
				compo.reset(manager_.rectTransform);
			}
		}

		/// <summary>
		/// ドラッグ取得
		/// </summary>
		/// <param name="list">取得する対象</param>
		void remComponentElem(RectTransform[] list) {
			foreach (RectTransform rt in list.Where(i => i.gameObject.activeSelf)) {
				Elem compo = rt.gameObject.GetComponent<Elem>();
				if (null != compo) {
					// Restores the original parent before destruction; Elem.OnDestroy does the
					// same.
					compo.reset();
					Destroy(compo);
				}
			}
		}

		/// <summary>
		/// 編集のセットアップ
		/// </summary>
		/// <param name="isEdit">編集時か</param>
		void setupEditElem(bool isEdit) {
			// isEdit true gives null, which makes Elem.reset return to the original parent; false
			// moves the Elem under the manager's rect.
			RectTransform parentRt = !isEdit ? manager_.rectTransform : null;
			// 編集中にはアクティブオブジェクトの位置情報はいじれないので保存
			foreach (ElemBase eb in manager_.AllElemBase) {
				Elem drag = ((Elem)eb);
				drag.reset(parentRt);
			}
		}

		#region データ関連
		/// <summary>
		/// データの初期化
		/// </summary>
		void clearData() {
			// Each of the four slots gets a new empty SaveData, so no slot is ever null.
			for (int idx = 0; idx < saveDataList_.Length; ++idx) {
				saveDataList_[idx] = new Body.SaveData();
			}
		}

		/// <summary>
		/// Jsonからデータをロード
		/// </summary>
		void loadJsonData() {
			// An empty or null option string simply means that no slot has a saved layout.
			if (string.IsNullOrEmpty(OPParam.BattleUIArrange.Value)) {
				clearData();
				return;
			}
			try {
				// Expected form: {"data":[{uiName:{posX,posY,scaleX,scaleY}}, ...]}, where the
				// list position is the slot index.
				Dictionary<string, object> jsonDic = Json.Deserialize(OPParam.BattleUIArrange.Value) as Dictionary<string, object>;
				List<object> dataList = jsonDic["data"] as List<object>;
				// Cleared first, so slots past the end of the list stay empty.
				clearData();
				for (int idx = 0; idx < dataList.Count; ++idx) {
					Dictionary<string, object> dic_1 = dataList[idx] as Dictionary<string, object>;
					Dictionary<string, Param> param = new Dictionary<string, Param>();
					foreach (KeyValuePair<string, object> p in dic_1) {
						param.Add(p.Key, new Param(p.Value));
					}
					saveDataList_[idx] = new SaveData(param);
				}
			}
			catch (Exception e) {
				// Any failure, such as a missing "data" key, a wrong type or more than four
				// entries, leaves every slot empty and only logs a warning.
				clearData();
				Diagnostics.Error.warn("セーブデータの読み込みに失敗\n" + e.Message);
			}
		}

		/// <summary>
		/// Jsonにデータを保存
		/// </summary>
		void saveJsonData() {
			// 他の保存状況維持のため、先にロード
			loadJsonData();

			// UIパラメータをデータ型に変換
			int idx = OPParam.BattleUIArrangeIdx.Value;
			// The index is not range-checked here, so it must be 0 to 3.
			SaveData data = new SaveData(uiList_);
			// 指定インデックスの配列情報を更新
			saveDataList_[idx] = data;
			// データをJson文字列に変換するための型() 
			Dictionary<string, object> jsonAry = new Dictionary<string, object>();
			List<object> list = new List<object>();
			// Writes every slot in order, so reloading maps list positions back to the same slot
			// indices.
			foreach (SaveData sd in saveDataList_) {
				// 変換後のデータ
				Dictionary<string, Dictionary<string, float>> dic = new Dictionary<string, Dictionary<string, float>>();

				// UIごとのデータを変換してdicに格納
				foreach (KeyValuePair<string, Param> param in sd.data) {
					// Copies into plain dictionaries that MiniJSON can serialize.
					Dictionary<string, float> newParam = new Dictionary<string, float>();
					foreach (KeyValuePair<string, float> p in param.Value.value) {
						newParam.Add(p.Key, p.Value);
					}
					dic.Add(param.Key, newParam);
				}
				// Json用の構造データにListに追加
				list.Add(dic);
			}
			jsonAry.Add("data", list);
			// jsonAryを文字列に変換
			OPParam.BattleUIArrange.Value = Json.Serialize(jsonAry);
		}

		/// <summary>
		/// 任意のデータを空にする
		/// </summary>
		/// <param name="dataIdx">初期化するインデックス</param>
		void resetData(int dataIdx) {
			// An out-of-range index is ignored.
			if (dataIdx < 0 || saveDataList_.Length <= dataIdx) {
				return;
			}

			saveDataList_[dataIdx].data.Clear();
		}
		#endregion

		#endregion
	}
}
