/*
 * Base behaviour for one filter category in a sort/filter window. setup copies a category setting
 * and keeps only the params whose item3 flag is set. It then lets a subclass create the matching
 * buttons in setupCore and applies the stored selection states to them. btnIdMap_ links each
 * button index to its index in categoryParams, so getCurrentSetting can write button states back
 * into that same setting object. An optional All button is hit-tested by screen position through a
 * transformer that is built in Awake and reset when the parent changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using UI;

namespace Common.SortFilterWin {
	/// <summary> フィルタカテゴリ </summary>
	public class FilterCategoryBase : MonoBehaviourEx {
		//==============================================
		//static member 
		//==============================================

		//==============================================
		//inspector field
		//==============================================
		/// <summary> カテゴリ名表示用 UI </summary>
		[SerializeField]
		private UITextEx categoryLabel_ = null;
		/// <summary> ボタンを配置する為の親オブジェクト </summary>
		[SerializeField]
		private RectTransform btnRoot_ = null;
		/// <summary> 全て指定ボタン </summary>
		[SerializeField]
		private FilterButton allBtn_ = null;

		//==============================================
		//member field
		//==============================================
		/// <summary> 内部ボタン群 </summary>
		protected FilterButton[] buttons_;

		/// <summary> ボタン数とカテゴリ内パラメータのズレ補正用ID変換テーブル </summary>
		protected List<int> btnIdMap_;

		/// <summary> Allボタン操作用 </summary>
		private RectTransTransformer allBtnRtt_;

		//==============================================
		//accessor
		//==============================================
		/// <summary> フィルタカテゴリ </summary>
		public FilterChunk.TypeCategory Category { get; private set; }
		/// <summary> カテゴリ名 </summary>
		public string CategoryName {
			get {
				// With no label assigned the name reads as empty, and setting it does nothing.
				return null == categoryLabel_ ? string.Empty : categoryLabel_.text;
			}
			protected set {
				if(null != categoryLabel_) {
					categoryLabel_.text = value;
				}
			}
		}
		/// <summary> カテゴリ名表示可否 </summary>
		public bool IsVisibleCategoryName {
			get {
				return null != categoryLabel_ && categoryLabel_.gameObject.activeSelf;
			}
			protected set {
				if(null != categoryLabel_) {
					categoryLabel_.gameObject.SetActive(value);
				}
			}
		}
		/// <summary> ボタン配置用のルート </summary>
		public RectTransform BtnRoot {
			get { return btnRoot_; }
		}
		/// <summary> Allボタンのon/off状態 </summary>
		public bool IsAllBtnSelected {
			get {
				return null != allBtn_ && allBtn_.IsSelected;
			}
		}
		/// <summary> 初期設定を保持しているクラス </summary>
		protected FilterChunk.CategorySetting SrcSetting { get; private set; }
		/// <summary> テキストよりリソースを作成 </summary>
		protected TexClusterForImage.ManagerRoot TexClusterManger { get; private set; }
		//==============================================
		//static method
		//==============================================

		//==============================================
		//public/protected method
		//==============================================
		/// <summary> 初期設定 </summary>
		public virtual void setup(FilterChunk parent, FilterChunk.CategorySetting setting, TexClusterForImage.ManagerRoot texClusterManger) {
			SrcSetting = setting;
			Category = SrcSetting.Category;
			TexClusterManger = texClusterManger;

			// For example, item3 flags [true, false, true] give btnIdMap_ = [0, 2], so button 1
			// stands for categoryParams[2].
			btnIdMap_ = new List<int>();
			for(var i = 0; i < SrcSetting.categoryParams.Length; i++) {
				if(SrcSetting.categoryParams[i].item3) { btnIdMap_.Add(i); }
			}
			var pars = btnIdMap_.Select(i => SrcSetting.categoryParams[i].item1).ToArray();
			var states = btnIdMap_.Select(i => SrcSetting.categoryParams[i].item2).ToArray();

			// The elements stay null until setupCore fills them, and the loop below dereferences
			// every element whose state is true.
			buttons_ = new FilterButton[pars.Length];

			//allボタンの初期状態設定(setSetectionStateCore(オーバーライド)では更新が来ないので)
			var allUnselected = states.All(state => { return !state; });
			setAllBtnSelectionState(allUnselected);
			setupCore(pars);
			for(int i = 0; i < buttons_.Length; i++) {
				// Only true states are pushed here, so buttons left unselected keep whatever state
				// setupCore gave them.
				if(states[i]) { buttons_[i].setSetectionState(true, true); }
			}
		}

		/// <summary> 初期設定コア(オーバーライド前提) </summary>
		protected virtual void setupCore(FilterChunk.CategoryParam[] paramaters) {
		}

		/// <summary> ボタンを取得（スクリーン座標を引数）[オーバーライド前提] </summary>
		public virtual FilterButton getBtnByScreenPos(Vector2 posSc) {
			return null;
		}

		/// <summary> 現在の設定を取得する </summary>
		public FilterChunk.CategorySetting getCurrentSetting() {
			//現在の情報を更新
			for(int i = 0; i < btnIdMap_.Count; i++) {
				// This mutates the setting instance given to setup, so the caller's object changes
				// too. Params hidden by item3 keep their stored item2 value.
				SrcSetting.categoryParams[btnIdMap_[i]].item2 = buttons_[i].IsSelected;
			}
			return SrcSetting;
		}
		/// <summary> ボタンの状態群を取得する </summary>
		public IEnumerable<bool> getButtonStates() {
			// The query is lazy, so it reads each button's IsSelected when the result is
			// enumerated, not when this method is called.
			return buttons_.Select(i => i.IsSelected);
		}

		/// <summary> 選択状態を設定（すべてのボタンを対象とする） </summary>
		public void setSelectionState(bool state) {
			foreach(var elem in buttons_) { elem.setSetectionState(state, false); }
		}
		/// <summary> 選択状態を設定（パラメータに対応するボタンの更新） </summary>
		public void setSelectionStateByParam(bool state, FilterChunk.CategoryParam param) {
			for(int i = 0; i < btnIdMap_.Count; i++) {
				// Every visible param whose item1 equals param is updated, so duplicate values all
				// change together.
				if(SrcSetting.categoryParams[btnIdMap_[i]].item1 == param) { buttons_[i].setSetectionState(state, false); }
			}
		}

		/// <summary> allボタンの選択状態を設定 </summary>
		public void setAllBtnSelectionState(bool isSelected) {
			// A missing All button makes this a no-op, and a button already in the requested state
			// is not touched again.
			if(null == allBtn_ || IsAllBtnSelected == isSelected) { return; }
			allBtn_.setSetectionState(isSelected, false);
		}
		/// <summary> allボタンをスクリーン座標から探索 </summary>
		public FilterButton getAllBtnByScreenPos(Vector2 posSc) {
			if(null == allBtn_) { return null; }

			// The hit test treats the button as spanning minus to plus half its size around its
			// local origin, with inclusive edges. For a 100x40 rect, halfSize is (50, 20): local
			// (50, -20) hits and (51, 0) misses.
			var localPos = allBtnRtt_.screenToLocal(posSc);
			var halfSize = allBtn_.rectTransform.rect.size / 2f;
			if(localPos.x < -halfSize.x || halfSize.x < localPos.x
			|| localPos.y < -halfSize.y || halfSize.y < localPos.y) { return null; }
			return allBtn_;
		}

		//==============================================
		//member method
		//==============================================
		/// <summary> 起動 </summary>
		private void Awake() {
			if(null != allBtn_) {
				// The transformer exists exactly when allBtn_ is assigned at Awake.
				allBtnRtt_ = new RectTransTransformer(allBtn_.rectTransform);
			}
		}
		/// <summary> 親が変わった際はAllボタン操作用の変換を再設定する </summary>
		private void OnTransformParentChanged() {
			if(allBtnRtt_ != null) {
				// The transformer is refreshed here because moving to a new parent would leave its
				// screen-to-local conversion out of date.
				allBtnRtt_.reset(allBtn_.rectTransform);
			}
		}

		/// <summary> 名称出力補助 </summary>
		protected string getLabelParamText(FilterChunk.CategoryParam param) {
			// The message key ends with the param's ToString text in upper case; for example, a
			// param printing as "Fire" looks up SYSTEM_MSG_SORT_FLT_WIN_FLT_PARAM_FIRE.
			return Configs.getMessageStr("SYSTEM_MSG_SORT_FLT_WIN_FLT_PARAM_" + param.ToString().ToUpper());
		}
	}
}
